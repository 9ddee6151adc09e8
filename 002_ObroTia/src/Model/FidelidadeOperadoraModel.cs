/*
 * Keeps a list of integers, tabela, together with an editable text form, tabelaFormat, holding one
 * TabelaHorarioModel per position labeled with an hour range. The constructor builds the text form
 * from the numbers, mapping 255 to an empty text; FormataTabelas must be called after editing to
 * rebuild tabela from the text, mapping empty back to 255. Only tabela is written to JSON.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.ConstrainedExecution;
using System.Text.RegularExpressions;

namespace ObroTia.Model
{
    public class FidelidadeOperadoraModel : PropertyChangedBase
    {
        private int _indice;
        public int indice
        {
            get
            {
                return _indice;
            }
            set
            {
                _indice = value;
            }
        }
        private List<int> _tabela;
        public List<int> tabela
        {
            get
            {
                return _tabela;
            }
            set
            {
                _tabela = value;
                RaisePropertyChanged("tabela");
            }
        }
        private List<TabelaHorarioModel> _tabelaFormat;
        [JsonIgnore]
        public List<TabelaHorarioModel> tabelaFormat
        {
            get
            {
                return _tabelaFormat;
            }
            set
            {
                _tabelaFormat = value;
                RaisePropertyChanged("tabelaFormat");
            }
        }
        private bool _usaTabelas;
        [JsonIgnore]
        public bool usaTabelas { 
            get
            {
                return _usaTabelas;
            }
            set
            {
                _usaTabelas = value;
                RaisePropertyChanged("usaTabelas");
            }
        }

        /// <summary>
        /// For tabela [255, 21] the text rows are "" and "21"; FormataTabelas then turns them back
        /// into [255, 21].
        /// </summary>
        public FidelidadeOperadoraModel(List<int> tabela)
        {
            this.tabelaFormat = new List<TabelaHorarioModel>();
            for (int i = 0; i < tabela.Count; i++)
            {
                this.tabelaFormat.Add(new TabelaHorarioModel(i, tabela[i].ToString()));
            }
            this.tabela = tabela;
        }

        public void FormataTabelas()
        {
            // Replaces tabela with a new list rather than editing the old one; int.Parse throws on
            // any non-empty text that is not an integer.
            this.tabela = new List<int>();
            for (int i = 0; i < this.tabelaFormat.Count; i++)
            {
                var val = this.tabelaFormat[i].valor;
                this.tabela.Add(val == "" ? 255 : int.Parse(val));
            }
        }

        /// <summary>
        /// Compares the text rows position by position over this object's row count; obj must have
        /// at least as many rows, and tabela itself is not compared.
        /// </summary>
        public Boolean EqualsObj(FidelidadeOperadoraModel obj)
        {

            var equal = true;
            for (var i = 0; i < tabelaFormat.Count; i++)
            {
                if (tabelaFormat[i].valor != obj.tabelaFormat[i].valor)
                {
                    equal = false;
                    break;
                }
            }

            return equal;
        }
    }

    /// <summary>
    /// One row of the text form: its position, an hour label and the value text, validated through
    /// IDataErrorInfo.
    /// </summary>
    public class TabelaHorarioModel : PropertyChangedBase, IDataErrorInfo
    {
        private int _indice;
        public int indice
        {
            get
            {
                return _indice;
            }
            set
            {
                _indice = value;
            }
        }
        private string _hora;
        public string hora
        {
            get
            {
                return _hora;
            }
            set
            {
                _hora = value;
                RaisePropertyChanged("hora");
            }
        }
        private string _valor;
        public string valor
        {
            get
            {
                return _valor;
            }
            set
            {
                _valor = value;
                RaisePropertyChanged("valor");
                RaisePropertyChanged("indice");
            }
        }

        public TabelaHorarioModel(int indice, string valor)
        {
            this.indice = indice;
            // The 255 marker shows as an empty text.
            this.valor = valor == "255" ? "" : valor;
            // Label built from the position: indice 9 gives "09:00 - 09:59".
            this.hora = this.indice.ToString("00") + ":00 - " + this.indice.ToString("00") + ":59";
        }

        string IDataErrorInfo.Error => null;

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if(columnName == "valor")
                {
                    // Accepts either an empty text or exactly two digits from 1 to 9: "21" passes,
                    // while "10" and "5" give the error.
                    if(!(new Regex("^([1-9]{2})?$")).IsMatch(this.valor))
                    {
                        return "Valor inválido!";
                    }
                }

                return null;
            }
        }
    }
}

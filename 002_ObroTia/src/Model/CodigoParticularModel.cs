/*
 * Holds one CodigoParticular entry: a two-digit codigo built from indice, a ramal identity, senha
 * and nome. Setting ramal also derives indice_ramal, which is serialized while ramal and codigo
 * are not. IDataErrorInfo lets bound WPF views flag a ramal that ConfigurationManager reports as
 * porteiro or alarme.
 */
using Newtonsoft.Json;
using ObroTia.Resources;
using System;
using System.ComponentModel;
using System.Linq;

namespace ObroTia.Model
{
    public class CodigoParticularModel : PropertyChangedBase, IDataErrorInfo
    {
        [JsonIgnore]
        public string codigo { get; set; }
        public int indice { get; set; }

        private IdentidadeModel _ramal;
        [JsonIgnore]
        public IdentidadeModel ramal
        {
            get
            {
                return _ramal;
            }
            set
            {
                _ramal = value;
                // The invalid identity is recognised by its tipo and stored as indice_ramal 255;
                // any other identity stores its own indice. value must not be null, since tipo is
                // read from it.
                if(_ramal.tipo == ConfigurationManager.invalidoIdentidade.tipo)
                {
                    indice_ramal = 255;
                } else
                {
                    indice_ramal = _ramal.indice;
                }
                RaisePropertyChanged("ramal");
                RaisePropertyChanged("indice");
            }
        }

        private string _senha;
        public string senha 
        {
            get
            {
                return _senha;
            }
            set
            {
                _senha = value;
                RaisePropertyChanged("senha");
                RaisePropertyChanged("indice");
            }
        }

        private string _nome;
        public string nome
        {
            get
            {
                return _nome;
            }
            set
            {
                _nome = value;
                RaisePropertyChanged("nome");
                RaisePropertyChanged("indice");
            }
        }

        private int _indice_ramal;
        /// <summary>
        /// Serialized index of the ramal; its setter raises no change event and does not update
        /// ramal.
        /// </summary>
        public int indice_ramal
        {
            get
            {
                return _indice_ramal;
            }
            set
            {
                _indice_ramal = value;
            }
        }

        public CodigoParticularModel(Identidade ramal, int indice_ramal, int indice, string nome)
        {
            this.indice = indice;
            // Two-digit text of the index: 7 becomes "07".
            this.codigo = indice.ToString("00");

            this.nome = (nome == null || nome == "") ? "" : nome;
            // An indice_ramal outside ConfigurationManager.ramais falls back to the invalid
            // identity, which the ramal setter turns into indice_ramal 255; for example -1 stores
            // 255.
            if (indice_ramal < 0 || indice_ramal >= ConfigurationManager.ramais.Count())
            {
                this.ramal = ConfigurationManager.invalidoIdentidade;
            } else
            {
                this.ramal = ConfigurationManager.ramais[indice_ramal];
            }
        }

        /// <summary>
        /// Compares codigo, the ramal's indice and tipo, senha and nome; obj must be a
        /// CodigoParticularModel.
        /// </summary>
        public bool EqualsObj(object obj)
        {
            if (codigo == ((CodigoParticularModel)obj).codigo &&
                ramal.indice == ((CodigoParticularModel)obj).ramal.indice &&
                ramal.tipo == ((CodigoParticularModel)obj).ramal.tipo &&
                senha == ((CodigoParticularModel)obj).senha &&
                nome == ((CodigoParticularModel)obj).nome)
            {
                return true;
            }
            return false;
        }

        string IDataErrorInfo.Error => null;

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                // Only the ramal column is checked; porteiro is tested before alarme, so a ramal
                // that is both reports the porteiro message.
                if(columnName != null && columnName == "ramal")
                {
                    if (ConfigurationManager.ramalEhPorteiro(ramal))
                    {
                        return "Ramal é porteiro!";
                    } else if (ConfigurationManager.ramalEhAlarme(ramal))
                    {
                        return "Ramal é alarme!";
                    }
                }
                return null;
            }
        }
        
    }
}

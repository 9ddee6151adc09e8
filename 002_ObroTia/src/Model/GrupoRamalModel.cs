/*
 * Represents a group of extensions that can itself sit in a participant slot as an
 * IdentidadeModel, with tipo set to "grupo_ramal" and display built from its indice. formataCampos
 * reduces each member in ramais to a bare Identidade, and EqualsObj compares two groups field by
 * field. The indexer flags repeated members of tipo "ramal". Most setters also raise indice, so
 * bindings on indice refresh when any group field changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;

namespace ObroTia.Model
{
    public class GrupoRamalModel : PropertyChangedBase, IdentidadeModel, ICloneable, IDataErrorInfo
    {
        /// <summary>
        /// Static fields are shared by every instance of the class rather than held per group.
        /// </summary>
        public static int indiceGrupo = 1;         // variavel que guarda o valor do ultimo grupo de ramais
                                                   // sempre é +1 para nao sobreescrever valores anteriores.
        public static int indiceHelper = 0;

        private int _indice;
        private string _tipo;
        private int _tipo_grupo;
        private int _tempo_desvio;
        private int _validador;
        private List<IdentidadeModel> _ramais;

        public int indice
        {
            get { return _indice; }
            set
            {
                _indice = value;
                RaisePropertyChanged("indice");
            }
        }

        [JsonIgnore]
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                RaisePropertyChanged("tipo");
                RaisePropertyChanged("indice");
            }
        }

        public int tipo_grupo
        {
            get { return _tipo_grupo; }
            set
            {
                _tipo_grupo = value;
                RaisePropertyChanged("tipo_grupo");
                RaisePropertyChanged("indice");
            }
        }

        [JsonIgnore]
        public string nome { get; set; }
        [JsonIgnore]
        public string display { get; set; }

        public int tempo_desvio
        {
            get { return _tempo_desvio; }
            set
            {
                _tempo_desvio = value;
                RaisePropertyChanged("tempo_desvio");
                RaisePropertyChanged("indice");
            }
        }

        [JsonIgnore]
        public int validador
        {
            get { return _validador; }
            set
            {
                _validador = value;
                RaisePropertyChanged("validador");
            }
        }

        public List<IdentidadeModel> ramais
        {
            get { return _ramais; }
            set
            {
                _ramais = value;
                RaisePropertyChanged("ramais");
                RaisePropertyChanged("indice");
            }
        }

        /// <summary>
        /// The list is copied, so later adds or removes on the caller's list don't change this
        /// group, though the entries themselves are shared. indice 0 gives display "Grupo 1" and
        /// validador 0.
        /// </summary>
        public GrupoRamalModel(List<Identidade> ramais, int indice)
        {
            display = "Grupo " + (indice + 1).ToString();
            this.ramais = new List<IdentidadeModel>(ramais);
            this.indice = indice;
            this.tipo = "grupo_ramal";
            validador = indice;
        }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the same ramais list object, so editing the
        /// list through one affects the other.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public bool EqualsObj(object obj)
        {
            /*
             * Criada esta versao do Equals pois impossivel referenciar a versao base dentro do metodo.
             * Referenciando causa chamada cíclica de referencia e causa erro de stackoverflow
             */
            if (obj.GetType() != GetType())
                return false;

            bool equals = false;

            // indice is not compared, so two groups with matching tipo_grupo and tempo_desvio and
            // empty ramais are equal without entering the loop. Members are compared by position,
            // so the same extensions in a different order are not equal.
            equals = (this.tipo_grupo == ((GrupoRamalModel)obj).tipo_grupo &&
                this.tempo_desvio == ((GrupoRamalModel)obj).tempo_desvio &&
                this.ramais.Count == ((GrupoRamalModel)obj).ramais.Count);

            //se ja nao é igual, retornar falso.
            if (!equals)
                return false;
            
            for (int x = 0;  x < this.ramais.Count; x++)
            {
                equals = (this.ramais[x].indice == ((GrupoRamalModel)obj).ramais[x].indice && 
                    this.ramais[x].tipo == ((GrupoRamalModel)obj).ramais[x].tipo);
                
                if(!equals)
                    break;
            }


            return equals;
        }

        public void formataCampos()
        {
            //aqui serao alteradas as listas de ramais para nao carregar display/nome desnecessariamente.
            for (int x = 0; x < this.ramais.Count; x++)
            {
                // Each entry is replaced by a new Identidade carrying only tipo and indice, so any
                // other data on the entry, such as nome or display, is dropped. The entries also
                // stop sharing objects with other lists.
                ramais[x] = new Identidade(ramais[x].tipo, ramais[x].indice);
            }
        }


        #region IDataErrorInfo

        string IDataErrorInfo.Error
        {
            get { return null; }
        }
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (columnName == "validador")
                {
                    // GroupBy uses each entry's Equals and GetHashCode, which for Identidade means
                    // tipo plus indice, so two Identidade("ramal", 3) entries form a group of two
                    // and trigger the message. Entries of other tipo, such as "invalido", are
                    // filtered out first, so they may repeat freely.
                    if (ramais.Where(t => t.tipo == "ramal")
                        .ToList()
                        .GroupBy(n => n)
                        .Any(c => c.Count() > 1))
                    {
                        return "Participantes repetidos";
                    }
                }

                return null;
            }
        }
        #endregion IDataErrorInfo
    }
}

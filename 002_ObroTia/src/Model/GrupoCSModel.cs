/*
 * Describes one group of two chefes and two secretarias, each slot an IdentidadeModel, with tipo
 * "invalido" marking an empty slot. Setting any slot also raises indice and validador
 * notifications, so the group-wide rule attached to validador is re-read. The indexer checks that
 * rule: no repeated participants, and at least one chefe and one secretária once anyone is set. It
 * also checks each slot against porteiro and alarme extensions through ConfigurationManager. Every
 * slot must be non-null, since all four are dereferenced.
 */
#region

using System;
using System.ComponentModel;
using Newtonsoft.Json;
using ObroTia.Resources;

#endregion

namespace ObroTia.Model
{
    public class GrupoCSModel : PropertyChangedBase, IDataErrorInfo
    {
        /// <summary>
        /// Plain auto-property: setting it raises no notification, unlike the slot setters.
        /// </summary>
        public int indice { get; set; }

        private IdentidadeModel _chefe1;
        private IdentidadeModel _chefe2;
        private IdentidadeModel _secretaria1;
        private IdentidadeModel _secretaria2;
        private int _validador;

        public IdentidadeModel chefe1
        {
            get { return _chefe1; }
            set
            {
                _chefe1 = value;
                RaisePropertyChanged("chefe1");
                RaisePropertyChanged("indice");
                RaisePropertyChanged("validador");
            }
        }
        public IdentidadeModel chefe2
        {
            get { return _chefe2; }
            set
            {
                _chefe2 = value;
                RaisePropertyChanged("chefe2");
                RaisePropertyChanged("indice");
                RaisePropertyChanged("validador");
            }
        }
        public IdentidadeModel secretaria1
        {
            get { return _secretaria1; }
            set
            {
                _secretaria1 = value;
                RaisePropertyChanged("secretaria1");
                RaisePropertyChanged("indice");
                RaisePropertyChanged("validador");
            }
        }
        public IdentidadeModel secretaria2
        {
            get { return _secretaria2; }
            set
            {
                _secretaria2 = value;
                RaisePropertyChanged("secretaria2");
                RaisePropertyChanged("indice");
                RaisePropertyChanged("validador");
            }
        }

        /// <summary>
        /// Not serialized; the constructor sets it to indice + 1, and it is the property the
        /// group-wide validation answers for.
        /// </summary>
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

        /// <summary>
        /// Takes concrete Identidade values but stores them through IdentidadeModel slots; e.g.
        /// indice 2 gives validador 3.
        /// </summary>
        public GrupoCSModel(Identidade chefe1, Identidade chefe2, Identidade secretaria1, Identidade secretaria2, int indice)
        {
            this.chefe1 = chefe1;
            this.chefe2 = chefe2;
            this.secretaria1 = secretaria1;
            this.secretaria2 = secretaria2;
            this.indice = indice;
            this.validador = indice + 1;
        }

        /// <summary>
        /// Returns true when any of the four slots holds the same indice and tipo as participante;
        /// reference equality plays no part, so a fresh Identidade("ramal", 4) matches a stored one
        /// with those values.
        /// </summary>
        public bool ContemParticipante(IdentidadeModel participante)
        {
            //se for invalido retorna falso, pois nao esta selecionado
            if (participante.tipo == "invalido")
                return false;

            if (chefe1.indice == participante.indice && chefe1.tipo == participante.tipo 
                || chefe2.indice == participante.indice && chefe2.tipo == participante.tipo 
                || secretaria1.indice == participante.indice && secretaria1.tipo == participante.tipo 
                || secretaria2.indice == participante.indice && secretaria2.tipo == participante.tipo)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares slot by slot, so a group with chefe1 and chefe2 swapped is not equal; indice
        /// and validador are ignored, and obj must be non-null since GetType is called on it.
        /// </summary>
        public bool EqualsObj(object obj)
        {
            /*
             * Criada esta versao do Equals pois impossivel referenciar a versao base dentro do metodo.
             * Referenciando causa chamada cíclica de referencia e causa erro de stackoverflow
             */
            if (obj.GetType() != GetType())
                return false;

            return chefe1.indice == ((GrupoCSModel)obj).chefe1.indice &&
                    chefe1.tipo == ((GrupoCSModel)obj).chefe1.tipo &&
                    chefe2.indice == ((GrupoCSModel)obj).chefe2.indice &&
                    chefe2.tipo == ((GrupoCSModel)obj).chefe2.tipo &&
                    secretaria1.indice == ((GrupoCSModel)obj).secretaria1.indice &&
                    secretaria1.tipo == ((GrupoCSModel)obj).secretaria1.tipo &&
                    secretaria2.indice == ((GrupoCSModel)obj).secretaria2.indice &&
                    secretaria2.tipo == ((GrupoCSModel)obj).secretaria2.tipo;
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
                // Each duplicate check is skipped when its first participant has tipo "invalido",
                // so several empty slots never count as repeats; the comparisons use each
                // participant's own Equals.
                if (columnName == "validador")
                {
                    if (chefe1.tipo != "invalido" && 
                        (chefe1.Equals(chefe2) || chefe1.Equals(secretaria1) || chefe1.Equals(secretaria2)))
                    {
                        return "Participantes repetidos";
                    }
                    if (chefe2.tipo != "invalido" && 
                        (chefe2.Equals(secretaria1) || chefe2.Equals(secretaria2)))
                    {
                        return "Participantes repetidos";
                    }
                    if (secretaria1.tipo != "invalido" && 
                        (secretaria1.Equals(secretaria2)))
                    {
                        return "Participantes repetidos";
                    }

                    // XOR fires when exactly one side has someone: chefe1 set with both
                    // secretarias "invalido" gives true ^ false, an error. A group with all four
                    // slots "invalido" gives false ^ false and passes.
                    if ((chefe1.tipo != "invalido" || chefe2.tipo != "invalido") ^
                        (secretaria1.tipo != "invalido" || secretaria2.tipo != "invalido"))
                    {
                        return "Mínimo um chefe e uma secretária";
                    }
                }

                // Per-slot checks report porteiro before alarme, so a slot that is both shows only
                // the porteiro message. validador has no case here and ends with null if the group
                // rules passed.
                switch (columnName)
                {
                    case "chefe1":
                        if (ConfigurationManager.ramalEhPorteiro(chefe1))
                            return "Ramal é porteiro!";
                        if (ConfigurationManager.ramalEhAlarme(chefe1))
                            return "Ramal é alarme!";
                        break;
                    case "chefe2":
                        if (ConfigurationManager.ramalEhPorteiro(chefe2))
                            return "Ramal é porteiro!";
                        if (ConfigurationManager.ramalEhAlarme(chefe2))
                            return "Ramal é alarme!";
                        break;
                    case "secretaria1":
                        if (ConfigurationManager.ramalEhPorteiro(secretaria1))
                            return "Ramal é porteiro!";
                        if (ConfigurationManager.ramalEhAlarme(secretaria1))
                            return "Ramal é alarme!";
                        break;
                    case "secretaria2":
                        if (ConfigurationManager.ramalEhPorteiro(secretaria2))
                            return "Ramal é porteiro!";
                        if (ConfigurationManager.ramalEhAlarme(secretaria2))
                            return "Ramal é alarme!";
                        break;
                }

                return null;
            }
        }
        #endregion IDataErrorInfo
    }
}

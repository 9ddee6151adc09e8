/*
 * Ties one indice_ramal/indice_prefixo pair to three on/off flags and keeps the shared prefix
 * table in step with them. Setting diurno, noturno or cadeado adds indice_ramal to, or removes it
 * from, the matching list of the entry at indice_prefixo in ConfigurationManager.tabelaPrefixos.
 * Both indices must therefore be set before any flag, as the constructor does. expressao, tipo and
 * duplicado are plain notifying values with no effect on the table.
 */
using ObroTia.Resources;
using System.Collections.Generic;

namespace ObroTia.Model
{
    public class AcessoExternoModel : PropertyChangedBase
    {
        /// <summary>
        /// Value that the flag setters add to or remove from the prefix entry's lists; changing it
        /// after a flag is set leaves the value already written to the table where it was.
        /// </summary>
        private int _indice_ramal;
        public int indice_ramal {
            get {
                return _indice_ramal;
            }
            set {
                _indice_ramal = value;
                RaisePropertyChanged("indice_ramal");
            }
        }
        /// <summary>
        /// Index into ConfigurationManager.tabelaPrefixos read by all three flag setters; it must
        /// address an existing entry before any flag is assigned.
        /// </summary>
        private int _indice_prefixo;
        public int indice_prefixo { 
            get { 
                return _indice_prefixo; 
            } 
            set { 
                _indice_prefixo = value;
                RaisePropertyChanged("indice_prefixo");
            } 
        }
        private bool _diurno;
        private bool _noturno;
        private bool _cadeado;
        private string _expressao;
        private string _tipo;
        public bool diurno {
            get {
                return _diurno;
            }
            set {
                _diurno = value;
                RaisePropertyChanged("diurno");
                // The Contains checks keep the value at most once in the list: setting true twice
                // adds it once, and setting false when it is absent changes nothing.
                if (_diurno)
                {
                    if (!ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_diurno.Contains(indice_ramal))
                    {
                        ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_diurno.Add(indice_ramal);
                    }
                }
                else
                {
                    if (ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_diurno.Contains(indice_ramal))
                    {
                        ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_diurno.Remove(indice_ramal);
                    }
                }
                RaisePropertyChanged("indice_prefixo");
            }
        }
        /// <summary>
        /// noturno and cadeado follow the same add-or-remove pattern on ramais_noturno and
        /// ramais_cadeado of the same entry.
        /// </summary>
        public bool noturno {
            get {
                return _noturno;
            }
            set {
                _noturno = value;
                RaisePropertyChanged("noturno");
                if (_noturno)
                {
                    if (!ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_noturno.Contains(indice_ramal))
                    {
                        ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_noturno.Add(indice_ramal);
                    }
                }
                else
                {
                    if (ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_noturno.Contains(indice_ramal))
                    {
                        ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_noturno.Remove(indice_ramal);
                    }
                }
                RaisePropertyChanged("indice_prefixo");
            }
        }
        public bool cadeado {
            get {
                return _cadeado;
            }
            set {
                _cadeado = value;
                RaisePropertyChanged("cadeado");
                if (_cadeado)
                {
                    if (!ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_cadeado.Contains(indice_ramal))
                    {
                        ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_cadeado.Add(indice_ramal);
                    }
                }
                else
                {
                    if (ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_cadeado.Contains(indice_ramal))
                    {
                        ConfigurationManager.tabelaPrefixos[indice_prefixo].ramais_cadeado.Remove(indice_ramal);
                    }
                }
                RaisePropertyChanged("indice_prefixo");
            }
        }
        public string expressao {
            get {
                return _expressao;
            }
            set {
                _expressao = value;
                RaisePropertyChanged("expressao");
            }
        }
        public string tipo
        {
            get
            {
                return _tipo;
            }
            set
            {
                _tipo = value;
                RaisePropertyChanged("tipo");
            }
        }
        private bool _duplicado;
        public bool duplicado
        {
            get
            {
                return _duplicado;
            }
            set
            {
                _duplicado = value;
                RaisePropertyChanged("duplicado");
            }
        }

        public AcessoExternoModel(int indice_ramal, int indice_prefixo, bool diurno, bool noturno, bool cadeado, string expressao, string tipo)
        {
            // The indices are assigned first because the flag setters below read them to find the
            // table entry; passing false for a flag removes this indice_ramal from that list if it
            // is there.
            this.indice_ramal = indice_ramal;
            this.indice_prefixo = indice_prefixo;
            this.diurno = diurno;
            this.noturno = noturno;
            this.cadeado = cadeado;
            this.expressao = expressao;
            this.tipo = tipo;
        }
    }
}

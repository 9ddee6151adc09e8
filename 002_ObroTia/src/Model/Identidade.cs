/*
 * Minimal IdentidadeModel pairing a tipo string with an indice, with value equality on both.
 */
using System;

namespace ObroTia.Model
{
    public class Identidade : PropertyChangedBase, IdentidadeModel, ICloneable
    {
        private int _indice;
        private string _tipo;
        
        public int indice
        {
            get { return _indice; }
            set
            {
                _indice = value;
                RaisePropertyChanged("indice");
            }
        }
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                RaisePropertyChanged("tipo");
            }
        }

        public Identidade(string _tipo, int _indice)
        {
            this.tipo = _tipo;
            this.indice = _indice;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Equal only to another object of exactly this runtime type with the same indice and tipo;
        /// subclasses and other IdentidadeModel types never match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
                return false;

            return this.indice == ((Identidade)obj).indice && this.tipo == ((Identidade)obj).tipo;
        }

        /// <summary>
        /// Hashes the text "tipo/indice", e.g. "ramal/3", so objects that are Equal hash alike,
        /// which GroupBy and dictionaries rely on.
        /// </summary>
        public override int GetHashCode()
        {
            return (tipo + "/" + indice).GetHashCode();
        }
    }
}

/*
 * Bindable model of one TI: its modelo, a ramal identity and a list of keys (TeclaTIModel), with
 * EqualsObj comparing two of them setting by setting.
 */
using System.Collections.Generic;

namespace ObroTia.Model
{
    public class TIModel : PropertyChangedBase
    {
        private int _indice;
        public int indice
        {
            get { return _indice; }
            set
            {
                _indice = value;
                RaisePropertyChanged("indice");
            }
        }

        private int _modelo;
        public int modelo
        {
            get { return _modelo; }
            set
            {
                _modelo = value;
                RaisePropertyChanged("modelo");
            }
        }

        private IdentidadeModel _ramal;
        public IdentidadeModel ramal
        {
            get { return _ramal; }
            set
            {
                _ramal = value;
                RaisePropertyChanged("ramal");
            }
        }

        /// <summary>
        /// teclas starts null; the constructor sets only ramal.
        /// </summary>
        private List<TeclaTIModel> _teclas;
        public List<TeclaTIModel> teclas
        {
            get { return _teclas; }
            set
            {
                _teclas = value;
                RaisePropertyChanged("teclas");
            }
        }

        public TIModel(Identidade ramal)
        {
            this.ramal = ramal;
        }

        /// <summary>
        /// Compares modelo and the ramal's indice and tipo, then each key's funcao by indice and
        /// tipo at the same position; the indice of the TI and of the keys is not compared.
        /// </summary>
        public bool EqualsObj(TIModel obj)
        {
            if (modelo != obj.modelo || ramal.indice != obj.ramal.indice || ramal.tipo != obj.ramal.tipo)
                return false;

            // The loop runs over this object's key count, and obj is read at those same positions.
            for (int i = 0; i < teclas.Count; i++)
            {
                if (teclas[i].funcao.indice != obj.teclas[i].funcao.indice || teclas[i].funcao.tipo != obj.teclas[i].funcao.tipo)
                    return false;
            }
            return true;
        }
    }
}

/*
 * Bindable model of one key: its indice and the identity in funcao, which TIModel.EqualsObj
 * compares by indice and tipo.
 */
namespace ObroTia.Model
{
    public class TeclaTIModel : PropertyChangedBase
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

        private IdentidadeModel _funcao;
        public IdentidadeModel funcao
        {
            get { return _funcao; }
            set
            {
                _funcao = value;
                RaisePropertyChanged("funcao");
            }
        }

        /// <summary>
        /// Only funcao is set here; indice keeps its default of 0 until assigned.
        /// </summary>
        public TeclaTIModel(Identidade funcao)
        {
            this.funcao = funcao;
        }
    }
}

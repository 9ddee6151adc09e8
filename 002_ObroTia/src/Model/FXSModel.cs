/*
 * Wraps one identity object for data binding, together with an index and a driver text, all three
 * notifying on change.
 */
namespace ObroTia.Model
{
    public class FXSModel : PropertyChangedBase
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
                RaisePropertyChanged("indice");
            }
        }
        private string _driver;
        public string driver {
            get {
                return _driver;
            }
            set {
                _driver = value;
                RaisePropertyChanged("driver");
            }
        }
        private IdentidadeModel _objeto;
        public IdentidadeModel objeto {
            get {
                return _objeto;
            }
            set {
                _objeto = value;
                RaisePropertyChanged("objeto");
            }
        }

        /// <summary>
        /// Sets only objeto, which raises its change event; indice stays 0 and driver null until
        /// assigned.
        /// </summary>
        public FXSModel(Identidade objeto)
        {
            this.objeto = objeto;
        }
    }
}

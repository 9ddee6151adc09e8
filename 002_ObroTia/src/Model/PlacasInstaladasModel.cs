/*
 * Lists the boards installed in the device: three ramal slots and four linha slots as strings,
 * plus two accessory slots as PlacaAcessorio objects. Each setter raises its own notification.
 * Replacing an acessorio object notifies here, while changing tipo or versao inside it notifies
 * only on that PlacaAcessorio. The constructor leaves every slot null.
 */
namespace ObroTia.Model
{
    public class PlacasInstaladasModel : PropertyChangedBase
    {
        /// <summary>
        /// One string per ramal slot, numbered from 1; no format or value range is enforced here.
        /// </summary>
        private string _ramal1;
        private string _ramal2;
        private string _ramal3;

        /// <summary>
        /// Four line slots, again plain strings with no checks, so null and empty are both
        /// accepted.
        /// </summary>
        private string _linha1;
        private string _linha2;
        private string _linha3;
        private string _linha4;
        /// <summary>
        /// Accessory slots hold whole objects, so a slot can be null or share the same
        /// PlacaAcessorio instance with another slot.
        /// </summary>
        private PlacaAcessorio _acessorio1;
        private PlacaAcessorio _acessorio2;

        public string ramal1
        {
            get { return _ramal1; }
            set
            {
                _ramal1 = value;
                RaisePropertyChanged("ramal1");
            }
        }

        public string ramal2
        {
            get { return _ramal2; }
            set
            {
                _ramal2 = value;
                RaisePropertyChanged("ramal2");
            }
        }

        public string ramal3
        {
            get { return _ramal3; }
            set
            {
                _ramal3 = value;
                RaisePropertyChanged("ramal3");
            }
        }

        public string linha1
        {
            get { return _linha1; }
            set
            {
                _linha1 = value;
                RaisePropertyChanged("linha1");
            }
        }

        public string linha2
        {
            get { return _linha2; }
            set
            {
                _linha2 = value;
                RaisePropertyChanged("linha2");
            }
        }

        public string linha3
        {
            get { return _linha3; }
            set
            {
                _linha3 = value;
                RaisePropertyChanged("linha3");
            }
        }

        public string linha4
        {
            get { return _linha4; }
            set
            {
                _linha4 = value;
                RaisePropertyChanged("linha4");
            }
        }

        public PlacaAcessorio acessorio1
        {
            get { return _acessorio1; }
            set
            {
                _acessorio1 = value;
                RaisePropertyChanged("acessorio1");
            }
        }

        public PlacaAcessorio acessorio2
        {
            get { return _acessorio2; }
            set
            {
                _acessorio2 = value;
                RaisePropertyChanged("acessorio2");
            }
        }

        public PlacasInstaladasModel()
        {

        }
    }
}

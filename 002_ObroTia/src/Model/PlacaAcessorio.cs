/*
 * Describes one accessory board by a tipo string and a versao string, each setter raising a change
 * notification; the constructor leaves both null.
 */
namespace ObroTia.Model
{
    public class PlacaAcessorio : PropertyChangedBase
    {
        private string _tipo;
        private string _versao;

        public string tipo
        {
            get { return _tipo; }
            set { _tipo = value;
                RaisePropertyChanged("tipo");
            }
        }

        public string versao
        {
            get { return _versao; }
            set { _versao = value;
                RaisePropertyChanged("versao");
            }
        }

        public PlacaAcessorio()
        {

        }
    }
}

/*
 * Carries the device's firmware model and version as two strings, each raising a change
 * notification when set; the constructor leaves both null.
 */
namespace ObroTia.Model
{
    public class FirmwareModel : PropertyChangedBase
    {
        private string _modelo;
        private string _versao;

        public string modelo
        {
            get { return _modelo; }
            set
            {
                _modelo = value;
                RaisePropertyChanged("modelo");
            }
        }

        public string versao
        {
            get { return _versao; }
            set
            {
                _versao = value;
                RaisePropertyChanged("versao");
            }
        }

        public FirmwareModel()
        {

        }
    }
}

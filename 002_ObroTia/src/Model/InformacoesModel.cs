/*
 * Groups the calendar, firmware and installed-board models into one object. Each setter raises a
 * notification only when the whole sub-model is replaced; edits inside a sub-model are notified by
 * that sub-model itself. The constructor leaves all three null.
 */
namespace ObroTia.Model
{
    public class InformacoesModel : PropertyChangedBase
    {
        private CalendarioModel _calendario;
        private FirmwareModel _firmware;
        private PlacasInstaladasModel _placas;

        public CalendarioModel calendario
        {
            get { return _calendario; }
            set
            {
                _calendario = value;
                RaisePropertyChanged("calendario");
            }
        }

        public FirmwareModel firmware
        {
            get { return _firmware; }
            set
            {
                _firmware = value;
                RaisePropertyChanged("firmware");
            }
        }

        public PlacasInstaladasModel placas
        {
            get { return _placas; }
            set
            {
                _placas = value;
                RaisePropertyChanged("placas");
            }
        }

        public InformacoesModel()
        {

        }
    }
}

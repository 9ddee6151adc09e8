/*
 * Keeps a time of day in two linked forms: horaFormatada as text and minuto_do_dia as a number,
 * with 65535 paired with a null text. Setting horaFormatada recomputes minuto_do_dia, and the
 * constructor converts the other way and then goes through that same setter, so both forms agree
 * after construction.
 */
using ObroTia.Resources;

namespace ObroTia.Model
{
    public class AtuacaoExternaAutomaticaModel : PropertyChangedBase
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
        private int _minuto_do_dia;
        public int minuto_do_dia
        {
            get
            {
                return _minuto_do_dia;
            }
            set
            {
                _minuto_do_dia = value;
                RaisePropertyChanged("minuto_do_dia");
                RaisePropertyChanged("indice");
            }
        }
        private string _horaFormatada;
        [Newtonsoft.Json.JsonIgnore]
        public string horaFormatada
        {
            get {
                return _horaFormatada;
            }
            set {
                _horaFormatada = value;
                if(_horaFormatada != null)
                {
                    // The conversion is done by the HoraFormatadaParaMinutosDoDia extension; a
                    // null text maps to 65535 without calling it.
                    minuto_do_dia = _horaFormatada.HoraFormatadaParaMinutosDoDia();
                } else
                {
                    minuto_do_dia = 65535;
                }
                RaisePropertyChanged("horaFormatada");
                RaisePropertyChanged("indice");
            }
        }

        public AtuacaoExternaAutomaticaModel(int minuto_do_dia)
        {
            // 65535 becomes a null horaFormatada, whose setter then stores 65535 back into
            // minuto_do_dia.
            if(minuto_do_dia != 65535)
            {
                horaFormatada = minuto_do_dia.MinutosDiaParaHoraFormatada();
            } else
            {
                horaFormatada = null;
            }
        }
    }
}

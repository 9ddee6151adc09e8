/*
 * Stores a time of day as minuto_do_dia, the value kept in JSON, and offers horaFormatada as its
 * text form for editing. Setting the text converts it through Resources.Utils and writes
 * minuto_do_dia, while setting minuto_do_dia directly leaves the text unchanged.
 */
using Newtonsoft.Json;

namespace ObroTia.Model
{
    public class NoturnoAutomaticoModel : PropertyChangedBase
    {
        private int _indice;
        private int _minuto_do_dia;
        private string _horaFormatada;

        public int indice
        {
            get { return _indice; }
            set
            {
                _indice = value;
                RaisePropertyChanged("indice");
            }
        }

        public int minuto_do_dia
        {
            get { return _minuto_do_dia; }
            set
            {
                _minuto_do_dia = value;
                RaisePropertyChanged("minuto_do_dia");
                RaisePropertyChanged("indice");
            }
        }

        [JsonIgnore]
        public string horaFormatada
        {
            get { return _horaFormatada; }
            set
            {
                _horaFormatada = value;
                if (_horaFormatada != null)
                {
                    minuto_do_dia = Resources.Utils.HoraFormatadaParaMinutosDoDia(_horaFormatada);

                }
                else
                {
                    // A null text maps to 65535, and the constructor maps 65535 back to null.
                    minuto_do_dia = 65535;
                }
                RaisePropertyChanged("horaFormatada");
                RaisePropertyChanged("indice");
            }
        }

        public NoturnoAutomaticoModel(int minuto_do_dia)
        {
            horaFormatada = minuto_do_dia != 65535 ? Resources.Utils.MinutosDiaParaHoraFormatada(minuto_do_dia) : null;
            // Assigned again after horaFormatada, so the stored value is exactly the argument, not
            // whatever the text round trip produces.
            this.minuto_do_dia = minuto_do_dia;
        }
    }
}

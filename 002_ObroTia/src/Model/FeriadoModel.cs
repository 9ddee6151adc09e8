/*
 * Keeps a day and month, dia and mes, in step with a "dd/mm" text, dataFormatada, which is left
 * out of JSON while dia and mes are written; a null text is paired with 0/0.
 */
using Newtonsoft.Json;
using ObroTia.Resources;
using System;

namespace ObroTia.Model
{
    public class FeriadoModel : PropertyChangedBase
    {
        public int indice { get; set; }
        public int dia { get; set; }
        public int mes { get; set; }

        private string _dataFormatada;
        [JsonIgnore]
        public string dataFormatada
        {
            get
            {
                return _dataFormatada;
            }
            set
            {
                _dataFormatada = value;
                if(value == null)
                {
                    dia = 0;
                    mes = 0;
                } else
                {
                    // The text must hold at least two integers separated by '/', or the indexing
                    // or int.Parse throws; "07/09" gives dia 7 and mes 9.
                    var dateParts = dataFormatada.Split('/');
                    dia = int.Parse(dateParts[0]);
                    mes = int.Parse(dateParts[1]);
                }
                RaisePropertyChanged("dataFormatada");
            }
        }

        public FeriadoModel(int dia, int mes)
        {
            // A zero day or month builds a null text, which the setter turns into 0/0.
            if (dia == 0 || mes == 0)
            {
                dataFormatada = null;
            } else
            {
                dataFormatada = dia.ToString("00") + "/" + mes.ToString("00");
            }
        }
        
        /// <summary>
        /// Compares dia and mes only.
        /// </summary>
        public Boolean EqualsObj(FeriadoModel obj)
        {
            if (dia == obj.dia && mes == obj.mes)
            {
                return true;
            }

            return false;
        }
    }
}

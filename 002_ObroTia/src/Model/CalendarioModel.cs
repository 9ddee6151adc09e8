/*
 * Holds a date and time both as separate numbers and as three strings, and converts between them.
 * The constructor parses the strings, or reads the PC clock when data is empty. The numeric
 * properties are edited and validated through the indexer, and formataCalendario rebuilds data,
 * hora and dow from the numbers. Only data, hora and dow reach JSON, so formataCalendario has to
 * run after the last numeric edit for that edit to be serialized. The year is kept as two digits
 * and the weekday as an index into days_of_week.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObroTia.Model
{
    public class CalendarioModel : PropertyChangedBase, IDataErrorInfo
    {
        private int _horaInt;
        private int _minuto;
        private int _segundo;
        private string _horaFormatada;

        /// <summary>
        /// Index 0 is Sunday, as in System.DayOfWeek, so getTimeFromPC can cast DayOfWeek straight
        /// to an index here; dow strings are matched by exact text.
        /// </summary>
        private List<string> days_of_week = new List<string>() { "domingo", "segunda", "terca", "quarta", "quinta", "sexta", "sabado" };

        private int _dia_da_semana;
        private int _dia;
        private int _mes;
        private int _ano;

        private string _data;
        private string _hora;
        private string _dow;

        [JsonIgnore]
        public int horaInt
        {
            get { return _horaInt; }
            set
            {
                _horaInt = value;
                RaisePropertyChanged("horaInt");
            }
        }

        [JsonIgnore]
        public int minuto
        {
            get { return _minuto; }
            set
            {
                _minuto = value;
                RaisePropertyChanged("minuto");
            }
        }

        [JsonIgnore]
        public int segundo
        {
            get { return _segundo; }
            set
            {
                _segundo = value;
                RaisePropertyChanged("segundo");
            }
        }

        [JsonIgnore]
        public string horaFormatada
        {
            get { return _horaFormatada; }
            set
            {
                _horaFormatada = value;
                RaisePropertyChanged("horaFormatada");
            }
        }

        [JsonIgnore]
        public int dia_da_semana
        {
            get { return _dia_da_semana; }
            set
            {
                _dia_da_semana = value;
                RaisePropertyChanged("dia_da_semana");
            }
        }

        [JsonIgnore]
        public int dia
        {
            get { return _dia; }
            set
            {
                _dia = value;
                RaisePropertyChanged("dia");
            }
        }

        [JsonIgnore]
        public int mes
        {
            get { return _mes; }
            set
            {
                _mes = value;
                RaisePropertyChanged("mes");
            }
        }

        [JsonIgnore]
        public int ano
        {
            get { return _ano; }
            set
            {
                _ano = value;
                RaisePropertyChanged("ano");
            }
        }


        public string data
        {
            get { return _data; }
            set
            {
                _data = value;
                RaisePropertyChanged("data");
            }
        }
        public string hora
        {
            get { return _hora; }
            set
            {
                _hora = value;
                RaisePropertyChanged("hora");
            }
        }
        public string dow
        {
            get { return _dow; }
            set
            {
                _dow = value;
                RaisePropertyChanged("dow");
            }
        }

        /// <summary>
        /// Expects data as dd/mm/yyyy, hora as hh:mm:ss and dow as one of days_of_week. Example:
        /// "05/03/2024", "14:07:09", "terca" gives dia 5, mes 3, ano 24, horaInt 14, minuto 7,
        /// segundo 9, dia_da_semana 2. A null or empty data ignores the other arguments and takes
        /// the PC clock. Otherwise short.Parse throws on non-numeric parts, and a missing part
        /// throws on indexing.
        /// </summary>
        public CalendarioModel(string data, string hora, string dow)
        {
            if (string.IsNullOrEmpty(data))
            {
                getTimeFromPC();
                return;
            }
            string[] dt = data.Split('/');

            dia = short.Parse(dt[0]);
            mes = short.Parse(dt[1]);
            // Substring(2) drops the century, so "2024" becomes 24; a two-digit year leaves an
            // empty string, which short.Parse rejects.
            ano = short.Parse(dt[2].Substring(2));

            string[] hr = hora.Split(':');
            this.horaInt = short.Parse(hr[0]);
            this.minuto = short.Parse(hr[1]);
            this.segundo = short.Parse(hr[2]);


            // IndexOf is case-sensitive and gives -1 for an unknown name, and formataCalendario
            // then fails when it indexes days_of_week with -1.
            dia_da_semana = days_of_week.IndexOf(dow);
        }

        public void getTimeFromPC()
        {
            DateTime dt = DateTime.Now;

            dia = dt.Day;
            mes = dt.Month;
            // Year modulo 100 gives the same two-digit form the constructor produces, e.g. 2024
            // becomes 24.
            ano = Convert.ToInt16(dt.Year % 100);

            horaInt = dt.Hour;
            minuto = dt.Minute;
            segundo = dt.Second;

            dia_da_semana = (int)dt.DayOfWeek;
        }

        public void formataCalendario()
        {
            // Pads each number to two digits and hard-codes the century as 20, so ano 24 gives
            // "/2024" and ano 5 gives "/2005".
            this.data = dia.ToString("00") + "/" + mes.ToString("00") + "/20" + ano.ToString("00");
            this.hora = horaInt.ToString("00") + ":" + minuto.ToString("00") + ":" + segundo.ToString("00");
            this.dow = days_of_week[dia_da_semana];
        }

        #region IDataErrorInfo
        [JsonIgnore]
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Per-property IDataErrorInfo lookup: returns a message when horaInt is outside 0 to 23,
        /// minuto or segundo outside 0 to 59, dia outside 1 to 31 or mes outside 1 to 12, and null
        /// otherwise. ano and dia_da_semana are not checked, and dia is not checked against the
        /// month's length.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "horaInt")
                {
                    if (horaInt < 0 || horaInt > 23)
                    {
                        return "Hora inválida!";
                    }
                }

                if (columnName == "minuto")
                {
                    if (minuto < 0 || minuto > 59)
                    {
                        return "Minuto inválido!";
                    }
                }

                if (columnName == "segundo")
                {
                    if (segundo < 0 || segundo > 59)
                    {
                        return "Segundo inválido!";
                    }
                }

                if (columnName == "dia")
                {
                    if (dia < 1 || dia > 31)
                    {
                        return "Dia inválido!";
                    }
                }
                if (columnName == "mes")
                {
                    if (mes < 1 || mes > 12)
                    {
                        return "Mês inválido!";
                    }
                }
                
                return null;
            }
        }
        #endregion IDataErrorInfo
    }
}

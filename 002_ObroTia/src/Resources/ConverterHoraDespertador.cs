using System;
using System.Globalization;
using System.Windows.Data;

namespace ObroTia.Resources
{
    /// <summary>
    /// Hora do despertador: a tela mostra e recebe "HH:mm"; o modelo lê a hora escrita como data e hora com AM/PM.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class ConverterHoraDespertador : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime hora;
            // Input that is not exactly "HH:mm" leaves the source unchanged.
            if (!DateTime.TryParseExact((string)value, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out hora))
                return Binding.DoNothing;
            // The parse fills in the current date, so "19:05" becomes today's date followed by
            // "7:05:00 PM".
            return hora.ToString("M/d/yyyy h:mm:ss tt", new CultureInfo("en-US"));
        }
    }
}

/*
 * Maps a main-menu entry name to a background brush. Each known name gets one of three RGB shades,
 * and any other name falls back to the same white as "Arquivo". A new brush is created on every
 * call.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using ObroTia.Model;

namespace ObroTia.Resources
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class ConverterBotaoMenuBackground : DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be non-null because the name is taken from its ToString. Matching is
            // exact and case-sensitive.
            switch (value.ToString())
            {
                case "Arquivo":
                    return new SolidColorBrush(Color.FromRgb(255, 255, 255));
                case "Agenda":
                    return new SolidColorBrush(Color.FromRgb(239, 244, 247));
                case "Ramais":
                    return new SolidColorBrush(Color.FromRgb(224, 233, 239));
                case "Linhas":
                    return new SolidColorBrush(Color.FromRgb(239, 244, 247));
                case "Sistema":
                    return new SolidColorBrush(Color.FromRgb(255, 255, 255));
                case "Acessórios":
                    return new SolidColorBrush(Color.FromRgb(239, 244, 247));
                case "Ajuda":
                    return new SolidColorBrush(Color.FromRgb(224, 233, 239));
            }
            // Unlisted names get white, the same brush as "Arquivo" and "Sistema".
            return new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }

        // no need to implement converting back on a one-way binding 
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}

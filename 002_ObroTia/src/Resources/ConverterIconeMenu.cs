/*
 * Maps a main-menu entry name to an icon stored in the application's resources. Matching is exact
 * and case-sensitive, and any unlisted name falls back to the "Arquivo" icon.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using ObroTia.Model;

namespace ObroTia.Resources
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class ConverterIconeMenu : DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value.ToString())
            {
                case "Arquivo":
                    return Application.Current.Resources["icon_arquivo"];
                case "Agenda":
                    return Application.Current.Resources["icon_agenda"];
                case "Ramais":
                    return Application.Current.Resources["icon_ramais"];
                case "Linhas":
                    // The "Linhas" entry uses the resource key icon_troncos and not a key built
                    // from its own name.
                    return Application.Current.Resources["icon_troncos"];
                case "Sistema":
                    return Application.Current.Resources["icon_sistema"];
                case "Acessórios":
                    return Application.Current.Resources["icon_acessorios"];
                case "Ajuda":
                    return Application.Current.Resources["icon_ajuda"];
            }
            return Application.Current.Resources["icon_arquivo"];
        }


        // no need to implement converting back on a one-way binding 
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}

/*
 * Chooses a status brush for an accessory board. Two input modes exist, selected by whether a
 * converter parameter is supplied. Without a parameter the value is a type string, and with one it
 * is a PlacaAcessorio whose tipo is checked. The two modes fall back differently for unlisted
 * types.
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
    public class PlacasInstaladasColorConverter : DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a parameter, value must be a string. "indisponivel" and "instalada" get
            // their own brushes, and every other string gets the third brush.
            if (parameter == null) {
                string tipo = (string) value;
                
                if(tipo.Equals("indisponivel")){
                    return new SolidColorBrush(Color.FromRgb(219, 21, 35));

                }else if(tipo.Equals("instalada")){
                    return new SolidColorBrush(Color.FromRgb(0, 177, 10));
                }else{
                    return new SolidColorBrush(Color.FromRgb(31, 192, 225));
                }
            }
            else
            {
                // A missing board is shown with the same brush as "indisponivel".
                if (value == null) {
                    return new SolidColorBrush(Color.FromRgb(219, 21, 35));
                }

                PlacaAcessorio placa = (PlacaAcessorio) value;
            
                if(placa.tipo.Equals("indisponivel")){
                    return new SolidColorBrush(Color.FromRgb(219, 21, 35));

                }else if(placa.tipo.Equals("nao_instalado")){
                    // In this mode only "nao_instalado" gets the third brush, and every other tipo
                    // falls back to the installed brush.
                    return new SolidColorBrush(Color.FromRgb(31, 192, 225));
                }else{
                    return new SolidColorBrush(Color.FromRgb(0, 177, 10));
                }
            }
        }

        

        // no need to implement converting back on a one-way binding 
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}

/*
 * Content of an error window whose "more info" and "less info" buttons swap visibility and show or
 * hide the details panel. They resize the hosting window to 350 or 250 pixels high to fit it. A
 * third button closes the window. Every handler relies on Window.GetWindow finding a hosting
 * window, since it returns null otherwise.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages
{
    /// <summary>
    /// Interaction logic for PErro.xaml
    /// </summary>
    public partial class PErro : UserControl
    {
        public PErro()
        {
            InitializeComponent();            
        }

        private void btn_mais_info_Click(object sender, RoutedEventArgs e)
        {
            btn_mais_info.Visibility = System.Windows.Visibility.Collapsed;
            btn_menos_info.Visibility = System.Windows.Visibility.Visible;
            panelMaisInfo.Visibility = System.Windows.Visibility.Visible;

            var win = Window.GetWindow(this);
            win.Height = 350;
        }

        private void btn_menos_info_Click(object sender, RoutedEventArgs e)
        {
            btn_mais_info.Visibility = System.Windows.Visibility.Visible;
            btn_menos_info.Visibility = System.Windows.Visibility.Collapsed;
            panelMaisInfo.Visibility = System.Windows.Visibility.Collapsed;

            var win = Window.GetWindow(this);
            win.Height = 250;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var win = Window.GetWindow(this);
            win.Close();
        }
    }
}

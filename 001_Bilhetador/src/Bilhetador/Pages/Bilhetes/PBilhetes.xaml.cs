using System;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Bilhetes
{
    /// <summary>
    /// Interaction logic for PBilhetes.xaml
    /// </summary>
    public partial class PBilhetes : UserControl
    {
        public PBilhetes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ticks give a different value on every click, so the text always changes, even on
        /// repeated clicks.
        /// </summary>
        private void ConsultarBilhetes(object sender, RoutedEventArgs e)
        {
            //Gerar evento de consulta dos bilhetes novos da central
            atualizaValores.Text = DateTime.Now.Ticks.ToString();
        }
    }
}

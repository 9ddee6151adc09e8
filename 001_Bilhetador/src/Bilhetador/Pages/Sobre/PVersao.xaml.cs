/*
 * Fills txtVersao, when the page is built, with "Versão" and the running assembly's version
 * number.
 */
using System.Reflection;
using System.Windows.Controls;

namespace ObroTia.Pages.Sobre
{
    /// <summary>
    /// Interaction logic for PVersao.xaml
    /// </summary>
    public partial class PVersao : UserControl
    {
        public PVersao()
        {
            InitializeComponent();
            txtVersao.Text = "Versão " + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}

/*
 * Code-behind that only loads this control's XAML layout.
 */
using System.Windows.Controls;

namespace ObroTia.Pages.Ramal
{
    public partial class PEnvioProgRamal : UserControl
    {
        public PEnvioProgRamal()
        {
            InitializeComponent();
        }
    }
}

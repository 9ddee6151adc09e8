/*
 * Code-behind that only loads this control's XAML layout.
 */
using System.Windows.Controls;

namespace ObroTia.Pages.Tronco
{
    public partial class PEditarPrefixo : UserControl
    {
        public PEditarPrefixo()
        {
            InitializeComponent();
        }
    }
}

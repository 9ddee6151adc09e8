/*
 * Code-behind with no logic beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace ObroTia.Pages.Ramal
{
    public partial class PEnvioProgAgendaParticular : UserControl
    {
        public PEnvioProgAgendaParticular()
        {
            InitializeComponent();
        }
    }
}

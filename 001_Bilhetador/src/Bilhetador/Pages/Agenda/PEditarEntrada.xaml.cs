using System.Windows.Controls;

namespace ObroTia.Pages.Agenda
{
    /// <summary>
    /// Interaction logic for PEditarEntrada.xaml
    /// </summary>
    public partial class PEditarEntrada : UserControl
    {
        public PEditarEntrada()
        {
            InitializeComponent();
        }
    }
}

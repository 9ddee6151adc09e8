using System.Windows.Controls;

namespace ObroTia.Pages.Agenda
{
    /// <summary>
    /// Interaction logic for PAdicionarEntrada.xaml
    /// </summary>
    public partial class PAdicionarEntrada : UserControl
    {
        public PAdicionarEntrada()
        {
            InitializeComponent();
        }
    }
}

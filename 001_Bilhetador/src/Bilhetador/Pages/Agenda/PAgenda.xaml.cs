using System.Windows.Controls;

namespace ObroTia.Pages.Agenda
{
    /// <summary>
    /// Interaction logic for PAgenda.xaml
    /// </summary>
    public partial class PAgenda : UserControl
    {
        public PAgenda()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages
{
    /// <summary>
    /// Interaction logic for PVersaoBeta.xaml
    /// </summary>
    public partial class PVersaoBeta : UserControl
    {
        public PVersaoBeta()
        {
            // Loads the XAML markup; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace ObroTia.Pages.Tronco
{
    public partial class PCopiarProgramacoesTronco : UserControl
    {
        public PCopiarProgramacoesTronco()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace ObroTia.Pages.Tronco
{
    public partial class PPrefixosAcessoRamais : UserControl
    {
        public PPrefixosAcessoRamais()
        {
            InitializeComponent();
        }
    }
}

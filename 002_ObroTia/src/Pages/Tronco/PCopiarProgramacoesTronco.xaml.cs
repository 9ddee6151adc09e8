/*
 * Each selection change writes the selected trunks' indice values, comma-joined like "1,2", to the
 * view model's troncosCopiarStr. An empty selection gives "".
 */
using System.Linq;
using System.Windows.Controls;
using ObroTia.Model;
using ObroTia.ViewModel;

namespace ObroTia.Pages.Tronco
{
    public partial class PCopiarProgramacoesTronco : UserControl
    {
        public PCopiarProgramacoesTronco()
        {
            InitializeComponent();
        }

        private void ListaTroncos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ProgramacaoTroncoViewModel)DataContext).troncosCopiarStr = string.Join(",", ListaTroncos.SelectedItems.Cast<TroncoModel>().Select(t => t.indice));
        }
    }
}

/*
 * Each selection change writes the selected extensions' indiceArray values, comma-joined like
 * "0,3", to the view model's ramaisCopiar. An empty selection gives "".
 */
using System.Linq;
using System.Windows.Controls;
using ObroTia.Model;
using ObroTia.ViewModel;

namespace ObroTia.Pages.Ramal
{
    public partial class PCopiarProgramacoesRamal : UserControl
    {
        public PCopiarProgramacoesRamal()
        {
            InitializeComponent();
        }

        private void ListaRamais_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ProgramacaoRamalViewModel)DataContext).ramaisCopiar = string.Join(",", ListaRamais.SelectedItems.Cast<RamalModel>().Select(r => r.indiceArray));
        }
    }
}

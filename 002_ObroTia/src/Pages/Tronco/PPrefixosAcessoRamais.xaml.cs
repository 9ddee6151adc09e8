/*
 * Each of the four buttons reads the selection of its own day or night list. It writes the picked
 * extensions' positions in ConfigurationManager.ramais, comma-joined, to the matching
 * TabelaPrefixosViewModel property.
 */
using ObroTia.Model;
using ObroTia.Resources;
using ObroTia.ViewModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Tronco
{
    public partial class PPrefixosAcessoRamais : UserControl
    {
        public PPrefixosAcessoRamais()
        {
            InitializeComponent();
        }

        private TabelaPrefixosViewModel vm
        {
            get { return (TabelaPrefixosViewModel)DataContext; }
        }

        // Os ramais escolhidos na lista, pela posição em ConfigurationManager.ramais, separados por vírgula.
        private static string RamaisEscolhidos(ListBox lista)
        {
            // IndexOf matches by Equals, so picking the first and fourth extensions gives "0,3".
            // An item not in ConfigurationManager.ramais gives -1.
            return string.Join(",", lista.SelectedItems.Cast<RamalModel>().Select(r => ConfigurationManager.ramais.IndexOf(r)));
        }

        private void AdicionarDiurno_Click(object sender, RoutedEventArgs e)
        {
            vm.ramaisDiurnoAdicionar = RamaisEscolhidos(lstDisponiveisDiurno);
        }

        private void RemoverDiurno_Click(object sender, RoutedEventArgs e)
        {
            vm.ramaisDiurnoRemover = RamaisEscolhidos(lstSelecionadosDiurno);
        }

        private void AdicionarNoturno_Click(object sender, RoutedEventArgs e)
        {
            vm.ramaisNoturnoAdicionar = RamaisEscolhidos(lstDisponiveisNoturno);
        }

        private void RemoverNoturno_Click(object sender, RoutedEventArgs e)
        {
            vm.ramaisNoturnoRemover = RamaisEscolhidos(lstSelecionadosNoturno);
        }
    }
}

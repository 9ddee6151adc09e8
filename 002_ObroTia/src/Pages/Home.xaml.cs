/*
 * Home page that hides the app's navigation menu while it is shown and restores it when left, and
 * offers buttons to open other pages or exit. The controls it toggles belong to the main window,
 * not to this page, and are looked up by name once when the page is created. On arrival it
 * collapses whichever menu is active, side or top according to
 * ConfigurationManager.menuVisivelEhLateral, hides the home button and shows the menu-buttons
 * button; on leaving it does the reverse and sets ConfigurationManager.menuVisivel to match.
 */
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using ObroTia.Resources;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages
{
    /// <summary>
    /// Interaction logic for Home.xaml
    /// </summary>
    public partial class Home : UserControl, IContent
    {
        /// <summary>
        /// These initializers run when the page is constructed, so they search
        /// Application.Current.MainWindow as it is at that moment.
        /// </summary>
        private ModernMenu menuPrincipal = Utils.FindChild<ModernMenu>(Application.Current.MainWindow, "MenuPrincipal");
        private ModernMenu menuLateral = Utils.FindChild<ModernMenu>(Application.Current.MainWindow, "MenuLateral");
        private Button btnExpandeMenu = Utils.FindChild<Button>(Application.Current.MainWindow, "btnExpandeMenu");
        private Button btnContraeMenu = Utils.FindChild<Button>(Application.Current.MainWindow, "btnContraeMenu");
        private Button botaoHome = Utils.FindChild<Button>(Application.Current.MainWindow, "BotaoHome");
        private Button botaoMenuBotoes = Utils.FindChild<Button>(Application.Current.MainWindow, "BotaoMenuBotoes");

        private ModernMenu menuAtivo;
        private Button botaoMenuAtivo;

        public Home()
        {
            InitializeComponent();
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            // The active menu is chosen again on every navigation, so a switch between the side
            // and top menu made while away from this page is still honoured.
            menuAtivo = ConfigurationManager.menuVisivelEhLateral ? menuLateral : menuPrincipal;
            ConfigurationManager.menuVisivel = true;
            menuAtivo.Visibility = Visibility.Visible;

            botaoHome.Visibility = Visibility.Visible;
            botaoMenuBotoes.Visibility = System.Windows.Visibility.Collapsed;
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            menuAtivo = ConfigurationManager.menuVisivelEhLateral ? menuLateral : menuPrincipal;
            ConfigurationManager.menuVisivel = false;
            menuAtivo.Visibility = Visibility.Collapsed;

            botaoHome.Visibility = Visibility.Collapsed;
            botaoMenuBotoes.Visibility = Visibility.Visible;
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            // Each menu button's Tag must hold a relative page URI as a string; the cast throws
            // InvalidCastException for any other Tag type. The page opens in the main window's
            // ContentFrame.
            new DefaultLinkNavigator().Navigate(new System.Uri((string)((Button)sender).Tag, System.UriKind.Relative),
                Utils.FindChild<ModernFrame>(Application.Current.MainWindow, "ContentFrame"));
        }

        private void btnSair_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxButton botoes = MessageBoxButton.OKCancel;
            MessageBoxResult result = ModernDialog.ShowMessage(
                "Tem certeza que deseja sair?",
                "Alerta",
                botoes);

            // Comparing the enum's name means only OK shuts the application down; Cancel leaves it
            // running.
            if (result.ToString() == "OK")
            {
                Application.Current.Shutdown();
            }
        }
    }
}

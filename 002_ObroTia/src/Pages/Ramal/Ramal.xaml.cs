/*
 * Loads the page named by a navigation fragment into this page's tab menu and keeps the main menu
 * on this page. After setting the tab source, it waits briefly and checks the result. A source
 * that still contains '#' is replaced by the Programacao page, which then becomes the tab shown.
 * The other navigation callbacks do nothing.
 */
using System;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using System.Threading;
using ObroTia.Resources;
using System.Windows;

namespace ObroTia.Pages.Ramal
{
    public partial class Ramal : UserControl, IContent
    {
        public Ramal()
        {
            this.InitializeComponent();
        }

        private string RAMAIS_LINK_URL = "/Pages/Ramal/Ramal.xaml";
        /// <summary>
        /// This is initialized before the constructor body runs, so the main window must already
        /// exist.
        /// </summary>
        private ModernMenu menuPrincipal = Utils.FindChild<ModernMenu>(System.Windows.Application.Current.MainWindow, "MenuPrincipal");
        
        #region IContent Members
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
            // ignora se for nulo
            if ((e == null) || (e.Fragment == null))
            {
                return;
            }
            if (e.Fragment.ToString() != string.Empty)
            {
                // atribui a pagina passada para a aba, e se for passado um Submenu menu, esse menu sera selecionado
                MenuAbas.SelectedSource = new Uri(e.Fragment.ToString(), UriKind.Relative);

                // This blocks the calling thread for 100 ms before the tab source is read back.
                Thread.Sleep(100);
                // Quando não for passado o SubMenu, seleciona programação como primeira aba
                if (MenuAbas.SelectedSource.ToString().Contains("#"))
                {
                    // The fallback page is given as a fixed path rather than taken from the
                    // fragment.
                    MenuAbas.SelectedSource = new Uri("/Pages/Ramal/Programacao.xaml", UriKind.Relative);
                }
                // The main menu selection uses this page's own path, set in RAMAIS_LINK_URL.
                menuPrincipal.SelectedSource = new Uri(RAMAIS_LINK_URL, UriKind.Relative);
            }
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
        #endregion
    }
}

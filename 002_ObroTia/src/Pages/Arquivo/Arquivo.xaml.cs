/*
 * Loads the page named by a navigation fragment into this page's tab menu (MenuAbas), then selects
 * this page's own path in the main window's menu. The main menu is looked up once per instance by
 * searching the main window for a child named "MenuPrincipal". The other navigation callbacks do
 * nothing.
 */
using System;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using ObroTia.Resources;
using System.Windows;

namespace ObroTia.Pages.Arquivo
{
    public partial class Arquivo : UserControl, IContent
    {
        public Arquivo()
        {
            this.InitializeComponent();
        }

        private string ARQUIVO_LINK_URL = "/Pages/Arquivo/Arquivo.xaml";
        /// <summary>
        /// This field initializer runs before the constructor body, so the main window must already
        /// exist when this page is created.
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
            // An empty fragment leaves both menus unchanged.
            if (e.Fragment.ToString() != string.Empty)
            {
                // atribui a pagina passada para a aba, e se for passado um Submenu menu, esse menu sera selecionado
                MenuAbas.SelectedSource = new Uri(e.Fragment.ToString(), UriKind.Relative);
                // Selecting this page's own path keeps the main menu on this page after the tab
                // switch.
                menuPrincipal.SelectedSource = new Uri(ARQUIVO_LINK_URL, UriKind.Relative);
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

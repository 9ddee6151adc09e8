/*
 * Base for tab pages. A fragment navigation points the MenuAbas tab control at the fragment's page
 * and marks this page's link in the main menu, so a link with a fragment opens the right tab. The
 * other callbacks do nothing.
 */
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using ObroTia.Resources;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages
{
  /// <summary>
  /// Página de abas (ModernTab MenuAbas): o fragmento do link escolhe a aba e o menu principal marca a página.
  /// </summary>
  public class PaginaAbas : UserControl, IContent
  {
    /// <summary>
    /// Looked up once, when the page is built, so the main window must already show MenuPrincipal;
    /// otherwise this stays null.
    /// </summary>
    private ModernMenu menuPrincipal = Utils.FindChild<ModernMenu>(Application.Current.MainWindow, "MenuPrincipal");
    private readonly string linkUrl;

    protected PaginaAbas(string linkUrl)
    {
      this.linkUrl = linkUrl;
    }

    public void OnFragmentNavigation(FragmentNavigationEventArgs e)
    {
      if (e == null || string.IsNullOrEmpty(e.Fragment))
        return;

      ((ModernTab)FindName("MenuAbas")).SelectedSource = new Uri(e.Fragment, UriKind.Relative);
      menuPrincipal.SelectedSource = new Uri(linkUrl, UriKind.Relative);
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
  }
}

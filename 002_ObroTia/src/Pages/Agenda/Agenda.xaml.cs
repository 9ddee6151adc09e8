using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using ObroTia.Model;
using ObroTia.Pages.Frames;
using ObroTia.Resources;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Agenda
{
  /// <summary>
  /// Interaction logic for Agenda.xaml
  /// </summary>
  public partial class Agenda : UserControl, IContent
  {
    public Agenda()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Referência ao menu Principal
    /// </summary>
    private ModernMenu menuPrincipal = Utils.FindChild<ModernMenu>(Application.Current.MainWindow, "MenuPrincipal");
    /// <summary>
    /// Must equal the Agenda link's source in the main menu, since that value is what selects it.
    /// </summary>
    private string AGENDA_LINK_URL = "/Pages/Agenda/Agenda.xaml";

    /// <summary>
    /// Called when navigating to a fragment of the user control.
    /// </summary>
    public void OnFragmentNavigation(FragmentNavigationEventArgs e)
    {
      if (e == null)
        return;

      if (e.Fragment == null)
        return;

      // An empty fragment leaves the currently selected tab unchanged.
      if (e.Fragment.ToString() != string.Empty)
      {
        // The fragment is read as the relative source of the tab to open.
        MenuAbas.SelectedSource = new Uri(e.Fragment.ToString(), UriKind.Relative);
        // Keeps the main menu on Agenda when a fragment opens a tab directly.
        menuPrincipal.SelectedSource = new Uri(AGENDA_LINK_URL, UriKind.Relative);
      }
    }

    /// <summary>
    /// Called when the user navigates away.
    /// </summary>
    public void OnNavigatedFrom(NavigationEventArgs e)
    {
      // for future use.
    }

    /// <summary>
    /// Called when the user navigates to the user control.
    /// </summary>
    public void OnNavigatedTo(NavigationEventArgs e)
    {
      // for future use.
    }

    /// <summary>
    /// Called before the user navigates away.
    /// </summary>
    public void OnNavigatingFrom(NavigatingCancelEventArgs e)
    {
      // for future use.
    }

  }
}

using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using ObroTia.Resources;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Tronco
{
  public partial class Tronco : UserControl, IContent
  {
    public Tronco()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Referência ao menu Principal
    /// </summary>
    private ModernMenu menuPrincipal = Utils.FindChild<ModernMenu>(Application.Current.MainWindow, "MenuPrincipal");
    private string TRONCO_LINK_URL = "/Pages/Tronco/Tronco.xaml";

    public void OnFragmentNavigation(FragmentNavigationEventArgs e)
    {
      if (e == null)
        return;

      if (e.Fragment == null)
        return;

      if (e.Fragment.ToString() != string.Empty)
      {
        MenuAbas.SelectedSource = new Uri(e.Fragment.ToString(), UriKind.Relative);
        menuPrincipal.SelectedSource = new Uri(TRONCO_LINK_URL, UriKind.Relative);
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
  }
}

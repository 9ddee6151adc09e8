using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using ObroTia.Resources;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Ajuda
{
  public partial class Ajuda : UserControl, IContent
  {
    public Ajuda()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Referência ao menu Principal
    /// </summary>
    private ModernMenu menuPrincipal = Utils.FindChild<ModernMenu>(Application.Current.MainWindow, "MenuPrincipal");
    private string AJUDA_LINK_URL = "/Pages/Ajuda/Ajuda.xaml";

    public void OnFragmentNavigation(FragmentNavigationEventArgs e)
    {
      if (e == null || e.Fragment == null)
        return;

      if (e.Fragment.ToString() != string.Empty)
      {
        MenuAbas.SelectedSource = new Uri(e.Fragment.ToString(), UriKind.Relative);
        menuPrincipal.SelectedSource = new Uri(AJUDA_LINK_URL, UriKind.Relative);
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

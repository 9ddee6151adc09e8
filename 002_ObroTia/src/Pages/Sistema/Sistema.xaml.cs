/*
 * Sistema tab page; PaginaAbas selects its tab from link fragments.
 */
namespace ObroTia.Pages.Sistema
{
  public partial class Sistema : PaginaAbas
  {
    public Sistema() : base("/Pages/Sistema/Sistema.xaml")
    {
      InitializeComponent();
    }
  }
}

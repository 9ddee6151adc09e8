/*
 * Tronco tab page; its tabs follow link fragments through PaginaAbas.
 */
namespace ObroTia.Pages.Tronco
{
  public partial class Tronco : PaginaAbas
  {
    public Tronco() : base("/Pages/Tronco/Tronco.xaml")
    {
      InitializeComponent();
    }
  }
}

/*
 * Ajuda tab page; fragment links pick its tab through PaginaAbas.
 */
namespace ObroTia.Pages.Ajuda
{
  public partial class Ajuda : PaginaAbas
  {
    public Ajuda() : base("/Pages/Ajuda/Ajuda.xaml")
    {
      InitializeComponent();
    }
  }
}

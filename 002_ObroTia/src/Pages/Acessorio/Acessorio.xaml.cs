/*
 * Acessorio tab page; PaginaAbas turns its fragment links into tab choices.
 */
namespace ObroTia.Pages.Acessorio
{
  public partial class Acessorio : PaginaAbas
  {
    public Acessorio() : base("/Pages/Acessorio/Acessorio.xaml")
    {
      InitializeComponent();
    }
  }
}

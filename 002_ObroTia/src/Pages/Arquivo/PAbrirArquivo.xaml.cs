/*
 * Code-behind whose constructor only builds the visual tree declared in the matching XAML markup.
 */
using FirstFloor.ModernUI.Presentation;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Arquivo
{
  /// <summary>
  /// Interaction logic for PAbrirArquivo.xaml
  /// </summary>
  public partial class PAbrirArquivo : UserControl
  {
    public PAbrirArquivo()
    {
      InitializeComponent();
    }
  }
}

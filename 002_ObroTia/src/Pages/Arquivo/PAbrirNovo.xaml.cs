using FirstFloor.ModernUI.Presentation;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Arquivo
{
  /// <summary>
  /// Interaction logic for PAbrirNovo.xaml
  /// </summary>
  public partial class PAbrirNovo : UserControl
  {
    public PAbrirNovo()
    {
      // Builds the XAML layout; named elements stay null until this runs.
      InitializeComponent();
    }
  }
}

/*
 * Code-behind whose constructor only calls InitializeComponent, building the controls declared in
 * the matching XAML.
 */
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Navigation;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Agenda
{
  /// <summary>
  /// Interaction logic for PAgendaGeral.xaml
  /// </summary>
  public partial class PAgendaGeral : UserControl
  {
    public PAgendaGeral()
    {
      InitializeComponent();
    }
  }
}

/*
 * The constructor only calls InitializeComponent, which builds the controls declared in this
 * page's XAML and wires any handlers named there.
 */
using FirstFloor.ModernUI.Presentation;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using ObroTia;
using ObroTia.Resources;
using ObroTia.Properties;
using ObroTia.Pages;
using ObroTia.Resources.USB;
using USBShared;

namespace ObroTia.Pages.Arquivo
{
  /// <summary>
  /// Interaction logic for PSalvarArquivo.xaml
  /// </summary>
  public partial class PSalvarArquivo : UserControl
  {
    public PSalvarArquivo()
    {
      InitializeComponent();
    }
  }
}

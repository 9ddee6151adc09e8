using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Arquivo
{
  /// <summary>
  /// Interaction logic for PValidacao.xaml
  /// </summary>
  public partial class PValidacao : UserControl
  {
    public PValidacao()
    {
      InitializeComponent();
    }

    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Acts only before Loaded; once loaded, visibility changes leave atualizaValores untouched.
      if (this.IsLoaded)
        return;

      //Gerar evento de refresh do lenght das programações;
      atualizaValores.Text = "atualiza";
    }
  }
}

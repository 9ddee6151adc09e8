/*
 * Its only logic is a visibility handler that writes "atualiza" into the Dummy text element.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Ramal
{
    /// <summary>
    /// Lógica interna para PRotasEspeciais.xaml
    /// </summary>
    public partial class PRotasEspeciais : UserControl
    {
        public PRotasEspeciais()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Once the control has loaded, visibility changes leave Dummy untouched.
            if (this.IsLoaded) { return; }

            Dummy.Text = "atualiza";
        }
    }
}

/*
 * Its code writes "atualiza" into the Dummy text element when a combo selection changes, or when
 * visibility changes before loading.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.Pages.Ramal
{
    /// <summary>
    /// Lógica interna para PTITeclas.xaml
    /// </summary>
    public partial class PTITeclas : UserControl
    {
        public PTITeclas()
        {
            InitializeComponent();
        }

        private void ComboState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This runs on every selection change, whether or not the control has loaded.
            Dummy.Text = "atualiza";
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsLoaded) { return; }

            Dummy.Text = "atualiza";
        }
    }
}

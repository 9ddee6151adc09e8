/*
 * Handles input for an extension settings page with tabs. A navigation fragment picks a tab by
 * index. The numeric and space filters limit what can be typed. The eye button shows a helper
 * field in place of SenhaRamal only while the mouse is held on it.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;

namespace ObroTia.Pages.Ramal
{
    public partial class Programacao : UserControl, IContent
    {
        public Programacao()
        {
            InitializeComponent();
        }

        #region IContent Members
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
            if (e == null || e.Fragment == null)
            {
                return;
            }
            string indiceAba = e.Fragment.ToString();
            if (indiceAba != string.Empty)
            {
                // The fragment must be an integer. For example, "2" selects the third tab. Text
                // that is not a number throws FormatException, and a value outside the Int16 range
                // throws OverflowException.
                abasControl.SelectedIndex = Convert.ToInt16(indiceAba);
            }
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
        #endregion

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled rejects typed text that has any non-digit run. For example, "7"
            // passes and "7a" is blocked.
            Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }

        private void SenhaRamal_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is blocked at key level, separately from the text filter.
            e.Handled = e.Key == Key.Space;
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(this.IsLoaded) { return; }

            // Writing to atualizaValores is the only effect, and it happens only before the
            // control has loaded.
            atualizaValores.Text = "atualiza";
        }

        private void btn_olho_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SenhaRamal.Visibility = Visibility.Hidden;
            SenhaRamalHelper.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Releasing the button restores the masked field.
        /// </summary>
        private void btn_olho_MouseUp(object sender, MouseButtonEventArgs e)
        {
            SenhaRamal.Visibility = Visibility.Visible;
            SenhaRamalHelper.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Leaving the button also restores the field, so the helper does not stay visible when the
        /// mouse is released elsewhere.
        /// </summary>
        private void btn_olho_MouseLeave(object sender, MouseEventArgs e)
        {
            SenhaRamal.Visibility = Visibility.Visible;
            SenhaRamalHelper.Visibility = Visibility.Hidden;
        }
    }
}

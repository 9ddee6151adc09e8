/*
 * Keeps one lazily created AppearanceViewModel that the whole application shares, plus two
 * millisecond timing constants for a splash screen.
 */
using ObroTia.Pages.Settings;
using System.Windows;

namespace ObroTia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static AppearanceViewModel CurrentAppearanceViewModel
        {
            get
            {
                // The instance is built on the first read, and every later read returns that same
                // object.
                if (_currentAppearanceViewModel == null)
                    _currentAppearanceViewModel = new AppearanceViewModel();

                return _currentAppearanceViewModel;
            }
        }
        private static AppearanceViewModel _currentAppearanceViewModel;

        private const int MINIMUM_SPLASH_TIME = 2000; // Miliseconds
        private const int SPLASH_FADE_TIME = 500; // Miliseconds
    }
}

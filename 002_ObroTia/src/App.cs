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
                if (_currentAppearanceViewModel == null)
                    _currentAppearanceViewModel = new AppearanceViewModel();

                return _currentAppearanceViewModel;
            }
        }
        private static AppearanceViewModel _currentAppearanceViewModel;

        private const int MINIMUM_SPLASH_TIME = 2000; // Miliseconds
        private const int SPLASH_FADE_TIME = 500; // Miliseconds

        protected override void OnStartup(StartupEventArgs e)
        {
            var splash = new SplashScreen("images/splash.png");
            splash.Show(false, true);

            var timer = new System.Diagnostics.Stopwatch();
            timer.Start();

            base.OnStartup(e);

            // Shows the main window
            MainWindow mainwin = new MainWindow();

            // keeps the splash screen visible for a minimum time
            timer.Stop();

            int remainingTimeToShowSplash = MINIMUM_SPLASH_TIME - (int)timer.ElapsedMilliseconds;
            if (remainingTimeToShowSplash > 0)
                System.Threading.Thread.Sleep(remainingTimeToShowSplash);

            splash.Close(System.TimeSpan.FromMilliseconds(SPLASH_FADE_TIME));

            mainwin.Show();
        }
    }
}

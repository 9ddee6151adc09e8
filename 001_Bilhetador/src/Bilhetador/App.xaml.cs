/*
 * Shows a splash image while the main window is built and keeps it up for at least
 * MINIMUM_SPLASH_TIME milliseconds before fading it out over SPLASH_FADE_TIME. Once the splash
 * closes, the window is shown, unless its construction set should_close, in which case it is
 * closed instead.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Threading;

namespace ObroTia 
{

    public partial class App
    { 
        protected override void OnStartup(StartupEventArgs e)
        {
            SplashScreen splash = new SplashScreen("images/splash_bilhetador.png");
            splash.Show(false, true);
            Stopwatch timer = new Stopwatch();
            timer.Start();
            base.OnStartup(e);
            MainWindow mainWindow = new MainWindow();
            timer.Stop();
            // Only the time the window took to build is deducted. If construction took 300 ms, the
            // thread sleeps the rest of the minimum; if it took longer than the minimum, the value
            // is zero or negative and nothing waits.
            int remainingTimeToShowSplash = MINIMUM_SPLASH_TIME - (int) timer.ElapsedMilliseconds;
            if (remainingTimeToShowSplash > 0) 
            {
                Thread.Sleep(remainingTimeToShowSplash);
            }

            splash.Close(TimeSpan.FromMilliseconds(SPLASH_FADE_TIME));
            if (mainWindow.should_close)
            {
                mainWindow.Close();
            }
            else
            {
                mainWindow.Show();
            }
        }
    }
}

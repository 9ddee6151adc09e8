/*
 * Shows short notices in a borderless, always-on-top window at the top right of the work area. One
 * window is built on the UI thread. Each AddNotification goes through the dispatcher, so any
 * thread may call it. It appends a title and a BBCode message and shows the window. A five-second
 * timer per notice removes that notice, hiding the window once none remain.
 */
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ObroTia.GrowlNotifications
{
    public class Notification
    {
        public string Title { get; set; }
        public string ImageUrl { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Janela de notificações no canto da tela: cada notificação fica visível por alguns segundos.
    /// </summary>
    public class GrowlNotificationsWindow : Window
    {
        private static GrowlNotificationsWindow instancia;
        private readonly StackPanel painel = new StackPanel();

        public static GrowlNotificationsWindow Instancia
        {
            // Invoke builds the window on the application's UI thread, even when it is first asked
            // for from another thread.
            get { return instancia ?? (instancia = Application.Current.Dispatcher.Invoke(() => new GrowlNotificationsWindow())); }
        }

        private GrowlNotificationsWindow()
        {
            Width = 300;
            SizeToContent = SizeToContent.Height;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            // Shown without taking focus from the window the user is working in.
            ShowActivated = false;
            Topmost = true;
            Content = painel;
            // Placed once, from the work area at creation; later screen changes don't move it.
            Left = SystemParameters.WorkArea.Right - Width;
            Top = SystemParameters.WorkArea.Top;
        }

        public void AddNotification(Notification notification)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                StackPanel item = new StackPanel { Margin = new Thickness(8) };
                item.Children.Add(new TextBlock { Text = notification.Title, FontWeight = FontWeights.Bold });
                item.Children.Add(new BBCodeBlock { BBCode = notification.Message, TextWrapping = TextWrapping.Wrap });
                painel.Children.Add(item);
                Show();

                DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    painel.Children.Remove(item);
                    if (painel.Children.Count == 0)
                        Hide();
                };
                timer.Start();
            }));
        }
    }
}

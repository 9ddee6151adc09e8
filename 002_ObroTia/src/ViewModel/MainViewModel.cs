/*
 * View model for the main window. It tracks whether the central is connected over USB, toggles the
 * menu layout, opens and closes the beta-version dialog, and navigates to the page picked from the
 * search box. The constructor creates the ConexaoUSB connection stored in ConfigurationManager,
 * passing it a logger and a status callback. Each status event is posted to the UI dispatcher and
 * runs deviceNotification, which updates the status icon, the shared connection flags and
 * centralConectada. The constructor also checks for an already attached device so the flag is
 * right before any event arrives.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using ObroTia.Resources;
using System.Windows.Media;
using System.Windows.Shapes;
using ObroTia.Pages;
using System.Reflection;
using ObroTia.Properties;
using ObroTia.View;
using System.IO.Ports;
using ObroTia.GrowlNotifications;
using System.Windows.Controls.Primitives;

using USBShared;

namespace ObroTia.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// These three control fields are static and are looked up again in the main window on
        /// every deviceNotification call.
        /// </summary>
        static Button botaoEnviarCentral;
        static Button botaoLerCentral;
        static Rectangle iconeOnlineOffline;
        bool _centralConectada;
        
        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel()
        {
            Logger.Log("Construindo VM");

            MenuToggle = new RelayCommand(() => MenuToggleExec(), () => true);
            AbreBetaDialog = new RelayCommand(() => AbreBetaDialogExec(), () => true);
            FecharModalBeta = new RelayCommand(() => FecharModalBetaExec(), () => true);

            
            // BeginInvoke queues deviceNotification on the UI thread without blocking the thread
            // that reports the USB event; this is needed because the handler touches WPF elements.
            // The third constructor argument is passed as null.
            ConfigurationManager.conexao = new ConexaoUSB(status => Application.Current.Dispatcher.BeginInvoke((Action)(() => deviceNotification(status))), loggerUSB, null);

            // For a device already plugged in at startup, this sets only the shared flag and the
            // bound property; the icon colour is changed only by deviceNotification.
            if (ConexaoUSB.DispositivoConectado())
            {
                ConfigurationManager.CENTRAL_CONECTADA = true;
                centralConectada = ConfigurationManager.CENTRAL_CONECTADA;
            }
        }
        ModernWindow dlgBeta;
        ~MainViewModel()
        {
        }

        #region Toogle Menu
        public RelayCommand MenuToggle { get; private set; }

        public void MenuToggleExec()
        {
            // Flips the shared menu-layout flag and then applies the new value.
            ConfigurationManager.menuVisivelEhLateral = !ConfigurationManager.menuVisivelEhLateral;
            ConfigurationManager.expandirMenu(ConfigurationManager.menuVisivelEhLateral);
        }
        #endregion

        #region Abre Modal Beta
        public RelayCommand AbreBetaDialog { get; private set; }

        public void AbreBetaDialogExec()
        {
            dlgBeta = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Content = new PVersaoBeta(),
                Height = 200,
                Width = 380,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // The dialog is modal, so this call returns only after the window has closed.
            dlgBeta.ShowDialog();
        }
        #endregion

        public RelayCommand FecharModalBeta { get; private set; }
        
        public void FecharModalBetaExec()
        {
            // dlgBeta is assigned only by AbreBetaDialogExec, so that method must have run before
            // this one.
            dlgBeta.Close();
        }

        public void loggerUSB(string log)
        {
            Logger.Log(log);
        }

        /// <summary>
        /// Any status other than CONECTADO is treated as a disconnection. The icon and buttons are
        /// found by name in the main window on every call.
        /// </summary>
        public void deviceNotification(TipoEvento status)
        {
            iconeOnlineOffline = Utils.FindChild<Rectangle>(Application.Current.MainWindow, "iconeOnlineOffline");
            botaoEnviarCentral = Utils.FindChild<Button>(Application.Current.MainWindow, "btnEnviarCentral");
            botaoLerCentral = Utils.FindChild<Button>(Application.Current.MainWindow, "btnLerCentral");
            if (status == TipoEvento.CONECTADO)
            {
                string modelo = ConfigurationManager.programacaoGetModelo();
                // If the model cannot be read, the method returns without changing the icon, the
                // flags or notifying, so a connection is reported only once its model is known.
                if(String.IsNullOrEmpty(modelo)) {
                    return;
                }
                ConfigurationManager.central_conectada = modelo;

                iconeOnlineOffline.Fill = System.Windows.Media.Brushes.Green;
                ConfigurationManager.CENTRAL_CONECTADA = true;
                centralConectada = true;
                iconeOnlineOffline.ToolTip =  "Central conectada";

                Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                {
                    Title = "Info",
                    ImageUrl = null,
                    Message = "Central [u][b]conectada[/b][/u]."
                });
            }
            else
            {
                Logger.Log("Central desconectada");
                iconeOnlineOffline.Fill = System.Windows.Media.Brushes.Red;
                ConfigurationManager.CENTRAL_CONECTADA = false;
                // Clears the stored model name together with the flag so no model from the
                // previous device remains.
                ConfigurationManager.central_conectada = "";
                centralConectada = false;
                iconeOnlineOffline.ToolTip = "Central desconectada";
                Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                {
                    Title = "Info",
                    ImageUrl = null,
                    Message = "Central [u][b]desconectada[/b][/u]."
                });
            }
        }

        #region properties

        public bool centralConectada
        {
            get { return _centralConectada; }
            set
            {
                _centralConectada = value;
                RaisePropertyChanged("centralConectada");
            }
        }

        Object _selectedItem;

        public Object SelectedItem
        {
            get { return _selectedItem; }

            set
            {
                // Null selections are ignored and leave the previous value in place.
                if (value == null)
                    return;

                SearchProvider provider = new SearchProvider();
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
                // Maps the selected item's text to a relative page URI and navigates the main
                // window's ContentFrame to it.
                string pageLink = provider.GetPageLink(_selectedItem.ToString());
                ModernFrame contentFrame = Utils.FindChild<ModernFrame>(Application.Current.MainWindow, "ContentFrame");
                DefaultLinkNavigator navigator = new DefaultLinkNavigator();
                navigator.Navigate(new Uri(pageLink, UriKind.Relative), contentFrame);
                // The backing field is reset to an empty string without raising a change
                // notification; only the earlier assignment was announced.
                _selectedItem = "";
            }
        }

        /// <summary>
        /// Gets the assembly version.
        /// </summary>
        /// <value>The <see cref="Version"/>.</value>
        public Version AssemblyVersion
        {
            get
            {
                // Reports the version of the entry assembly, meaning the running executable, not
                // the assembly that contains this class.
                return Assembly.GetEntryAssembly().GetName().Version;
            }
        }
        #endregion
    }
}

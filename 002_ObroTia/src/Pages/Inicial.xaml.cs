/*
 * Start page that lets the user either read the configuration from a connected central over USB or
 * load a default configuration file for one of two models. When the page is shown it hides the
 * main window's search field, and if the USB device is present it marks the status icon green and
 * asks whether to read the programming. Yes reads all programming on a thread-pool task; No reads
 * only the model name. Each continuation runs on the UI thread. The model buttons instead load a
 * default file through a BackgroundWorker. Every path shows the loading screen first and hides it
 * in its completion handler, and successful loads navigate to Home and post a notification.
 */
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using ObroTia.GrowlNotifications;
using ObroTia.Resources;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using USBShared;
using System.Threading.Tasks;

namespace ObroTia.Pages
{
    public partial class Inicial : UserControl, IContent
    {
        /// <summary>
        /// Its DoWork and RunWorkerCompleted handlers are attached once in the constructor and
        /// reused by both model buttons.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();

        private StackPanel campoBusca = Utils.FindChild<StackPanel>(Application.Current.MainWindow, "AutoBoxStack");
        private ModernFrame framePrincipal = Utils.FindChild<ModernFrame>(Application.Current.MainWindow, "ContentFrame");
        private DefaultLinkNavigator navigator = new DefaultLinkNavigator();
        private DockPanel statusBar = Utils.FindChild<DockPanel>(Application.Current.MainWindow, "StatusBar");
        private TextBlock textoModeloCentral = Utils.FindChild<TextBlock>(Application.Current.MainWindow, "lblModeloCentral");
        private BBCodeBlock textoCaminhoArquivoStatusPanel = Utils.FindChild<BBCodeBlock>(Application.Current.MainWindow, "lblCaminhoArquivo");

        public Inicial()
        {
            InitializeComponent();

            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            campoBusca.Visibility = System.Windows.Visibility.Visible;
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            campoBusca.Visibility = System.Windows.Visibility.Hidden;

            // Se o dispositivo USB está conectado, faz a leitura da central
            if (ConexaoUSB.DispositivoConectado())
            {
                // Faz a troca de imagem de onlie-offline
                Rectangle iconeOnlineOffline = Utils.FindChild<Rectangle>(Application.Current.MainWindow, "iconeOnlineOffline");
                iconeOnlineOffline.Fill = Brushes.Green;
                iconeOnlineOffline.ToolTip = "Central conectada";
                ConfigurationManager.CENTRAL_CONECTADA = true;

                MessageBoxButton botoes = MessageBoxButton.YesNo;
                if (ModernDialog.ShowMessage(
                    "Central conectada. Deseja ler a programação?",
                    "Alerta",
                    botoes) == MessageBoxResult.Yes)
                {
                    ConfigurationManager.telaLoading(true);

                    // A faulted task becomes ResultadoReq.Error instead of throwing.
                    // FromCurrentSynchronizationContext runs the callback on the UI thread, so it
                    // can update controls directly.
                    Task.Run(() => ConfigurationManager.programacaoLerProgramacoes()).ContinueWith(antecedent => callback_LerProgramacao(antecedent.IsFaulted ? ResultadoReq.Error : antecedent.Result), TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                { 
                    ConfigurationManager.telaLoading(true);
                    // If reading the model fails, the callback receives an empty string as the
                    // model name.
                    Task.Run(() => ConfigurationManager.programacaoGetModelo()).ContinueWith(antecedent => callback_getModeloCentral(antecedent.IsFaulted ? "" : antecedent.Result), TaskScheduler.FromCurrentSynchronizationContext());
                } 
            }
        }

        private void callback_getModeloCentral(string modelo)
        {
            ConfigurationManager.telaLoading(false);
            ConfigurationManager.central_conectada = modelo;
        }

        private void callback_LerProgramacao(ResultadoReq resultado)
        {
            ConfigurationManager.telaLoading(false);

            // On failure the loading screen is already hidden; the frame is sent to this page's
            // own URI and the status texts stay untouched.
            if (resultado == ResultadoReq.Error)
            {
                navigator.Navigate(new System.Uri("/Pages/Inicial.xaml", System.UriKind.Relative), framePrincipal);
                return;
            }

            var informacoes = ConfigurationManager.informacoes;

            ConfigurationManager.central_conectada = informacoes.firmware.modelo;
            string modelo = informacoes != null ? informacoes.firmware.modelo : "";
            // The firmware model is shown uppercased with a plus sign, for example "conecta"
            // becomes "CONECTA+", matching the labels the manual model buttons set.
            textoModeloCentral.Text = modelo.ToUpper() + "+";

            textoCaminhoArquivoStatusPanel.Text = "|    Conectado com o PABX - Versão " + ConfigurationManager.informacoes.firmware.versao;

            navigator.Navigate(new System.Uri("/Pages/Home.xaml", System.UriKind.Relative), framePrincipal);
            framePrincipal.Focus();

            Utils.growlNotifications.AddNotification(new Notification
            {
                Title = "Sucesso",
                ImageUrl = null,
                Message = "Programações lidas da central."
            });
        }

        public void OnNavigatingFrom(FirstFloor.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }

        private void btnModulare_Click(object sender, RoutedEventArgs e)
        {
            ConfigurationManager.telaLoading(true);
            ConfigurationManager.modelo_central = ConfigurationManager.MODULARE;
            textoModeloCentral.Text = "MODULARE+";
            // Both buttons are disabled before starting the worker. Calling RunWorkerAsync while
            // it is still busy would throw InvalidOperationException.
            btnModulare.IsEnabled = false;
            btnConecta.IsEnabled = false;
            // The resource name travels to worker_DoWork through e.Argument.
            worker.RunWorkerAsync("ObroTia.Resources.programacao_padrao_modulare.json");
        }

        private void btnConecta_Click(object sender, RoutedEventArgs e)
        {
            ConfigurationManager.telaLoading(true);
            ConfigurationManager.modelo_central = ConfigurationManager.CONECTA;
            textoModeloCentral.Text = "CONECTA+";
            btnModulare.IsEnabled = false;
            btnConecta.IsEnabled = false;
            worker.RunWorkerAsync("ObroTia.Resources.programacao_padrao_conecta.json");
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a background thread, so it only loads the file and touches no controls;
            // UI updates wait for worker_RunWorkerCompleted.
            ObroTia.Resources.ConfigurationManager.LeArquivoPadrao((string)e.Argument);
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted is raised on the thread that started the worker, here the UI
            // thread, so the loading screen and labels can be updated directly.
            ObroTia.Resources.ConfigurationManager.telaLoading(false);

            navigator.Navigate(new System.Uri("/Pages/Home.xaml", System.UriKind.Relative), framePrincipal);
            framePrincipal.Focus();

            textoCaminhoArquivoStatusPanel.Text =
                  "|    Carregado de arquivo padrão";

            // The message wraps the label set by the clicked button, such as "MODULARE+", in
            // underline and bold markup.
            Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Arquivo de configuração [u][b]" + textoModeloCentral.Text + "[/b][/u] padrão carregado."
                });
        }
    }
}

/*
 * The main shell window redirects console output and errors into a log file, prepares the SQLite
 * database through USQLite, and starts the calendar timer in ConfigurationManager. When the window
 * is activated or deactivated, it turns a modal overlay on or off according to whether any window
 * is showing as a dialog. Its buttons either change the displayed page or run commands from the
 * locator's view model. Resizing switches the menu layout at a width of 950.
 */
using FeserWard.Controls;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using ObroTia.Resources;
using System.Windows.Controls;

namespace ObroTia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ModernWindow
    {
        public IIntelliboxResultsProvider LinqToEntitiesProvider { get; private set; }

        public static FirstFloor.ModernUI.Windows.Controls.BBCodeBlock textoCaminhoArquivoStatusPanel;

        public MainWindow()
        {
            InitializeComponent();
            this.LinqToEntitiesProvider = new SearchProvider();            

            // Reading the property makes sure the shared appearance view model exists before any
            // page uses it.
            var appearanceViewModel = App.CurrentAppearanceViewModel;

            try
            {
                // if directory does not exist, create it
                if (!Directory.Exists(ConfigurationManager.path_arquivo_log))
                {
                    Directory.CreateDirectory(ConfigurationManager.path_arquivo_log);
                }

                // Emptying the file first gives each launch a fresh log, because OpenOrCreate
                // alone would keep the tail of a longer old log.
                File.WriteAllText(ConfigurationManager.path_arquivo_log + "log_programador.txt", string.Empty);
                ostrm = new FileStream(ConfigurationManager.path_arquivo_log + "log_programador.txt", FileMode.OpenOrCreate, FileAccess.Write);
                writer = new StreamWriter(ostrm);
                // From here on, every Console write in the process, including error output, goes
                // to the log file.
                Console.SetOut(writer);
                Console.SetError(writer);
            }
            catch (Exception err)
            {
                Console.WriteLine("Cannot open log_programador.txt for writing");
                Console.WriteLine(err.Message);
            }

            USQLite.createNewDatabase();
            USQLite.connectToDatabase();

            // A failed update only sets should_close; the window is not closed here.
            if (!USQLite.updateDatabase())
            {
                should_close = true;
            }

            ObroTia.Resources.ConfigurationManager.inicializaTimerCalendario();
        }

        private void ModernWindow_Activated(object sender, EventArgs e)
        {
            // While the loading panel is visible, activation leaves the overlay as it is.
            if (ObroTia.Resources.Utils.FindChild<StackPanel>(Application.Current.MainWindow, "LoadingPanel").Visibility == Visibility.Visible)
            {
                return;
            }

            ObroTia.Resources.ConfigurationManager.telaModal(false);
        }

        private void ModernWindow_Deactivated(object sender, EventArgs e)
        {
            // Switching to another application does not show the overlay; only an open dialog
            // does.
            if ( IsAnyModalOpened() )
            {
                ObroTia.Resources.ConfigurationManager.telaModal(true);
            }
        }

        public bool IsAnyModalOpened()
        {
            return Application.Current.Windows.OfType<Window>().Any(IsModal);
        }
        public bool IsModal(Window window)
        {
            // Window has no public flag for ShowDialog, so the private field is read by
            // reflection; if the field is missing, no window counts as modal.
            FieldInfo fieldInfo = typeof(Window).GetField("_showingAsDialog", BindingFlags.NonPublic | BindingFlags.Instance);
            return fieldInfo != null && (bool)fieldInfo.GetValue(window);
        }

        private void BotaoHome_Click(object sender, RoutedEventArgs e)
        {
            ContentSource = new Uri("/Pages/Home.xaml", UriKind.Relative);
        }

        private void BotaoMenuBotoes_Click(object sender, RoutedEventArgs e)
        {
            ContentSource = new Uri("/Pages/Arquivo/Arquivo.xaml", UriKind.Relative);
        }

        private void btnLerCentral_Click(object sender, RoutedEventArgs e)
        {
            ((ViewModel.ViewModelLocator)Application.Current.Resources["Locator"]).CArquivo.LerCentral.Execute(null);
        }

        private void btnEnviarCentral_Click(object sender, RoutedEventArgs e)
        {
            ((ViewModel.ViewModelLocator)Application.Current.Resources["Locator"]).CArquivo.EnviarProgramacoes.Execute(null);
        }

        private void ModernWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // For example, a width of 800 marks the menu as lateral and, if the menu is visible,
            // calls expandirMenu(true), while a width of 1200 calls expandirMenu(false).
            ObroTia.Resources.ConfigurationManager.menuVisivelEhLateral = (this.ActualWidth < 950);

            if (!ObroTia.Resources.ConfigurationManager.menuVisivel)
            {
                return;
            }

            if (this.ActualWidth < 950)
            {
                ObroTia.Resources.ConfigurationManager.expandirMenu(true);
            }
            else
            {
                ObroTia.Resources.ConfigurationManager.expandirMenu(false);
            }
        }
    }
}

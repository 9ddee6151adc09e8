using FirstFloor.ModernUI.Windows;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ObroTia.Pages;
using ObroTia.Resources;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using System.IO;
using FeserWard.Controls;

namespace ObroTia
{
    public partial class MainWindow : ModernWindow
    {

        public static FirstFloor.ModernUI.Windows.Controls.BBCodeBlock textoCaminhoArquivoStatusPanel;
        public IIntelliboxResultsProvider LinqToEntitiesProvider { get; private set; }

        public MainWindow()
        {
            this.InitializeComponent();

            LinqToEntitiesProvider = (IIntelliboxResultsProvider)new SearchProvider();

            var appearance = App.CurrentAppearanceViewModel;

            try
            {
                if (System.IO.Directory.Exists(ConfigurationManager.path_arquivo_log) == false)
                {
                    System.IO.Directory.CreateDirectory(ConfigurationManager.path_arquivo_log);
                }
                System.IO.File.WriteAllText(ObroTia.Resources.ConfigurationManager.path_arquivo_log + "log_bilhetador.txt", string.Empty);
                ostrm = new FileStream(ObroTia.Resources.ConfigurationManager.path_arquivo_log + "log_bilhetador.txt", System.IO.FileMode.OpenOrCreate, FileAccess.Write);
                writer = new StreamWriter(ostrm);
                Console.SetOut(writer);
                Console.SetError(writer);
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot open log_bilhetador.txt for writing");
                Console.WriteLine(e.Message);
                return;
            }

            USQLite.createNewDatabase();
            USQLite.connectToDatabase();

            if (!USQLite.updateDatabase())
            {
                should_close = true;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            Utils.growlNotifications.Close();
            Console.SetOut(oldOut);
            if (writer != null)
            {
                writer.Close();
            }
            if (ostrm != null)
            {
                ostrm.Close();
            }
            if (ConfigurationManager.conexao != null)
            {
                ConfigurationManager.conexao.ReleaseInterface();
            }
            base.OnClosed(e);
        }

        private void ModernWindow_Activated(object sender, EventArgs e)
        {
            StackPanel workingPanel = (StackPanel)Utils.FindChild<StackPanel>(Application.Current.MainWindow, "LoadingPanel");
            if (workingPanel.Visibility != Visibility.Visible)
            {
                ConfigurationManager.telaModal(false);
            }
        }

        private void ModernWindow_Deactivated(object sender, EventArgs e)
        {
            if (this.IsAnyModalOpened())
            {
                ConfigurationManager.telaModal(true);
            }
        }

        public bool IsAnyModalOpened()
        {
            return Application.Current.Windows.OfType<Window>()
                .Any(window => this.IsModal(window));
        }
        public bool IsModal(Window window)
        {
            FieldInfo fieldInfo = typeof(Window).GetField("_showingAsDialog", BindingFlags.NonPublic | BindingFlags.Instance);

            return fieldInfo != null && (bool)fieldInfo.GetValue(window);
        }
        public bool should_close = false;
        private FileStream ostrm;
        private StreamWriter writer;
        private TextWriter oldOut = Console.Out;

    }
}

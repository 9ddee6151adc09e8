/*
 * Cleans up shared resources when the main window closes. It closes the notification host, puts
 * back the console writer captured when the window was created, closes the log writer and stream
 * if they were set, and releases the connection interface if one exists. should_close is read by
 * App after construction to decide between closing and showing.
 */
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

        protected override void OnClosed(EventArgs e)
        {
            Utils.growlNotifications.Close();
            Console.SetOut(oldOut);
            // Writer and stream are checked for null separately because either may never have been
            // opened; the writer is closed before the stream it may write to.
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

        public bool should_close = false;
        private FileStream ostrm;
        private StreamWriter writer;
        /// <summary>
        /// Captured when the window is constructed, so OnClosed can send console output back to its
        /// earlier target.
        /// </summary>
        private TextWriter oldOut = Console.Out;

    }
}

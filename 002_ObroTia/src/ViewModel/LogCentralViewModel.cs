/*
 * Captures log text that the central streams over a virtual serial port and lets the user save it
 * to a text file. The ConectaDesconecta command toggles the one static SerialPort. When the port
 * is closed, it searches the machine's COM ports for a matching description, configures and opens
 * it, and hooks serialPort1_DataReceived. When the port is open, it closes it. Each received chunk
 * is passed to the UI dispatcher and appended both to the log buffer and to the bound txtLog text.
 * SalvarArquivo writes the log buffer to a file the user chooses.
 */
using System;
using System.IO.Ports;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using ObroTia.Resources;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Text;




namespace ObroTia.ViewModel
{
    public class LogCentralViewModel : ViewModelBase
    {
        public RelayCommand SalvarArquivo { get; private set; }
        public RelayCommand ConectaDesconecta { get; private set; }

        /// <summary>
        /// A new dialog is created on each save, so no file name or folder carries over from a
        /// previous save.
        /// </summary>
        private Microsoft.Win32.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// The capture buffer used for saving. Unlike txtLog it is never trimmed or cleared, so it
        /// grows with every chunk received during the life of this view model.
        /// </summary>
        StringBuilder log = new StringBuilder();

        /// <summary>
        /// Static, so the port and its open state are shared by every instance of this view model.
        /// The toggle decides whether to open or close from IsOpen, not from any per-instance flag.
        /// </summary>
        static SerialPort serialPort1 = new SerialPort();
        /// <summary>
        /// Name of the COM port found by the last connect attempt; an empty value means no matching
        /// port was found.
        /// </summary>
        static string porta = "";

        string _tooltipBotaoStart;
        string _lblBotaoStart;
        string _txtLog;

        bool _btnIniciaCapLog;
        /// <summary>
        /// Starts true so the start button is usable before any connect attempt;
        /// conectar_desconectar sets it false while it works.
        /// </summary>
        bool _habilitaBotaoStart = true;

        public LogCentralViewModel()
        {
            // Both commands can always execute; the button's enabled state is driven by
            // habilitaBotaoStart instead.
            ConectaDesconecta = new RelayCommand(() => ConectaDesconectaExec(), () => true);
            SalvarArquivo = new RelayCommand(() => SalvarFileDialog(), () => true);
            lblBotaoStart = "Iniciar";
            tooltipBotaoStart = "Começar a capturar logs da central";
        }

        public void SalvarFileDialog()
        {
            saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog1.FileName = "log.txt";
            saveFileDialog1.Filter = "Log da central Conecta+Modulare+ (*.txt)|*.txt";
            saveFileDialog1.FilterIndex = 1;

            // ShowDialog returns a nullable bool, and only an explicit true (the user confirmed a
            // file name) leads to a write.
            if (saveFileDialog1.ShowDialog() == true)
            {
                try
                {
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(saveFileDialog1.FileName))
                    {
                        // Writes the whole accumulated buffer rather than txtLog, so text removed
                        // from the screen by the 100000-character cap is still saved. The success
                        // notification is raised only after the write has succeeded.
                        sw.Write(log);
                        Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Arquivo de log [u][b]" + saveFileDialog1.FileName + "[/b][/u] salvo com sucesso."
                        });

                    }
                }
                catch (Exception e)
                {
                    // A failure to create or write the file is both logged and shown to the user
                    // with the full exception text.
                    Logger.Log(e.ToString());
                    ModernDialog.ShowMessage(e.ToString(), "erro ", MessageBoxButton.OK);
                }
            }
        }

        public void ConectaDesconectaExec()
        {
            conectar_desconectar();
        }

        #region properties
        public string tooltipBotaoStart
        {
            get { return _tooltipBotaoStart; }
            set
            {
                _tooltipBotaoStart = value;
                RaisePropertyChanged("tooltipBotaoStart");
            }
        }

        public string lblBotaoStart
        {
            get { return _lblBotaoStart; }
            set
            {
                _lblBotaoStart = value;
                RaisePropertyChanged("lblBotaoStart");
            }
        }

        public string txtLog
        {
            get { return _txtLog; }
            set
            {
                _txtLog = value;
                RaisePropertyChanged("txtLog");
            }
        }

        public bool habilitaBotaoStart
        {
            get { return _habilitaBotaoStart; }
            set
            {
                _habilitaBotaoStart = value;
                RaisePropertyChanged("habilitaBotaoStart");
            }
        }

        public bool btnIniciaCapLog
        {
            get { return _btnIniciaCapLog; }
            set
            {
                _btnIniciaCapLog = value;
                RaisePropertyChanged("btnIniciaCapLog");
            }
        }

        #endregion

        #region metodos
        /// <summary>
        /// Toggles capture on or off. The on-screen text is cleared and the start button is
        /// disabled while this runs; it is re-enabled at the end or in the outer catch. The button
        /// label and tooltip are set to match the resulting port state on both the success and the
        /// failure paths.
        /// </summary>
        void conectar_desconectar()
        {
            try
            {
                txtLog = "";
                habilitaBotaoStart = false;
                //se a porta nao esta aberta entao temos que abrir ela
                if (!serialPort1.IsOpen)
                {
                    //tentamos encontrar a COM entre todas as portas COM da máquina
                    porta = "";
                    foreach (COMPortInfo item in COMPortInfo.GetCOMPortsInfo())
                    {
                        // The first port whose description contains both substrings is used; the
                        // break skips any later matches.
                        if (item.Description.Contains("Conecta+/Modulare+") && item.Description.Contains("Log"))
                        {
                            porta = item.Name;
                            serialPort1.PortName = porta;
                            break;
                        }
                    }

                    //se a porta ficou = "" quer dizer q nao encontramos a COM virtual do script
                    if (porta == "")
                    {
                        // No matching port leaves the port closed and the label unchanged, so the
                        // next click searches again.
                        MessageBoxButton btn = MessageBoxButton.OK;
                        ModernDialog.ShowMessage("Verifique o cabo de conexão", "Alerta", btn);
                    }
                    else
                    {
                        try
                        {
                            // Removing the handler before adding it means reconnecting from the
                            // same instance leaves one subscription, so each chunk is not
                            // delivered twice.
                            serialPort1.DataReceived -= serialPort1_DataReceived;
                            serialPort1.DataReceived += new SerialDataReceivedEventHandler(serialPort1_DataReceived);
                            // 9600 baud, no parity, 8 data bits, one stop bit and no flow control,
                            // with RTS and DTR asserted.
                            serialPort1.BaudRate = 9600;
                            serialPort1.Parity = Parity.None;
                            serialPort1.StopBits = StopBits.One;
                            serialPort1.DataBits = 8;
                            serialPort1.Handshake = Handshake.None;
                            serialPort1.RtsEnable = true;
                            serialPort1.DtrEnable = true;

                            serialPort1.Open();

                            // The label switches to "Parar" only after Open has succeeded; if Open
                            // throws, the catch closes the port and restores the start label.
                            lblBotaoStart = "Parar";
                            tooltipBotaoStart = "Parar de capturar logs";

                            ModernDialog.ShowMessage("Capturando logs da central.", "Info", MessageBoxButton.OK);
                        }
                        catch (Exception ex)
                        {
                            serialPort1.Close();
                            lblBotaoStart = "Iniciar";
                            tooltipBotaoStart = "Começar a capturar logs da central";
                            MessageBoxButton btn = MessageBoxButton.OK;
                            ModernDialog.ShowMessage(ex.Message, "Erro", btn);
                        }
                    }
                }
                else //se a porta esta aberta aentao tentamos fecha-la
                {
                    try
                    {
                        // Closing stops further DataReceived events. The log buffer is left
                        // intact, so it can still be saved after capture stops.
                        serialPort1.Close();
                        serialPort1.Dispose();
                        lblBotaoStart = "Iniciar";
                        tooltipBotaoStart = "Começar a capturar logs da central";
                        Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                        {
                            Title = "Info",
                            ImageUrl = null,
                            Message = "Parou de capturar logs."
                        });
                    }
                    catch (Exception ex)
                    {
                        // Even if closing throws, the label and tooltip are reset to the start
                        // state.
                        lblBotaoStart = "Iniciar";
                        tooltipBotaoStart = "Começar a capturar logs da central";
                        ModernDialog.ShowMessage(ex.Message, "Erro", MessageBoxButton.OK);
                    }
                }
                habilitaBotaoStart = true;
            }
            catch (Exception ex)
            {
                habilitaBotaoStart = true;
                Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                {
                    Title = "Info",
                    ImageUrl = null,
                    Message = "Problemas ao capturar logs."
                });
            }
        }

        /// <summary>
        /// SerialPort raises this on a secondary thread, not on the UI thread. ReadExisting returns
        /// whatever characters are buffered at that moment, so a chunk can end partway through a
        /// line.
        /// </summary>
        void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string dados;

            try
            {
                //lendo...
                dados = serialPort1.ReadExisting();

                // Dispatcher.Invoke runs the update on the UI thread and blocks this thread until
                // it is done, so the bound txtLog is only changed on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    log.Append(dados);
                    txtLog += dados;

                    // Caps the displayed text by clearing it entirely once it passes 100000
                    // characters. For example, a 99990-character display plus a 20-character chunk
                    // becomes empty, while log still keeps both.
                    if(txtLog.Length > 100000)
                    {
                        txtLog = "";
                    }
                });


            }
            catch (Exception ex)
            {
                // Read errors are reported as a notification; the port stays open and later events
                // keep arriving.
                Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                {
                    Title = "Info",
                    ImageUrl = null,
                    Message = "Problemas ao capturar logs."
                });
            }
        }
        #endregion
    }
}

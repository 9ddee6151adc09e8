/*
 * View model for the file and central commands: it loads bundled default programming for the two
 * central models, opens and saves JSON programming files, and reads programming from or sends it
 * to the central. Each load path first calls ProgramacaoAlterouPergunta so unsaved changes are
 * discarded only after confirmation. It then updates ConfigurationManager state, writes the model
 * and source into two status-bar text elements found by name in the main window, shows a
 * notification and calls ViewModelLocator.Update so the other view models rebuild. Default loads
 * run on a BackgroundWorker, and central reads and sends run on Task.Run with callbacks sent back
 * through the dispatcher. The loading screen is switched on before the work starts and off in the
 * completion handler or callback.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Resources;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace ObroTia.ViewModel
{
    public class ArquivoViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private Microsoft.Win32.SaveFileDialog saveFileDialog1;

        /// <summary>
        /// These field initializers run when the view model is constructed, so the main window must
        /// already exist and contain elements named lblModeloCentral and lblCaminhoArquivo at that
        /// moment; the results are kept and reused by every command.
        /// </summary>
        private TextBlock textoModeloCentral = Utils.FindChild<TextBlock>(Application.Current.MainWindow, "lblModeloCentral");
        private TextBlock textoCaminhoArquivoStatusPanel = Utils.FindChild<TextBlock>(Application.Current.MainWindow, "lblCaminhoArquivo");

        /// <summary>
        /// One worker serves both default-load commands; BackgroundWorker.RunWorkerAsync throws
        /// InvalidOperationException if it is called while the worker is still busy.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();

        public ArquivoViewModel()
        {
            AbrirArquivo = new RelayCommand(() =>
            {
                AbrirFileDialog();
            }, () =>
            {
                return true;
            });

            SalvarArquivo = new RelayCommand(() =>
            {
                SalvarFileDialog();
            }, () =>
            {
                return true;
            });

            AbrirArquivoModulare = new RelayCommand(() =>
            {
                AbrirArquivoModulareExec();
            }, () =>
            {
                return true;
            });

            AbrirArquivoConecta = new RelayCommand(() =>
            {
                AbrirArquivoConectaExec();
            }, () =>
            {
                return true;
            });

            EnviarProgramacoes = new RelayCommand(() =>
            {
                EnviarProgramacoesExec();
            }, () =>
            {
                return true;
            });

            LerCentral = new RelayCommand(() =>
            {
                LerCentralExec();
            }, () =>
            {
                return true;
            });

            // The handlers are attached once, here. RunWorkerCompleted is raised on the thread
            // that started the worker when that thread has a synchronization context, which is the
            // UI thread for these commands, so the completed handler can update the text blocks
            // directly.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
        worker_RunWorkerCompleted);
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // e.Argument is the resource name string passed to RunWorkerAsync by the Modulare or
            // Conecta command.
            ConfigurationManager.LeArquivoPadrao((string) e.Argument);
        }

        private void worker_RunWorkerCompleted(
        object sender, RunWorkerCompletedEventArgs e)
        {
            // textoModeloCentral.Text was set right after RunWorkerAsync in the same UI-thread
            // method, and this handler cannot run until that method returns, so the notification
            // already shows the new model name.
            ConfigurationManager.telaLoading(false);
            ViewModelLocator.Update();
            Utils.growlNotifications.AddNotification(new Notification
            {
                Title = "Sucesso",
                ImageUrl = null,
                Message = "Arquivo de configuração [u][b]"+ textoModeloCentral.Text + "[/b][/u] padrão carregado."
            });
            textoCaminhoArquivoStatusPanel.Text = "|    Carregado de arquivo padrão";
        }

        public RelayCommand AbrirArquivoModulare { get; private set; }
        public void AbrirArquivoModulareExec()
        {
            if (!ProgramacaoAlterouPergunta())
                return;

            ConfigurationManager.telaLoading(true);

            // Clearing the name makes the next save dialog start with an empty file name, because
            // SalvarFileDialog seeds its dialog from nomeArquivoAberto.
            ConfigurationManager.nomeArquivoAberto = "";

            // The model is set before the worker starts, so it is already in place while the
            // default file is read.
            ConfigurationManager.modelo_central = ConfigurationManager.MODULARE;
            worker.RunWorkerAsync("ObroTia.Resources.programacao_padrao_modulare.json");

            textoModeloCentral.Text = "MODULARE+";
        }

        public RelayCommand AbrirArquivoConecta { get; private set; }
        public void AbrirArquivoConectaExec()
        {
            if (!ProgramacaoAlterouPergunta())
                return;

            ConfigurationManager.telaLoading(true);

            ConfigurationManager.nomeArquivoAberto = "";

            ConfigurationManager.modelo_central = ConfigurationManager.CONECTA;
            // The worker receives the embedded resource name of the Conecta default programming,
            // matching the CONECTA model set just above.
            worker.RunWorkerAsync("ObroTia.Resources.programacao_padrao_conecta.json");

            textoModeloCentral.Text = "CONECTA+";
        }

        public RelayCommand EnviarProgramacoes { get; private set; }
        public void EnviarProgramacoesExec()
        {
            // If validation fails, the method returns before the loading screen is shown, so
            // nothing needs to be undone.
            if (!ConfigurationManager.validaProgramacoesModulos())
                return;

            ConfigurationManager.telaLoading(true);

            // The continuation reads antecedent.Result directly, so the result of
            // programacaoEnviaProgramacoes is passed straight to the callback.
            Task.Run(() =>
            {
                return ConfigurationManager.programacaoEnviaProgramacoes();
            }).ContinueWith((antecedent) => callback_EnviaProgramacoes(antecedent.Result));
        }

        private void callback_EnviaProgramacoes(ResultadoReq resultado)
        {
            App.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                ConfigurationManager.telaLoading(false);

                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programações enviadas para a central."
                        });
                        // After a successful send, all view models are rebuilt so they reflect the
                        // state after sending.
                        ViewModelLocator.Update();
                        break;

                    case ResultadoReq.Error:
                        FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }
            }));
        }

        public RelayCommand LerCentral { get; private set; }
        public void LerCentralExec()
        {
            if (!ProgramacaoAlterouPergunta())
                return;

            ConfigurationManager.telaLoading(true);

            // IsFaulted maps an exception in programacaoLerProgramacoes to Error; reading Result
            // on a faulted task would throw inside the continuation, and the callback that hides
            // the loading screen would never run.
            Task.Run<ResultadoReq>(() =>
            {
                return ConfigurationManager.programacaoLerProgramacoes();
            }).ContinueWith((antecedent) => callback_LerProgramacao(antecedent.IsFaulted ? ResultadoReq.Error : antecedent.Result));
        }
        private void callback_LerProgramacao(ResultadoReq resultado)
        {
            App.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                if (resultado == ResultadoReq.Error)
                {
                    // Any failure gets a fixed communication-error text rather than
                    // ConfigurationManager.mensagemErro, and the loading screen is hidden before
                    // returning.
                    FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Erro de comunicação!", "ERRO", MessageBoxButton.OK);
                    ConfigurationManager.telaLoading(false);
                    return;
                }

                // The same element is looked up again as a BBCodeBlock, and this local hides the
                // TextBlock field of the same name inside this callback.
                BBCodeBlock textoCaminhoArquivoStatusPanel = Utils.FindChild<BBCodeBlock>(App.Current.MainWindow, "lblCaminhoArquivo");
                // The firmware model is uppercased and suffixed, so a model of "conecta" is shown
                // as "CONECTA+".
                textoModeloCentral.Text = ConfigurationManager.informacoes?.firmware.modelo.ToUpper() + "+";
                textoCaminhoArquivoStatusPanel.Text = "|    Conectado com o PABX - Versão " + ConfigurationManager.informacoes.firmware.versao;

                ConfigurationManager.telaLoading(false);

                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programações lidas da central."
                });

                ViewModelLocator.Update();
            }));
        }

        public RelayCommand AbrirArquivo { get; private set; }

        public void AbrirFileDialog()
        {
            if (!ProgramacaoAlterouPergunta())
                return;

            OpenFileDialog dialogo = new OpenFileDialog();
            dialogo.Title = "Carregar programação de arquivo";
            dialogo.Filter = "Arquivo de Programação Conecta+Modulare+ (*.json)|*.json";
            dialogo.FilterIndex = 1;
            dialogo.Multiselect = false;

            // ShowDialog returns bool?, so comparing with true treats both Cancel and null as no
            // choice.
            if (dialogo.ShowDialog() == true)
            {
                System.IO.Stream stream = dialogo.OpenFile();
                using (StreamReader leitor = new StreamReader(stream))
                {
                    string data = leitor.ReadToEnd();
                    
                    // ValidateJSON returns an empty string for valid content; any other text is
                    // the error detail, and the method returns before any programming state
                    // changes.
                    string erro = ConfigurationManager.ValidateJSON(data);
                    if (erro != "")
                    {
                        ConfigurationManager.mostraMensagemErro("Arquivo de programação inválido ou corrompido.", erro);
                        return;
                    }

                    // If LeArquivoJSON does not return OK, this method returns without a message
                    // of its own and the status bar keeps its old text.
                    if (ConfigurationManager.LeArquivoJSON(data) != ResultadoReq.OK)
                        return;

                    textoModeloCentral.Text = "Arquivo JSON";
                    textoCaminhoArquivoStatusPanel.Text = "|    " + dialogo.FileName;

                    // SafeFileName holds only the name, which later seeds the save dialog;
                    // FileName holds the full path.
                    ConfigurationManager.nomeArquivoAberto = dialogo.SafeFileName;
                    ConfigurationManager.nomeArquivoAbertoCompleto = dialogo.FileName;

                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Arquivo de configuração [u][b]" + textoModeloCentral.Text + "[/b][/u] carregado."
                    });
                }

                // The refresh happens only after a successful load, because each failure path
                // above returns first.
                ViewModelLocator.Update();

                stream.Close();
            }
        }

        public RelayCommand SalvarArquivo { get; private set; }

        public void SalvarFileDialog()
        {
            // Saving requires the same module validation as sending to the central.
            if (!ConfigurationManager.validaProgramacoesModulos())
                return;

            
            saveFileDialog1 = new SaveFileDialog();

            // The dialog starts with the last opened or saved file name, or empty after a
            // default-programming load.
            saveFileDialog1.FileName = ConfigurationManager.nomeArquivoAberto;
            saveFileDialog1.Filter = "Arquivo de Programação Conecta+Modulare+ (*.json)|*.json";
            saveFileDialog1.FilterIndex = 1;

            if (saveFileDialog1.ShowDialog() == true)
            {
                try
                {
                    // StreamWriter creates the chosen file or overwrites it if it exists.
                    using (StreamWriter writer = new StreamWriter(saveFileDialog1.FileName))
                    {
                        textoCaminhoArquivoStatusPanel.Text = "|    Salvando...";

                        string json = ConfigurationManager.getJSONSerializedOriginal(true);
                        writer.Write(json);

                        ViewModelLocator.Update();

                        textoModeloCentral.Text = "Arquivo JSON";
                        textoCaminhoArquivoStatusPanel.Text = "|    " + saveFileDialog1.FileName;

                        ConfigurationManager.nomeArquivoAberto = saveFileDialog1.SafeFileName;
                        ConfigurationManager.nomeArquivoAbertoCompleto = saveFileDialog1.FileName;

                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Arquivo de configuração [u][b]" + saveFileDialog1.FileName + "[/b][/u] salvo com sucesso."
                        });                        
                    }
                }
                catch (Exception erro)
                {
                    // On any exception, including one from creating the file or serializing, the
                    // error is logged, copiaObjetosParaOriginal(true) is called, and the full
                    // exception text is shown.
                    Logger.Log(erro.ToString());
                    ConfigurationManager.copiaObjetosParaOriginal(true);
                    FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(erro.ToString(), "erro ", MessageBoxButton.OK);
                    return;
                }
            }
        }

        /// <summary>
        /// Static, so it can be called without an instance. It returns true when nothing has
        /// changed or when the user presses OK, and false when the user cancels; callers stop when
        /// it returns false.
        /// </summary>
        public static bool ProgramacaoAlterouPergunta()
        {
            if(ConfigurationManager.programacaoAlterou())
            {
                var result = FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Existem Programações que foram alteradas, deseja continuar?", "Alerta", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                    return true;
                else
                    return false;
            }

            return true;
        }
    }
}

/*
 * Shows ConfigurationManager.sistema through the Sistema property and offers four commands for it.
 * Apply-defaults and undo ask for confirmation, then call BilhetagemCarregaPadrao with true or
 * false. Save runs synchronously. Send runs on a thread-pool task and reports back on the UI
 * thread. After a change, Update reloads Sistema and raises a change for every property.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System.Threading.Tasks;
using System.Windows;

namespace ObroTia.ViewModel
{
    public class BilhetagemViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Holds the same object as ConfigurationManager.sistema, assigned by reference in
        /// Construtor.
        /// </summary>
        private SistemaModel _Sistema;

        /// <summary>
        /// Every command can always execute. Sistema is loaded at construction.
        /// </summary>
        public BilhetagemViewModel()
        {
            AbrirProgPadraoModal = new RelayCommand(() =>
            {
                AbrirProgPadraoModalExec();
            }, () =>
            {
                return true;
            });

            AbreCancelaProgramacaoModal = new RelayCommand(() =>
            {
                AbreCancelaProgramacaoModalExec();
            }, () =>
            {
                return true;
            });

            SalvaProgramacao = new RelayCommand(() =>
            {
                SalvaProgramacaoExec();
            }, () =>
            {
                return true;
            });

            EnviaProgramacao = new RelayCommand(() =>
            {
                EnviaProgramacaoExec();
            }, () =>
            {
                return true;
            });
            Construtor();
        }

        #region comandos

        //comando abre modal
        public RelayCommand AbrirProgPadraoModal
        {
            get;
            private set;
        }

        /// <summary>
        /// Does nothing unless the user presses OK. After OK, the defaults are loaded with true
        /// before Update re-reads Sistema, so the view shows the new values.
        /// </summary>
        public void AbrirProgPadraoModalExec()
        {
            MessageBoxButton botoes = MessageBoxButton.OKCancel;
            MessageBoxResult resultado = ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", botoes);
            if (resultado == MessageBoxResult.OK)
            {
                ConfigurationManager.BilhetagemCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão de Bilhetagem aplicada.",
                });
            }
        }

        //comando abre modal cancelar programacao
        public RelayCommand AbreCancelaProgramacaoModal
        {
            get;
            private set;
        }

        /// <summary>
        /// Same flow as AbrirProgPadraoModalExec, but it passes false, which the notification
        /// reports as undoing the changes.
        /// </summary>
        public void AbreCancelaProgramacaoModalExec()
        {
            MessageBoxButton botoes = MessageBoxButton.OKCancel;
            MessageBoxResult resultado = ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", botoes);
            if (resultado == MessageBoxResult.OK)
            {
                ConfigurationManager.BilhetagemCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação de Bilhetagem desfeita.",
                });
            }
        }

        // comando envia programacao
        public RelayCommand EnviaProgramacao
        {
            get;
            private set;
        }

        /// <summary>
        /// Turns on the loading screen and returns at once. The continuation passes the task's
        /// result to callback_EnviaProgramacao on a thread-pool thread.
        /// </summary>
        public void EnviaProgramacaoExec()
        {
            ConfigurationManager.telaLoading(true);

            Task.Run(() => ConfigurationManager.BilhetagemEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
        }

        /// <summary>
        /// Marshals to the UI thread with Dispatcher.Invoke, turns off the loading screen, then
        /// reports the result. On Error it shows the shared error message and clears it; any other
        /// result gives no feedback.
        /// </summary>
        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ConfigurationManager.telaLoading(false);

                switch (resultado)
                {
                    case ResultadoReq.OK:
                        {
                            Utils.growlNotifications.AddNotification(new Notification
                            {
                                Title = "Sucesso",
                                ImageUrl = null,
                                Message = "Programação de Bilhetagem enviada para a central.",
                            });

                            break;
                        }
                    case ResultadoReq.Error:
                        {
                            ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                            ConfigurationManager.mensagemErroClear();
                            break;
                        }
                }
            });

        }

        //comando
        public RelayCommand SalvaProgramacao
        {
            get;
            private set;
        }

        /// <summary>
        /// Runs the save synchronously on the calling thread. Update runs only on OK, so after an
        /// Error the view keeps its current values.
        /// </summary>
        public void SalvaProgramacaoExec()
        {
            switch (ConfigurationManager.BilhetagemSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    {
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Bilhetagem salva.",
                        });
                        Update();
                        break;
                    }
                case ResultadoReq.Error:
                    {
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                    }
            }
        }

        #endregion comandos

        /// <summary>
        /// Re-reads Sistema, then raises a change for every property, because edits inside the same
        /// object would not be signalled by the Sistema setter alone.
        /// </summary>
        public void Update()
        {
            Construtor();
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Called by the constructor and by Update.
        /// </summary>
        private void Construtor()
        {
            Logger.Log("Construindo VM");

            Sistema = ConfigurationManager.sistema;
        }

        #region get/set

        public SistemaModel Sistema
        {
            get
            {
                return _Sistema;
            }

            set
            {
                _Sistema = value;
                RaisePropertyChanged("Sistema");
            }
        }


        #endregion get/set
    }
}

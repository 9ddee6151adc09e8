/*
 * Edits the cycles of the shared ConfigurationManager.cadenciaPersonalizada object, which
 * CiclosCadencia exposes directly. Construtor copies sistema.cadencia_desligamento_personalizada1
 * into that object's expression and adds a cycle while there are fewer than three. Before saving
 * or sending, validation rejects any cycle in the incompleto state. The expression is then copied
 * back into sistema. Apply-defaults and undo ask for confirmation and call
 * cadenciaPersonalizadaCarregaPadrao with true or false. Sending runs on a thread-pool task and
 * reports on the UI thread.
 */
using System.Threading.Tasks;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using ObroTia.Model;
using ObroTia.Resources;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObroTia.ViewModel
{
    public class CadenciaPersonalizadaViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Static, so it is shared by all instances and static callers. Each validaCampos call
        /// replaces it with a new list.
        /// </summary>
        public static List<string> erros;

        public CadenciaPersonalizadaViewModel()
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
            { return true; });


            EnviaProgramacao = new RelayCommand(() =>
            {
                EnviaProgramacaoExec();
            }, () =>
            {
                return true;
            });

            // Runs once at construction, so a collection with fewer than three cycles gains one
            // here.
            Construtor();

        }

        #region comandos

        #region commando abrir modal

        //comando abre modal
        public RelayCommand AbrirProgPadraoModal
        {
            get;
            private set;
        }

        public void AbrirProgPadraoModalExec()
        {
            MessageBoxButton botoes = MessageBoxButton.OKCancel;
            MessageBoxResult resultado = ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", botoes);
            if (resultado == MessageBoxResult.OK)
            {
                // After OK, the defaults are loaded before Update runs Construtor, so the
                // expression is re-copied from sistema and, if needed, a cycle is added.
                ConfigurationManager.cadenciaPersonalizadaCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão de Cadência personalizada aplicada.",
                });
            }
        }

        #endregion commando abrir modal

        #region comando abre modal cancela programacao
        //comando abre modal cancelar programacao
        public RelayCommand AbreCancelaProgramacaoModal
        {
            get;
            private set;
        }

        public void AbreCancelaProgramacaoModalExec()
        {
            MessageBoxButton botoes = MessageBoxButton.OKCancel;
            MessageBoxResult resultado = ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", botoes);
            if (resultado == MessageBoxResult.OK)
            {
                ConfigurationManager.cadenciaPersonalizadaCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação de Cadência personalizada desfeita.",
                });
            }
        }

        #endregion

        #region comando envia programacao
        // comando envia programacao
        public RelayCommand EnviaProgramacao
        {
            get;
            private set;
        }

        /// <summary>
        /// The order matters: validate first, so nothing is written or sent when a cycle is
        /// incomplete. Next, copy the edited expression back into sistema. Only then turn on the
        /// loading screen and start the send.
        /// </summary>
        public void EnviaProgramacaoExec()
        {
            if (!validaCamposLocal())
            {
                return;
            }

            // This is the reverse of the copy in Construtor; it moves the edited expression into
            // the system settings before the send.
            ConfigurationManager.sistema.cadencia_desligamento_personalizada1 = ConfigurationManager.cadenciaPersonalizada.expression;

            ConfigurationManager.telaLoading(true);

            Task.Run(() => ConfigurationManager.cadenciaPersonalizadaEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
        }
        #endregion 

        #region comando salva
        public RelayCommand SalvaProgramacao
        {
            get;
            private set;
        }

        /// <summary>
        /// Same validation and copy-back as EnviaProgramacaoExec, but the save runs synchronously.
        /// Update runs only on OK.
        /// </summary>
        public void SalvaProgramacaoExec()
        {
            if (!validaCamposLocal())
            {
                return;
            }

            ConfigurationManager.sistema.cadencia_desligamento_personalizada1 = ConfigurationManager.cadenciaPersonalizada.expression;

            switch (ConfigurationManager.cadenciaPersonalizadaSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    {
                        Update();
                        Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Cadência personalizada salva.",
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
        }
        #endregion

        #endregion comandos

        /// <summary>
        /// Dispatcher.Invoke moves this work onto the UI thread. The Update call inside it
        /// dispatches again, but Invoke from the UI thread runs the work directly.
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
                            Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                            {
                                Title = "Sucesso",
                                ImageUrl = null,
                                Message = "Programação de Cadencia personalizada enviada para a central.",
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
            });

        }

        #region validação de campos

        /// <summary>
        /// Rebuilds erros on each call and adds one message for each cycle whose estado is
        /// incompleto. Returns true when there are none, including when there are no cycles. For
        /// example, incomplete cycles 1 and 3 give two messages and false.
        /// </summary>
        public static bool validaCampos()
        {
            erros = new List<string>();

            foreach (CiclosCadenciaModel cicloObj in ConfigurationManager.cadenciaPersonalizada.ciclos)
            {
                if (cicloObj.estado == CiclosCadenciaState.incompleto)
                {
                    erros.Add("O [b][u] Ciclo " + cicloObj.indice.ToString() + "[/u][/b] está incompleto. Todos os tempos devem ser preenchidos com valor de 1 a 9999.");
                }
            }

            if (erros.Count > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Joins the messages into one dialog, each line starting with "-" and ending with a new
        /// line. For example, one message E becomes "-E" followed by a new line. Returns false
        /// after showing the dialog.
        /// </summary>
        private bool validaCamposLocal()
        {
            if (!validaCampos())
            {

                string mensagem = "";

                foreach (string erro in erros)
                {
                    mensagem = mensagem + "-" + erro + System.Environment.NewLine;
                }
                ModernDialog.ShowMessage(mensagem, "erro", MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        #endregion validação de campos

        /// <summary>
        /// Adds at most one cycle per call, numbered Count + 1 with the other two arguments set to
        /// zero. A collection of one cycle gets cycle 2; reaching three takes repeated calls.
        /// </summary>
        private void Construtor()
        {

            ConfigurationManager.cadenciaPersonalizada.expression = ConfigurationManager.sistema.cadencia_desligamento_personalizada1;

            #region inserir valores padrão
            if(CiclosCadencia.Count < 3)
            { 
                CiclosCadencia.Add(new CiclosCadenciaModel(ConfigurationManager.cadenciaPersonalizada, CiclosCadencia.Count + 1, 0, 0));
            }
            #endregion
        }

        /// <summary>
        /// Runs Construtor through the dispatcher because it changes an ObservableCollection that
        /// the UI binds to.
        /// </summary>
        public void Update()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Construtor();
            });
        }

        #region get/set

        /// <summary>
        /// Has no setter and always returns the shared collection, so any edit made through the
        /// view changes ConfigurationManager state directly.
        /// </summary>
        public ObservableCollection<CiclosCadenciaModel> CiclosCadencia
        {
            get
            {                
                return ConfigurationManager.cadenciaPersonalizada.ciclos;
            }
        }
        #endregion get/set
    }
}

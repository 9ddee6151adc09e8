/*
 * Edits password settings on ConfigurationManager.sistema, exposed as Sistema, plus a fixed list
 * of digit-count options 2, 3 and 4. Saving first asks for confirmation when tamanho_senha_ramais
 * differs from sistemaOriginal, then validates the senhaGeral pair. Sending only validates, then
 * runs on a thread-pool task and reports back through the dispatcher. Validation fills the static
 * erros list and, when it passes, copies senhaGeral into senha_geral, so the copy is in place
 * before SenhaSalvaProgramacao or SenhaEnviaProgramacao is called. Loading defaults and undoing
 * both clear the two password entry fields before Update.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ObroTia.ViewModel
{
    public class SenhaViewModel : ViewModelBase
    {

        /// <summary>
        /// Shared by all instances and rebuilt on each validaCampos call; validaCamposLocal reads
        /// it right afterwards.
        /// </summary>
        public static List<String> erros;

        public SenhaViewModel()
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

            // A fixed list built before Construtor runs; its setter raises no notification.
            numeroDigitosOpcoes = new List<ComboDescObject>();
            numeroDigitosOpcoes.Add(new ComboDescObject(2, "2"));
            numeroDigitosOpcoes.Add(new ComboDescObject(3, "3"));
            numeroDigitosOpcoes.Add(new ComboDescObject(4, "4"));

            Construtor();
        }

        public RelayCommand AbrirProgPadraoModal { get; private set; }

        /// <summary>
        /// On OK it loads with SenhaCarregaPadrao(true); the undo command passes false. It clears
        /// senhaGeral and senhaGeralConfirma on the Sistema currently held, then Update re-reads
        /// Sistema from ConfigurationManager.sistema and refreshes all bindings.
        /// </summary>
        public void AbrirProgPadraoModalExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", button) == MessageBoxResult.OK)
            {
                ConfigurationManager.SenhaCarregaPadrao(true);
                this.Sistema.senhaGeral = "";
                this.Sistema.senhaGeralConfirma = "";
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão de Senha aplicada."
                });
            }
        }

        public RelayCommand AbreCancelaProgramacaoModal { get; private set; }

        public void AbreCancelaProgramacaoModalExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", button) == MessageBoxResult.OK)
            {
                ConfigurationManager.SenhaCarregaPadrao(false);
                this.Sistema.senhaGeral = "";
                this.Sistema.senhaGeralConfirma = "";
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação de Senha desfeita."
                });
            }
        }

        /// <summary>
        /// Static, and reads ConfigurationManager.sistema directly. A null or empty senhaGeral
        /// skips all checks and returns true without touching senha_geral. Otherwise it collects
        /// errors for a length of 1 or 2, an empty confirmation, and a mismatch. Example: "12"
        /// confirmed with "12" gives one error and returns false. "1234" confirmed with "1234"
        /// gives none, so senha_geral becomes "1234" and the result is true.
        /// </summary>
        public static Boolean validaCampos()
        {
            erros = new List<string>();

            if (!String.IsNullOrEmpty(ConfigurationManager.sistema.senhaGeral))
            {
                if (ConfigurationManager.sistema.senhaGeral.Length != 0 && ConfigurationManager.sistema.senhaGeral.Length < 3)
                {
                    erros.Add("Tamanho da Senha Geral deve ser 3!");
                }

                if (String.IsNullOrEmpty(ConfigurationManager.sistema.senhaGeralConfirma))
                {
                    erros.Add("Favor confirmar a senha.");
                }

                if (!(ConfigurationManager.sistema.senhaGeral == ConfigurationManager.sistema.senhaGeralConfirma))
                    erros.Add("Senhas não conferem.");

                if (erros.Count == 0) ConfigurationManager.sistema.senha_geral = ConfigurationManager.sistema.senhaGeral;
            }


            if (erros.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Joins the errors into one dialog, each prefixed with "-" and ending in a new line; two
        /// errors give "-A", newline, "-B", newline. Returns false after showing it.
        /// </summary>
        private Boolean validaCamposLocal()
        {
            if (!validaCampos())
            {
                String mensagem_erro = "";
                foreach(String erro in erros)
                {
                    mensagem_erro += "-"+erro + Environment.NewLine;
                }
                ModernDialog.ShowMessage(mensagem_erro, "erro", MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prompts only when tamanho_senha_ramais differs between ConfigurationManager.sistema and
        /// sistemaOriginal. Any answer other than OK returns false and stops the save, and equal
        /// sizes return true silently.
        /// </summary>
        private Boolean avisoAlteraSenha()
        {
            if(ConfigurationManager.sistema.tamanho_senha_ramais != ConfigurationManager.sistemaOriginal.tamanho_senha_ramais)
            {
                MessageBoxButton button = MessageBoxButton.OKCancel;
                if (ModernDialog.ShowMessage("Alterando o tamanho da senha dos ramais irá causar a reinicialização destes, deseja continuar?", "Alerta", button) != MessageBoxResult.OK)
                    return false;
            }

            return true;
        }

        public RelayCommand EnviaProgramacao { get; private set; }

        /// <summary>
        /// Validation runs on the UI thread before the loading screen appears, so a failed check
        /// shows its dialog and nothing is sent. Unlike saving, there is no size-change prompt
        /// here.
        /// </summary>
        public void EnviaProgramacaoExec()
        {
            if (!validaCamposLocal())
                return;

            ConfigurationManager.telaLoading(true);
            System.Threading.Tasks.Task.Run(() => ConfigurationManager.SenhaEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));

        }

        /// <summary>
        /// Runs on the continuation's thread, so everything is marshalled with Dispatcher.Invoke.
        /// The loading screen is hidden whatever the result, and the error text is shown before
        /// mensagemErroClear runs.
        /// </summary>
        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            Application.Current.Dispatcher.Invoke(() => {
                ConfigurationManager.telaLoading(false);
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Senha enviada para a central."
                        });
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                    default:
                        break;
                }
            });

        }

        public RelayCommand SalvaProgramacao { get; private set; }

        /// <summary>
        /// Order matters. The size prompt comes first, so a cancel skips validation and its
        /// dialogs. Validation must come before SenhaSalvaProgramacao because it copies senhaGeral
        /// into senha_geral. On OK the entry fields are cleared before Update.
        /// </summary>
        public void SalvaProgramacaoExec()
        {
            if (!avisoAlteraSenha())
                return;

            if(!validaCamposLocal())
                return;

            switch (ConfigurationManager.SenhaSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    this.Sistema.senhaGeral = "";
                    this.Sistema.senhaGeralConfirma = "";
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação do Senha salva."
                    });
                    Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
                default:
                    break;
            }
        }

        private void Construtor()
        {
            Logger.Log("Construindo VM");
            Sistema = ConfigurationManager.sistema;
        }
        public void Update()
        {
            Construtor();
            RaisePropertyChanged(string.Empty);
        }



        /// <summary>
        /// Objeto Sistema
        /// </summary>
        private SistemaModel _Sistema;
        public SistemaModel Sistema
        {
            get { return _Sistema; }
            set
            {
                _Sistema = value;
                RaisePropertyChanged("Sistema");
            }
        }


        /// <summary>
        /// Lista de opções do número de dígitos da senha
        /// </summary>
        private List<ComboDescObject> _numeroDigitosOpcoes;
        public List<ComboDescObject> numeroDigitosOpcoes
        {
            get { return _numeroDigitosOpcoes; }
            set
            {
                _numeroDigitosOpcoes = value;
            }
        }

    }
}

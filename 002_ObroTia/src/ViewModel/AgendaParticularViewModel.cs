/*
 * Backs a screen that edits each extension's agendaParticular list held in
 * ConfigurationManager.ramais. Selecting RamalEscolhido loads that extension's list and renumbers
 * its entries. The Abre/Abrir commands first set the flags opcaoProgPadraoRamal and
 * programacaoPadrao and the two dialog texts, then open one shared modal window, dlgProgPadrao.
 * ProgramacaoPadrao, EnviaProgramacao and FecharModal read those flags and close that window, so
 * they depend on one of the Abre/Abrir commands having run first. Saving runs synchronously;
 * sending runs on a thread-pool task and reports its result on the UI thread through the
 * dispatcher.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Pages.Ramal;
using ObroTia.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace ObroTia.ViewModel
{
    public class AgendaParticularViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        // window progpadrao
        private ModernWindow dlgProgPadrao;
        /// <summary>
        /// Returned by the dummy getter; the dummy setter ignores its value and never writes this
        /// field.
        /// </summary>
        private string _dummy;
        /// <summary>
        /// Holds the same list object found in ConfigurationManager.ramais for the selected
        /// extension, not a copy.
        /// </summary>
        private List<AgendaParticularModel> _Agenda;
        /// <summary>
        /// When true, ProgramacaoPadraoExec and EnviaProgramacaoExec act on RamalEscolhido; when
        /// false, they pass -1 instead. Setting it raises no change notification.
        /// </summary>
        private bool _opcaoProgPadraoRamal;
        private bool _programacaoPadrao;
        private List<RamalModel> _ramal;
        /// <summary>
        /// Used as an index into ConfigurationManager.ramais by the RamalEscolhido setter and the
        /// dialog texts, and compared with RamalModel.indice in Update.
        /// </summary>
        private int _ramalEscolhido;

        private List<RotaModel> _rotas;

        // texto para modal de confirmacao
        private string _textoRamalSelecionado;
        private string _textoConfirmaModal;

        /// <summary>
        /// Every command's can-execute delegate returns true, so the commands are never disabled.
        /// The lists are built before the first selection is made.
        /// </summary>
        public AgendaParticularViewModel()
        {
            // modal

            FecharModal = new RelayCommand(() =>
            {
                FecharModalExec();
            }, () =>
            {
                return true;
            });

            AbrirModal = new RelayCommand(() =>
            {
                AbrirModalExec();
            }, () =>
            {
                return true;
            });

            ProgramacaoPadrao = new RelayCommand(() =>
            {
                ProgramacaoPadraoExec();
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

            AbreEnviaProgramacao = new RelayCommand(() =>
            {
                AbreEnviaProgramacaoExec();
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
            // Goes through the property rather than the field so the setter loads and numbers the
            // agenda of entry 0 in ConfigurationManager.ramais.
            RamalEscolhido = 0;
        }

        public RelayCommand FecharModal { get; private set; }

        /// <summary>
        /// dlgProgPadrao stays null until one of the Abre/Abrir commands creates a window. After
        /// that it always points to the window created most recently.
        /// </summary>
        public void FecharModalExec()
        {
            dlgProgPadrao.Close();
        }

        public RelayCommand SalvaProgramacao { get; private set; }

        /// <summary>
        /// Runs the save on the calling thread. On OK it shows a notification and calls Update to
        /// reload the lists. On Error it shows ConfigurationManager.mensagemErro and then clears
        /// it. Any other result gives the user no feedback.
        /// </summary>
        public void SalvaProgramacaoExec()
        {
            switch (ConfigurationManager.agendaParticularSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    {
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação da Agenda Particular salva.",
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

        public RelayCommand EnviaProgramacao { get; private set; }

        /// <summary>
        /// Turns on the loading screen and starts the send on a thread-pool task. The target is
        /// RamalEscolhido when opcaoProgPadraoRamal is set, otherwise -1. The modal window closes
        /// right away, without waiting for the result; the result arrives later in
        /// callback_EnviaProgramacao.
        /// </summary>
        public void EnviaProgramacaoExec()
        {
            if (opcaoProgPadraoRamal)
            {
                ConfigurationManager.telaLoading(true);

                Task.Run(() => ConfigurationManager.agendaParticularEnviaProgramacao(RamalEscolhido)).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
            }
            else
            {
                ConfigurationManager.telaLoading(true);

                Task.Run(() => ConfigurationManager.agendaParticularEnviaProgramacao(- 1)).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
            }
            dlgProgPadrao.Close();
        }

        /// <summary>
        /// The continuation runs on a thread-pool thread, so this method uses Dispatcher.Invoke to
        /// do all its UI work on the UI thread: turning off the loading screen, showing
        /// notifications and showing dialogs.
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
                            if (opcaoProgPadraoRamal)
                            {
                                // The extension name is read from RamalEscolhido as it stands when
                                // the callback runs, not when the send started.
                                Utils.growlNotifications.AddNotification(new Notification
                                {
                                    Title = "Sucesso",
                                    ImageUrl = null,
                                    Message = "Programação da Agenda Particular do ramal [u][b]" + ConfigurationManager.ramais[RamalEscolhido].nome + "[/b][/u] enviada para a central.",
                                });
                            }
                            else
                            {
                                Utils.growlNotifications.AddNotification(new Notification
                                {
                                    Title = "Sucesso",
                                    ImageUrl = null,
                                    Message = "Programação da Agenda Particular de [u][b]todos[/b][/u] os ramais enviada para a central.",
                                });
                            }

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

        /// <summary>
        /// Reloads Rotas and rebuilds Ramal as a new list each time it is called: analog extensions
        /// first, then DECT extensions. The empty list assigned to Rotas is replaced by the next
        /// assignment.
        /// </summary>
        public void Construtor()
        {
            Logger.Log("Construindo VM");

            Rotas = new List<RotaModel>();

                Rotas = ConfigurationManager.getAllRotas();

            Ramal = new List<RamalModel>();

                Ramal.AddRange(ConfigurationManager.ramaisAnalogicos);
                Ramal.AddRange(ConfigurationManager.ramaisDect);
        }

        /// <summary>
        /// Rebuilds the lists and then assigns RamalEscolhido again. Even assigning the same value
        /// re-runs the setter, which reloads and renumbers the agenda. If no RamalModel has an
        /// indice equal to the current selection, the selection falls back to 0. For example,
        /// selection 5 with indices {0,1,2} becomes 0.
        /// </summary>
        public void Update()
        {
            Construtor();

            if (Ramal.Where(x => x.indice == RamalEscolhido).Count() == 0)
            {
                RamalEscolhido = 0;
            }
            else
            {
                RamalEscolhido = RamalEscolhido;
            }
            // An empty property name tells WPF bindings that every property of this view model has
            // changed.
            RaisePropertyChanged(string.Empty);
        }

        #region get/set

        //atualiza combo box dos ramais
        public string dummy
        {
            get
            {
                return _dummy;
            }

            set
            {
                Update();
            }
        }

        /// <summary>
        /// Assigning a list raises a change notification so bound views pick it up; changes made
        /// inside the list are not signalled.
        /// </summary>
        public List<AgendaParticularModel> Agenda
        {
            get
            {
                return _Agenda;
            }

            set
            {
                _Agenda = value;
                RaisePropertyChanged("Agenda");
            }
        }

        #endregion get/set

        #region comandos

        #region Comando Enviar
        public RelayCommand AbreEnviaProgramacao { get; private set; }

        /// <summary>
        /// Sets the flags and texts before the window is created. programacaoPadrao is set to true
        /// here, but the send path never reads it.
        /// </summary>
        public void AbreEnviaProgramacaoExec()
        {
            opcaoProgPadraoRamal = true;
            textoRamalSelecionado = "Do ramal " + ConfigurationManager.ramais[RamalEscolhido].nome;
            textoConfirmaModal = "Escolha o modo de envio";
            programacaoPadrao = true;
            // Each open creates a new window and overwrites dlgProgPadrao, so FecharModal and the
            // other closing commands act on the most recent window.
            dlgProgPadrao = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Envio da Programação de Agenda Particular",
                Content = new PEnvioProgAgendaParticular(),
                Height = 300,
                Width = 420,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };

            // ShowDialog blocks this handler until the window closes. The closing commands run
            // while the window is still modal.
            dlgProgPadrao.ShowDialog();
        }


        #endregion

        #region comando Abrir modal

        public RelayCommand AbrirModal
        {
            get;
            private set;
        }

        /// <summary>
        /// programacaoPadrao = true makes ProgramacaoPadraoExec apply the default programming
        /// (agendaParticularCarregaPadrao with true).
        /// </summary>
        public void AbrirModalExec()
        {
            opcaoProgPadraoRamal = true;
            textoRamalSelecionado = "Para o ramal " + ConfigurationManager.ramais[RamalEscolhido].nome;
            textoConfirmaModal = "Confirma aplicar programação padrão?";
            programacaoPadrao = true;
            dlgProgPadrao = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Aplicar Programação padrão Agenda Particular",
                Content = new PProgPadraoAgendaParticular(),
                Height = 300,
                Width = 420,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };

            dlgProgPadrao.ShowDialog();
        }

        #endregion comando Abrir modal

        #region comando Abre modal cancela programacao

        //comando abre modal cancelar programacao
        public RelayCommand AbreCancelaProgramacaoModal
        {
            get;
            private set;
        }

        /// <summary>
        /// Uses the same page as AbrirModalExec, but programacaoPadrao = false makes
        /// ProgramacaoPadraoExec call agendaParticularCarregaPadrao with false. The notification
        /// then reports the change as undone.
        /// </summary>
        public void AbreCancelaProgramacaoModalExec()
        {
            opcaoProgPadraoRamal = true;
            textoRamalSelecionado = "Para o ramal " + ConfigurationManager.ramais[RamalEscolhido].nome;
            textoConfirmaModal = "Confirma desfazer alterações?";
            programacaoPadrao = false;

            dlgProgPadrao = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Desfazer Programação Agenda Particular",
                Content = new PProgPadraoAgendaParticular(),
                Height = 300,
                Width = 420,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };

            dlgProgPadrao.ShowDialog();
        }

        #endregion

        public RelayCommand ProgramacaoPadrao
        {
            get;
            private set;
        }

        /// <summary>
        /// Calls agendaParticularCarregaPadrao with programacaoPadrao and either RamalEscolhido or
        /// -1. It then raises an all-properties change so bindings re-read their values, and closes
        /// the window. The notification text depends on both flags.
        /// </summary>
        public void ProgramacaoPadraoExec()
        {
            if (opcaoProgPadraoRamal)
            {
                ConfigurationManager.agendaParticularCarregaPadrao(programacaoPadrao, RamalEscolhido);
            }
            else
            {
                ConfigurationManager.agendaParticularCarregaPadrao(programacaoPadrao, -1);
            }

            RaisePropertyChanged(string.Empty);

            dlgProgPadrao.Close();

            if (programacaoPadrao)
            {
                // For example, with both flags true and extension name X, the message reads
                // "Programações de agenda particular do ramal [u][b]X[/b][/u] alteradas para
                // padrão.".
                string texto_growlNotification = opcaoProgPadraoRamal ? "Programações de agenda particular do ramal " + "[u][b]" + ConfigurationManager.ramais[RamalEscolhido].nome + "[/b][/u]" + " alteradas para padrão." : "Programação de agenda particular de [u][b]todos[/b][/u] os ramais alterados para o valor padrão";

                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = texto_growlNotification
                });
            }
            else
            {
                string texto_growlNotification = opcaoProgPadraoRamal ? "Programações de agenda particular do ramal " + " [u][b]" + ConfigurationManager.ramais[RamalEscolhido].nome + "[/b][/u]" + " desfeitas." : "Programação de agenda particular de [u][b]todos[/b][/u] os ramais desfeitas";

                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = texto_growlNotification
                });
            }
        }

        #endregion comandos

        #region get/set

        public bool opcaoProgPadraoRamal
        {
            get
            {
                return _opcaoProgPadraoRamal;
            }

            set
            {
                _opcaoProgPadraoRamal = value;
            }
        }

        public bool programacaoPadrao
        {
            get
            {
                return _programacaoPadrao;
            }

            set
            {
                _programacaoPadrao = value;
            }
        }

        public List<RamalModel> Ramal
        {
            get
            {
                return _ramal;
            }

            set
            {
                _ramal = value;
            }
        }

        /// <summary>
        /// The value must be a valid index into ConfigurationManager.ramais. The setter stores it,
        /// raises a notification, and points Agenda at that extension's list.
        /// </summary>
        public int RamalEscolhido
        {
            get
            {
                return _ramalEscolhido;
            }

            set
            {

                _ramalEscolhido = value;

                RaisePropertyChanged("RamalEscolhido");

                Agenda = ConfigurationManager.ramais[_ramalEscolhido].agendaParticular;

                // Renumbering starts at 10 and edits the shared entry objects in place. For
                // example, selection 2 with three entries gives indice values 10, 11 and 12 and
                // keys "2|10", "2|11" and "2|12".
                int tempindice = 10;

                foreach (AgendaParticularModel item in Agenda)
                {
                    item.indice = tempindice++;
                    item.indiceRamalAgenda = _ramalEscolhido.ToString() + "|" + item.indice.ToString();
                }
            }
        }

        public List<RotaModel> Rotas
        {
            get
            {
                return _rotas;
            }

            set
            {
                _rotas = value;
            }
        }

        /// <summary>
        /// Bound text that the Abre/Abrir commands set before opening the window; it raises a
        /// notification when changed.
        /// </summary>
        public string textoRamalSelecionado
        {
            get
            {
                return _textoRamalSelecionado;
            }

            set
            {
                _textoRamalSelecionado = value;
                RaisePropertyChanged("textoRamalSelecionado");
            }
        }
        public string textoConfirmaModal
        {
            get
            {
                return _textoConfirmaModal;
            }

            set
            {
                _textoConfirmaModal = value;
                RaisePropertyChanged("textoConfirmaModal");
            }
        }

        #endregion get/set
    }
}

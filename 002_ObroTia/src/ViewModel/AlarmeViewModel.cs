/*
 * Backs the alarm settings screen: it exposes the shared SistemaModel from ConfigurationManager
 * plus option lists for combo boxes, and its commands load defaults, undo, save or send the alarm
 * programming. Construtor, run by the constructor and by Update, rebuilds the physical-position
 * and attendant lists on the UI dispatcher and seeds both position selections. Each position
 * setter removes its chosen slot from the other alarm's list and writes the choice back into
 * Sistema. Save and send both validate first through the static validaCampos, which fills the
 * static erros list; send runs on a worker task and reports back through the dispatcher.
 */
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Threading.Tasks;

namespace ObroTia.ViewModel
{
    public class AlarmeViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by every instance and replaced on each validaCampos call, so it only holds the
        /// messages from the most recent validation.
        /// </summary>
        public static List<string> erros;
        /// <summary>
        /// Commands and both ObservableCollections must exist before Construtor runs, because
        /// Construtor clears and refills those collections rather than replacing them.
        /// </summary>
        public AlarmeViewModel()
        {
            AbrirProgPadraoModal = new RelayCommand(() => AbrirProgPadraoModalExec(), () => true);
            AbreCancelaProgramacaoModal = new RelayCommand(() => AbreCancelaProgramacaoModalExec(), () => true);
            SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
            EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);
            PosicaoFisicaAlarme1Opcoes = new ObservableCollection<ComboDescObject>();
            PosicaoFisicaAlarme2Opcoes = new ObservableCollection<ComboDescObject>();

            TentativasChamadaOpcoes = new List<ComboDescObject>();
            // Yields 99 entries, values 1 through 99, each shown as its own number.
            for (int i = 1; i < 100; i++)
            {
                TentativasChamadaOpcoes.Add(new ComboDescObject(i, i.ToString()));
            }

            TempoChamadaAtendedorOpcoes = new List<ComboDescObject>();
            // Inclusive range, so 76 entries from 15 to 90.
            for (int i = 15; i <= 90; i++)
            {
                TempoChamadaAtendedorOpcoes.Add(new ComboDescObject(i, i.ToString()));
            }

            TempoAcionamentoOpcoes = new List<ComboDescObject>();
            // Ten entries, 0 through 9.
            for (int i = 0; i <= 9; i++)
            {
                TempoAcionamentoOpcoes.Add(new ComboDescObject(i, i.ToString()));
            }
            Construtor();
        }


        /// <summary>
        /// Builds both attendant lists in a fixed order: the invalid entry, analog extensions, DECT
        /// extensions, routes, extension groups, and finally the general-ring entry. New List
        /// instances are created on every call and the list setters raise no notification, so
        /// callers follow this with RaisePropertyChanged(String.Empty) for the UI to pick them up.
        /// </summary>
        private void AtualizaAtendedores()
        {
            //ATENDEDORES
            atendedorAlarme1Opcoes = new List<IdentidadeModel>();
            atendedorAlarme1Opcoes.Add(ConfigurationManager.invalidoIdentidade);
            atendedorAlarme1Opcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
            atendedorAlarme1Opcoes.AddRange(ConfigurationManager.ramaisDect);
            atendedorAlarme1Opcoes.AddRange(ConfigurationManager.rotas);
            atendedorAlarme1Opcoes.AddRange(ConfigurationManager.grupoRamal);
            atendedorAlarme1Opcoes.Add(ConfigurationManager.ToqueGeralIdentidade);
            // When the current destination is missing from the list and its tipo is "ramal" in any
            // letter case, it is inserted at the index Utils.getIndexToInsertRamais computes from
            // its indice, so the selected value still has a matching item. A copy of the list is
            // passed to the lookup.
            if (!ConfigurationManager.identidadeNaLista(Sistema.destino_alarme1, new List<IdentidadeModel>(atendedorAlarme1Opcoes)) && Sistema.destino_alarme1.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
            {
                atendedorAlarme1Opcoes.Insert(Utils.getIndexToInsertRamais(atendedorAlarme1Opcoes, Sistema.destino_alarme1.indice), Sistema.destino_alarme1);
            }
           
            atendedorAlarme2Opcoes = new List<IdentidadeModel>();
            atendedorAlarme2Opcoes.Add(ConfigurationManager.invalidoIdentidade);
            atendedorAlarme2Opcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
            atendedorAlarme2Opcoes.AddRange(ConfigurationManager.ramaisDect);
            atendedorAlarme2Opcoes.AddRange(ConfigurationManager.rotas);
            atendedorAlarme2Opcoes.AddRange(ConfigurationManager.grupoRamal);
            atendedorAlarme2Opcoes.Add(ConfigurationManager.ToqueGeralIdentidade);
            if (!ConfigurationManager.identidadeNaLista(Sistema.destino_alarme2, new List<IdentidadeModel>(atendedorAlarme2Opcoes)) && Sistema.destino_alarme2.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
            {
                atendedorAlarme2Opcoes.Insert(Utils.getIndexToInsertRamais(atendedorAlarme2Opcoes, Sistema.destino_alarme2.indice), Sistema.destino_alarme2);
            }
        }


        /// <summary>
        /// Returns true for anything except objeto.tipo equal to "ramal" or "alarme". The
        /// comparison is case-sensitive, so a tipo of "Ramal" counts as not eligible here, unlike
        /// the case-insensitive check in AtualizaAtendedores.
        /// </summary>
        bool notElegibleAlarme(FXSModel item)
        {
            return !(item.objeto.tipo == "ramal" || item.objeto.tipo == "alarme");
        }

        private void Construtor()
        {
            Logger.Log("Construindo VM");

            // Sistema must be assigned before the position setters below run, because they write
            // into it.
            Sistema = ConfigurationManager.sistema;

            AtualizaAtendedores();
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                PosicaoFisicaAlarme1Opcoes.Clear();
                PosicaoFisicaAlarme1Opcoes.Add(new ComboDescObject(-1, "Inválido"));
                PosicaoFisicaAlarme2Opcoes.Clear();
                PosicaoFisicaAlarme2Opcoes.Add(new ComboDescObject(-1, "Inválido"));
                // A snapshot of ConfigurationManager.fxs; both position setters read this copy to
                // rebuild their lists.
                fxs = new List<FXSModel>(ConfigurationManager.fxs);
                // Indexes below 4 are never offered, and each option's value is the list index
                // itself.
                for (int i = 4; i < fxs.Count; i++)
                {
                    if (!notElegibleAlarme(fxs[i]))
                    {
                        PosicaoFisicaAlarme1Opcoes.Add(new ComboDescObject(i, i.ToString()));
                        PosicaoFisicaAlarme2Opcoes.Add(new ComboDescObject(i, i.ToString()));
                    }
                }
                // Assigning through the property runs its setter, which filters the other alarm's
                // list and refreshes the attendants. fxs has to be set first, since the setter
                // loops over it.
                selecionadoPos1 = Sistema.posicaoFisicaAlarme1;
                selecionadoPos2 = Sistema.posicaoFisicaAlarme2;
                // The destinations are swapped for the objects ConfigurationManager returns for
                // them, after the position setters have already rebuilt the attendant lists.
                Sistema.destino_alarme1 = ConfigurationManager.getIdentidadeObjeto(Sistema.destino_alarme1);
                Sistema.destino_alarme2 = ConfigurationManager.getIdentidadeObjeto(Sistema.destino_alarme2);
            }));
        }

        public void Update()
        {
            Construtor();
            // An empty property name tells WPF bindings that every property may have changed,
            // which covers the plain List properties that raise nothing when replaced.
            RaisePropertyChanged(String.Empty);
        }

        private ObroTia.Model.SistemaModel _Sistema;
        private ObservableCollection<ComboDescObject> _PosicaoFisicaAlarme1Opcoes;
        private List<ComboDescObject> _TentativasChamadaOpcoes;
        private List<ComboDescObject> _TempoAcionamentoOpcoes;
        private List<ComboDescObject> _TempoChamadaAtendedorOpcoes;
        private ObservableCollection<ComboDescObject> _PosicaoFisicaAlarme2Opcoes;
        private int _selecionadoPos1;
        private int _selecionadoPos2;
        private List<IdentidadeModel> _atendedorAlarme1Opcoes;
        private List<IdentidadeModel> _atendedorAlarme2Opcoes;
        private string _dummy;
        private List<FXSModel> fxs;

        public RelayCommand AbrirProgPadraoModal { get; private set; }

        /// <summary>
        /// The same loader is used here with true and by the undo command with false; the screen is
        /// then rebuilt from the reloaded configuration.
        /// </summary>
        public void AbrirProgPadraoModalExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            MessageBoxResult result = ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", button);
            if (result == MessageBoxResult.OK)
            {
                ConfigurationManager.alarmeCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão de Alarme aplicada."
                });
            }
        }

        public RelayCommand AbreCancelaProgramacaoModal { get; private set; }
        public void AbreCancelaProgramacaoModalExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            MessageBoxResult result = ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", button);
            if (result == MessageBoxResult.OK)
            {

                ConfigurationManager.alarmeCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação de Alarme desfeita."
                });
            }
        }


        /// <summary>
        /// Runs every check and collects all failures instead of stopping at the first. A password
        /// of length 1 to 3 is rejected, while an empty password and any length of 4 or more pass:
        /// "12" fails, "" and "12345" pass. The destination name is read through a RamalModel cast,
        /// so this relies on a destination reported as doorman or alarm zone being a RamalModel.
        /// </summary>
        public static bool validaCampos(SistemaModel sistema)
        {
            erros = new List<string>();
            if (sistema.senha_zona_alarme1.Length > 0 && sistema.senha_zona_alarme1.Length < 4)
            {
                erros.Add("A Senha de Alarme da [b][u]Zona 1[/u][/b] deve ter 4 caracteres!");
            }
            if (sistema.senha_zona_alarme2.Length > 0 && sistema.senha_zona_alarme2.Length < 4)
            {
                erros.Add("A Senha de Alarme da [b][u]Zona 2[/u][/b] deve ter 4 caracteres!");
            }
            if (sistema.senha_alarme_geral.Length > 0 && sistema.senha_alarme_geral.Length < 4)
            {
                erros.Add("A Senha de Alarme [b][u]Geral[/u][/b] deve ter 4 caracteres!");
            }
            // senhas vazias não são programadas, então não contam como iguais
            if ((sistema.senha_alarme_geral.Length > 0 && (sistema.senha_alarme_geral == sistema.senha_zona_alarme1 || sistema.senha_alarme_geral == sistema.senha_zona_alarme2))
                || (sistema.senha_zona_alarme1.Length > 0 && sistema.senha_zona_alarme1 == sistema.senha_zona_alarme2))
            {
                erros.Add("A Senhas das Zonas e Geral têm que ser diferentes!");
            }
            if (ConfigurationManager.ramalEhPorteiro(sistema.destino_alarme1))
            {
                erros.Add("O Ramal [b][u]" + ((RamalModel)sistema.destino_alarme1).nome + "[/u][/b] não pode ser configurado como destino primário por ser porteiro.");
            }
            if (ConfigurationManager.ramalEhPorteiro(sistema.destino_alarme2))
            {
                erros.Add("O Ramal [b][u]" + ((RamalModel)sistema.destino_alarme2).nome + "[/u][/b] não pode ser configurado como destino secundário por ser porteiro.");
            }
            if (ConfigurationManager.ramalEhAlarme(sistema.destino_alarme1))
            {
                erros.Add("O Ramal [b][u]" + ((RamalModel)sistema.destino_alarme1).nome + "[/u][/b] não pode ser configurado como destino primário por ser zona de alarme.");
            }
            if (ConfigurationManager.ramalEhAlarme(sistema.destino_alarme2))
            {
                erros.Add("O Ramal [b][u]" + ((RamalModel)sistema.destino_alarme2).nome + "[/u][/b] não pode ser configurado como destino secundário por ser zona de alarme.");
            }
            if (erros.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Joins the messages into a single dialog, each prefixed with "-" and ended by a newline;
        /// two errors A and B give "-A", newline, "-B", newline.
        /// </summary>
        private bool validaCamposLocal()
        {
            if (!validaCampos(Sistema))
            {
                string erroMsg = "";
                foreach (var item in erros)
                {
                    erroMsg += "-" + item + Environment.NewLine;
                }
                ModernDialog.ShowMessage(erroMsg, "erro", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        public RelayCommand SalvaProgramacao { get; private set; }

        public void SalvaProgramacaoExec()
        {
            if (!validaCamposLocal())
            {
                return;
            }
            // The save call runs synchronously on the calling thread. Results other than OK and
            // Error are ignored.
            switch (ConfigurationManager.alarmeSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação de Alarme salva."
                    });
                    // Reloads the view from the configuration after a successful save.
                    Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    // The error text is cleared after it is shown.
                    ConfigurationManager.mensagemErroClear();
                    break;
                default:
                    break;
            }
        }

        public RelayCommand EnviaProgramacao { get; private set; }

        public void EnviaProgramacaoExec()
        {
            if (!validaCamposLocal())
            {
                return;
            }
            // The loading screen is turned on here and only turned off in
            // callback_EnviaProgramacao.
            ConfigurationManager.telaLoading(true);
            // The send runs on a thread-pool task so the UI stays responsive; the continuation
            // also runs off the UI thread, which is why the callback marshals through the
            // dispatcher.
            Task.Run(() =>
            {
                return ConfigurationManager.alarmeEnviaProgramacao();
            }).ContinueWith(antecedent =>
            {
                callback_EnviaProgramacao(antecedent.Result);
            });
        }

        /// <summary>
        /// Hides the loading screen before handling the result. Unlike a save, a successful send
        /// does not call Update.
        /// </summary>
        void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ConfigurationManager.telaLoading(false);
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Alarme enviada para a central."
                        });
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                    default:
                        break;
                }
            }));
        }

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

        /// <summary>
        /// The option-list setters raise no change notification; the ObservableCollections are
        /// filled in place with Clear and Add, which notify the UI on their own.
        /// </summary>
        public ObservableCollection<ComboDescObject> PosicaoFisicaAlarme1Opcoes
        {
            get
            {
                return _PosicaoFisicaAlarme1Opcoes;
            }

            set
            {
                _PosicaoFisicaAlarme1Opcoes = value;
            }
        }

        public List<ComboDescObject> TentativasChamadaOpcoes
        {
            get
            {
                return _TentativasChamadaOpcoes;
            }

            set
            {
                _TentativasChamadaOpcoes = value;
            }
        }

        public List<ComboDescObject> TempoAcionamentoOpcoes
        {
            get
            {
                return _TempoAcionamentoOpcoes;
            }

            set
            {
                _TempoAcionamentoOpcoes = value;
            }
        }

        public List<ComboDescObject> TempoChamadaAtendedorOpcoes
        {
            get
            {
                return _TempoChamadaAtendedorOpcoes;
            }

            set
            {
                _TempoChamadaAtendedorOpcoes = value;
            }
        }

        public ObservableCollection<ComboDescObject> PosicaoFisicaAlarme2Opcoes
        {
            get
            {
                return _PosicaoFisicaAlarme2Opcoes;
            }

            set
            {
                _PosicaoFisicaAlarme2Opcoes = value;
            }
        }

        /// <summary>
        /// Choosing a position for alarm 1 rebuilds alarm 2's list without that index, so both
        /// alarms cannot get the same slot. For example, if eligible indexes are 5, 6 and 7 and 6
        /// is chosen here, alarm 2 offers -1, 5 and 7; choosing -1 excludes nothing.
        /// </summary>
        public int selecionadoPos1
        {
            get { return _selecionadoPos1; }
            set
            {
                _selecionadoPos1 = value;
                try
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        PosicaoFisicaAlarme2Opcoes.Clear();
                        PosicaoFisicaAlarme2Opcoes.Add(new ComboDescObject(-1, "Inválido"));
                        for (int i = 4; i < fxs.Count; i++)
                        {
                            if(!notElegibleAlarme(fxs[i]) && selecionadoPos1 != i)
                            {
                                PosicaoFisicaAlarme2Opcoes.Add(new ComboDescObject(i, i.ToString()));
                            }
                        }
                        // The selection is copied into Sistema, which is what validation, save and
                        // send read.
                        Sistema.posicaoFisicaAlarme1 = selecionadoPos1;
                        AtualizaAtendedores();
                        RaisePropertyChanged(String.Empty);
                    }));
                }
                catch (Exception ex)
                {
                    if (ex.InnerException != null)
                    {
                        System.Console.WriteLine(ex.InnerException.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of selecionadoPos1: it rebuilds alarm 1's list without the index chosen here and
        /// stores the choice in Sistema.posicaoFisicaAlarme2.
        /// </summary>
        public int selecionadoPos2
        {
            get { return _selecionadoPos2; }
            set
            {
                _selecionadoPos2 = value;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    PosicaoFisicaAlarme1Opcoes.Clear();
                    PosicaoFisicaAlarme1Opcoes.Add(new ComboDescObject(-1, "Inválido"));
                    for (int i = 4; i < fxs.Count; i++)
                    {
                        if (!notElegibleAlarme(fxs[i]) && selecionadoPos2 != i)
                        {
                            PosicaoFisicaAlarme1Opcoes.Add(new ComboDescObject(i, i.ToString()));
                        }
                    }
                    Sistema.posicaoFisicaAlarme2 = selecionadoPos2;
                    AtualizaAtendedores();
                    RaisePropertyChanged(String.Empty);
                }));
            }
        }


        public List<IdentidadeModel> atendedorAlarme1Opcoes
        {
            get
            {
                return _atendedorAlarme1Opcoes;
            }

            set
            {
                _atendedorAlarme1Opcoes = value;
            }
        }

        public List<IdentidadeModel> atendedorAlarme2Opcoes
        {
            get
            {
                return _atendedorAlarme2Opcoes;
            }

            set
            {
                _atendedorAlarme2Opcoes = value;
            }
        }

        /// <summary>
        /// Writing any value only reruns Update; the assigned value is not stored, so the getter
        /// keeps returning the backing field.
        /// </summary>
        public string dummy
        {
            get { return _dummy; }
            set
            {
                Update();
            }
        }

        /// <summary>
        /// Same steps as the selecionadoPos1 setter, but without the dispatcher, so it changes the
        /// bound collection directly and has to run on the UI thread.
        /// </summary>
        void AtualizaPosicaoFisicaAlarme2Opcoes()
        {
            PosicaoFisicaAlarme2Opcoes.Clear();
            PosicaoFisicaAlarme2Opcoes.Add(new ComboDescObject(-1, "Inválido"));
            for (int i = 4; i < fxs.Count; i++)
            {
                if (!notElegibleAlarme(fxs[i]) && selecionadoPos1 != i)
                {
                    PosicaoFisicaAlarme2Opcoes.Add(new ComboDescObject(i, i.ToString()));
                }
            }
            Sistema.posicaoFisicaAlarme1 = selecionadoPos1;
            AtualizaAtendedores();
            RaisePropertyChanged(String.Empty);
        }


        /// <summary>
        /// Same steps as the selecionadoPos2 setter, again without dispatcher marshaling.
        /// </summary>
        void AtualizaPosicaoFisicaAlarme1Opcoes()
        {
            PosicaoFisicaAlarme1Opcoes.Clear();
            PosicaoFisicaAlarme1Opcoes.Add(new ComboDescObject(-1, "Inválido"));
            for (int i = 4; i < fxs.Count; i++)
            {
                if (!notElegibleAlarme(fxs[i]) && selecionadoPos2 != i)
                {
                    PosicaoFisicaAlarme1Opcoes.Add(new ComboDescObject(i, i.ToString()));
                }
            }
            Sistema.posicaoFisicaAlarme2 = selecionadoPos2;
            AtualizaAtendedores();
            RaisePropertyChanged(String.Empty);
        }
    }
}

/*
 * Backs a WPF screen that edits per-extension settings of a phone system. It holds the analog and
 * DECT extensions taken from ConfigurationManager, the selected extension, and the fixed option
 * lists its combo boxes bind to. Assigning IndiceRamalEscolhido loads an extension, records its
 * original and edited values, and rebuilds the destination lists that leave it out. Commands open
 * modal windows after setting the mode flags and texts the follow-up command reads. The follow-up
 * commands validate through validaCampos, then save, send, copy or reset settings through
 * ConfigurationManager and refresh everything with Update; sending runs on a worker task and
 * reports back through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using ObroTia.Resources;
using ObroTia.Model;

using FirstFloor.ModernUI.Windows.Controls;

using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ObroTia.ViewModel
{
    /// <summary>
    /// Only some properties raise change notification in their setters. The list properties and the
    /// two mode flags do not, so code that replaces a list must call RaisePropertyChanged itself,
    /// as atualizaOpcoesDesvios does, or call Update, which signals every property at once.
    /// </summary>
    public class ProgramacaoRamalViewModel : ViewModelBase
    {
        /// <summary>
        /// One window field is reused by the apply-default, undo and send dialogs.
        /// FecharProgPadraoModalExec, EnviaProgramacaoExec and ProgramacaoPadraoExec therefore
        /// close whichever of them was opened last. The field is null until one of them opens, and
        /// Close on null throws.
        /// </summary>
        ModernWindow dlgProgPadrao = null;
        /// <summary>
        /// True means an action targets only the selected extension. False means all extensions,
        /// which is passed on as index -1. Each dialog opener sets it to true.
        /// </summary>
        private bool _opcaoProgPadraoRamal = false;

        /// <summary>
        /// Holds all extensions except the selected one, rebuilt by atualizaOpcoesDesvios as the
        /// base of every destination list.
        /// </summary>
        List<RamalModel> ramais_desvios;
        ModernWindow dlgCopiar = null;

        /// <summary>
        /// Static, so it is shared by every instance. validaCampos replaces it with a new list on
        /// each call, and validaCamposLocal reads it right after.
        /// </summary>
        public static List<string> erros;
        List<RamalModel> _ramal;
        List<RamalModel> _ramalCopiar;
        private RamalModel _ramalEscolhido;
        /// <summary>
        /// Boxed int position of the selected extension in ConfigurationManager.ramais. It is null
        /// until first assigned, and Construtor uses that to skip its selection check.
        /// </summary>
        private object _IndiceRamalEscolhido;

        List<ComboDescObject> _atenuacaoBinaOpcoes;
        List<IdentidadeModel> _hotlineOpcoes;
        List<ComboDescObject> _hotlineImediatoOpcoes;
        List<IdentidadeModel> _desvioNaoAtendeOpcoes;
        List<IdentidadeModel> _desvioOcupadoOpcoes;
        List<IdentidadeModel> _desvioSempreOpcoes;
        List<IdentidadeModel> _sigameOpcoes;

        List<ComboDescObject> _tempoRetencaoChamada;
        List<ComboDescObject> _tempoFlash;

        List<ComboDescObject> _tempoRechamadaRamal;
        List<ComboDescObject> _tempoRechamadaLinha;
        List<ComboDescObject> _tempoRamaisEconomicos;
        List<ComboDescObject> _toquesDesvioNaoAtende;
        List<ComboDescObject> _rotaAutomaticaCombo;

        private bool _ehRamalAnalogico;
        private bool _EhRamalAcoplamentoDireto;

        private string _ramaisCopiar;
        private List<bool> _itensCopiar;
        private List<bool> _itensPadrao;

        private string _atualizaValores;

        private string _textoRamalSelecionado;
        private string _textoConfirmaModal;
        private string _textoConfirmaModalOpcoes;
        /// <summary>
        /// True means apply defaults and false means undo changes. It is passed to
        /// ramalProgramacaoCarregaPadrao and picks the warning and success texts.
        /// </summary>
        private bool _programacaoPadrao = false;
        private SistemaModel _Sistema;

        /// <summary>
        /// Runs in this order: commands, fixed combo lists, extension list, the two six-flag
        /// checkbox lists, then Construtor and the first selection.
        /// </summary>
        public ProgramacaoRamalViewModel()
        {

            this.AbrirCopiarModal = new RelayCommand(() => { this.AbrirCopiarModalExec(); }, () => true);
            this.FecharCopiarModal = new RelayCommand(() => { this.FecharCopiarModalExec(); }, () => true);
            this.CopiarConfiguracoes = new RelayCommand(() => { this.CopiarConfiguracoesExec(); }, () => true);

            this.SalvarProgramacao = new RelayCommand(() => { this.SalvarProgramacaoExec(); }, () => true);

            this.FecharProgPadraoModal = new RelayCommand(() => { this.FecharProgPadraoModalExec(); }, () => true);
            this.AbrirProgPadraoModal = new RelayCommand(() => { this.AbrirProgPadraoModalExec(); }, () => true);
            this.ProgramacaoPadrao = new RelayCommand(() => { this.ProgramacaoPadraoExec(); }, () => true);            

            this.AbreCancelaProgramacaoModal = new RelayCommand(() => { this.AbreCancelaProgramacaoModalExec(); }, () => true);

            this.AbreEnviaProgramacao = new RelayCommand(() => { this.AbreEnviaProgramacaoExec(); }, () => true);
            this.EnviaProgramacao = new RelayCommand(() => { this.EnviaProgramacaoExec(); }, () => true);

            
            // Two hotline delay choices: value 0 labeled "Imediato" and value 1 labeled "7
            // segundos".
            hotlineImediatoOpcoes = new List<ComboDescObject>();
            hotlineImediatoOpcoes.Add(new ComboDescObject(0, "Imediato"));
            hotlineImediatoOpcoes.Add(new ComboDescObject(1, "7 segundos"));

            // Steps of 5 from 10 to 90 give 17 entries whose value equals the label number; for
            // example, 25 is labeled "25".
            tempoRetencaoChamada = new List<ComboDescObject>();
            for (int x = 10; x <= 90; x = x + 5)
            {
                tempoRetencaoChamada.Add(new ComboDescObject(x, x.ToString("00")));
            }
            tempoFlash = new List<ComboDescObject>();

            // Labels run from 100 to 900, while the stored value is the label divided by 100, so
            // "300" maps to 3. There are 9 entries in all.
            for (int x = 100; x <= 900; x = x + 100)
            {
                tempoFlash.Add(new ComboDescObject(x / 100, x.ToString("000")));
            }

            // Value 0 is "Desligado", followed by 3, 4, 5 and 6; values 1 and 2 are not offered.
            tempoRechamadaRamal = new List<ComboDescObject>();
            tempoRechamadaRamal.Add(new ComboDescObject(0, "Desligado"));


            for (int x = 3; x <= 6; x++)
            {
                tempoRechamadaRamal.Add(new ComboDescObject(x, x.ToString("0")));
            }
            // Assigns the same list instance, not a copy, so both properties bind to one object
            // and a change to either list shows in both.
            tempoRechamadaLinha = tempoRechamadaRamal;

            // Holds 61 entries: 0 "Desligado", then 1 to 60.
            tempoRamaisEconomicos = new List<ComboDescObject>();
            tempoRamaisEconomicos.Add(new ComboDescObject(0, "Desligado"));
            for (int x = 1; x <= 60; x++)
            {
                tempoRamaisEconomicos.Add(new ComboDescObject(x, x.ToString("0")));
            }
            // Holds 31 entries: 0 "0 dB", then 1 to 30 labeled as negative; for example, value 12
            // is "- 12 dB".
            atenuacaoBinaOpcoes = new List<ComboDescObject>();
            atenuacaoBinaOpcoes.Add(new ComboDescObject(0, "0 dB"));
            for (int x = 1; x <= 30; x++)
            {
                atenuacaoBinaOpcoes.Add(new ComboDescObject(x, "- " + x + " dB"));
            }

            // Fixed ring counts from 3 to 9, each value equal to its count.
            toquesDesvioNaoAtende = new List<ComboDescObject>();
            toquesDesvioNaoAtende.Add(new ComboDescObject(3, "3 toques"));
            toquesDesvioNaoAtende.Add(new ComboDescObject(4, "4 toques"));
            toquesDesvioNaoAtende.Add(new ComboDescObject(5, "5 toques"));
            toquesDesvioNaoAtende.Add(new ComboDescObject(6, "6 toques"));
            toquesDesvioNaoAtende.Add(new ComboDescObject(7, "7 toques"));
            toquesDesvioNaoAtende.Add(new ComboDescObject(8, "8 toques"));
            toquesDesvioNaoAtende.Add(new ComboDescObject(9, "9 toques"));

            // Analog extensions come first, then DECT; Construtor rebuilds the same list right
            // after.
            Ramal = new List<RamalModel>();
            Ramal.AddRange(ConfigurationManager.ramaisAnalogicos);
            Ramal.AddRange(ConfigurationManager.ramaisDect);


            // The entry with value 8, "Nenhum", is listed ahead of values 0 to 4, so the combo's
            // first item is not value 0.
            rotaAutomaticaCombo = new List<ComboDescObject>();
            rotaAutomaticaCombo.Add(new ComboDescObject(8, "Nenhum"));
            for (int x= 0; x <= 4; x++)
            {
                rotaAutomaticaCombo.Add(new ComboDescObject(x, x.ToString("0")));
            }
            // Six false flags, one per checkbox option in the copy and default dialogs. Each list
            // is passed whole to copyValuesRamais or ramalProgramacaoCarregaPadrao, so the index
            // order is shared with them.
            itensCopiar = new List<bool>(new bool[6]);
            itensPadrao = new List<bool>(new bool[6]);
            
            // IndiceRamalEscolhido is still null here, so Construtor skips its selection check.
            // The explicit 0 afterwards runs the setter that loads the first extension and its
            // destination lists.
            Construtor();
            IndiceRamalEscolhido = 0;
        }

        #region Modal Aplicar Prog padrão
        public RelayCommand FecharProgPadraoModal { get; private set; }
        /// <summary>
        /// Closes whichever dialog dlgProgPadrao holds at the moment.
        /// </summary>
        public void FecharProgPadraoModalExec()
        {
            dlgProgPadrao.Close();
        }

        public RelayCommand AbrirProgPadraoModal { get; private set; }
        /// <summary>
        /// Fills the mode flags and texts first, so they are current when the modal page shows.
        /// ShowDialog blocks here until the window is closed, for example by ProgramacaoPadraoExec
        /// or FecharProgPadraoModalExec.
        /// </summary>
        public void AbrirProgPadraoModalExec()
        {
            opcaoProgPadraoRamal = true;
            textoRamalSelecionado = "Para o ramal " + RamalEscolhido.nome;
            textoConfirmaModal = "Confirma aplicar padrão?";
            textoConfirmaModalOpcoes = "Opções aplicar padrão";
            programacaoPadrao = true;
            dlgProgPadrao = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Aplicar Programação padrão Programações de Ramal",
                Content = new Pages.Ramal.PProgPadraoProgramacoesRamal(),
                Height = 300,
                Width = 500,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            dlgProgPadrao.ShowDialog();
            
        }
        #endregion

        #region Modal Cancela Prog padrão
        public RelayCommand AbreCancelaProgramacaoModal { get; private set; }
        /// <summary>
        /// Opens the same page as the apply-defaults dialog. The only difference is
        /// programacaoPadrao = false, which makes ProgramacaoPadraoExec undo pending changes
        /// instead of loading defaults.
        /// </summary>
        public void AbreCancelaProgramacaoModalExec()
        {
            opcaoProgPadraoRamal = true;
            textoRamalSelecionado = "Para o ramal " + RamalEscolhido.nome;
            textoConfirmaModal = "Confirma desfazer alterações?";
            textoConfirmaModalOpcoes = "Opções desfazer alterações";
            programacaoPadrao = false;
            dlgProgPadrao = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Desfazer Alterações Programações de Ramal",
                Content = new Pages.Ramal.PProgPadraoProgramacoesRamal(),
                Height = 300,
                Width = 500,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            dlgProgPadrao.ShowDialog();
        }
        #endregion

        #region Modal Envia Prog padrão
        public RelayCommand AbreEnviaProgramacao { get; private set; }
        /// <summary>
        /// Opens a different page in the shared dialog field. textoConfirmaModalOpcoes is not set
        /// here, so it keeps whatever the previous dialog left. The actual send happens in
        /// EnviaProgramacaoExec.
        /// </summary>
        public void AbreEnviaProgramacaoExec()
        {
            opcaoProgPadraoRamal = true;
            textoRamalSelecionado = "Do ramal " + RamalEscolhido.nome;
            textoConfirmaModal = "Escolha o modo de envio";
            programacaoPadrao = true;
            dlgProgPadrao = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Envio da Programação de Ramal",
                Content = new Pages.Ramal.PEnvioProgRamal(),
                Height = 300,
                Width = 420,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            dlgProgPadrao.ShowDialog();
        }


        public RelayCommand EnviaProgramacao { get; private set; }
        /// <summary>
        /// Validates the chosen target, shows the loading overlay and sends on a thread-pool task,
        /// whose continuation handles the result. The dialog closes right after the task starts,
        /// without waiting for it. If validation fails, it returns early and the dialog stays open.
        /// </summary>
        public void EnviaProgramacaoExec()
        {
            if (opcaoProgPadraoRamal)
            {
                if (!validaCamposLocal(Ramal, (int)IndiceRamalEscolhido))
                {
                    return;
                }

                ConfigurationManager.telaLoading(true);
                // The send reads IndiceRamalEscolhido when it is called. The callback reads
                // opcaoProgPadraoRamal and RamalEscolhido again when the task finishes, so its
                // message reflects the state at that later moment.
                Task.Run(() => ConfigurationManager.ramalProgramacaoEnviaProgramacao((int)IndiceRamalEscolhido)).ContinueWith((antecedent) => callback_EnviaProgramacao(antecedent.Result));
            }
            else
            {
                // Index -1 makes validaCampos check every extension and tells the send call to
                // target all of them.
                if (!validaCamposLocal(Ramal, -1))
                {
                    return;
                }
                ConfigurationManager.telaLoading(true);
                Task.Run(() => ConfigurationManager.ramalProgramacaoEnviaProgramacao(-1)).ContinueWith((antecedent) => callback_EnviaProgramacao(antecedent.Result));
            }
            dlgProgPadrao.Close();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so all UI work goes through Dispatcher.Invoke. The loading
        /// overlay is hidden first for every result. OK shows a success notification for one or all
        /// extensions, and Error shows the shared error message and then clears it. Any other
        /// result only hides the overlay.
        /// </summary>
        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ConfigurationManager.telaLoading(false);

                switch (resultado)
                {
                    case ResultadoReq.OK:
                        if (opcaoProgPadraoRamal)
                        {
                            Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                            {
                                Title = "Sucesso",
                                ImageUrl = null,
                                Message = "Programação de Ramal do ramal [u][b]" + RamalEscolhido.nome + "[/b][/u] enviada para a central."

                            });
                        }
                        else
                        {
                            Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                            {
                                Title = "Sucesso",
                                ImageUrl = null,
                                Message = "Programação de Ramal de [u][b]todos[/b][/u] os ramais enviada para a central."

                            });
                        }

                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "Erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }
                
            });
        }
        #endregion

        #region ProgramacaoPadrao
        public RelayCommand ProgramacaoPadrao { get; private set; }
        /// <summary>
        /// Requires at least one checked option. It then loads defaults or undoes changes for the
        /// selected extension, or for all extensions with -1, rebuilds through Update and closes
        /// the dialog before notifying. Thread.Sleep blocks the current thread for 100 ms.
        /// </summary>
        public void ProgramacaoPadraoExec()
        {
            MessageBoxButton botoes = MessageBoxButton.OK;
            // With no option checked, the warning text depends on programacaoPadrao and nothing is
            // changed.
            if (!itensPadrao.Contains(true))
            {
                if (programacaoPadrao)
                {
                    ModernDialog.ShowMessage("Selecione uma ou mais opções para aplicar padrão!", "Aviso", botoes);
                }
                else
                {
                    ModernDialog.ShowMessage("Selecione uma ou mais opções para desfazer programação", "Aviso", botoes);
                }
                return;
            }
            if (opcaoProgPadraoRamal)
            {
                ConfigurationManager.ramalProgramacaoCarregaPadrao(programacaoPadrao, (int)IndiceRamalEscolhido, itensPadrao);
            }
            else
            {
                ConfigurationManager.ramalProgramacaoCarregaPadrao(programacaoPadrao, -1, itensPadrao);
            }
                
            
            // Update rebuilds Ramal and re-selects, so the message below reads the name from the
            // refreshed list.
            this.Update();
            dlgProgPadrao.Close();
            Thread.Sleep(100);
            string msg;
            if (opcaoProgPadraoRamal)
            {
                msg = "Programações de ramal do ramal [u][b]" + Ramal[(int)IndiceRamalEscolhido].nome + "[/b][/u] "
                    + ((programacaoPadrao) ? "alteradas para padrão." : "desfeitas");
            }
            else {
                msg = "Programação de ramal de [u][b]todos[/b][/u] os ramais " + ((programacaoPadrao) ? "alteradas para o valor padrão." : "desfeitas");
            }
            Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
            {
                Title = "Sucesso",
                ImageUrl = null,
                Message = msg
            });
        }
        #endregion

        /// <summary>
        /// Its setter raises no change notification, unlike the text properties that the same
        /// dialog openers set.
        /// </summary>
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


        /// <summary>
        /// Rebuilds the destination lists for the selected extension. Each list starts with the
        /// invalid identity, then every other extension; hotline and follow-me add routes, and the
        /// two forwarding lists add extension groups. If the current destination is missing from a
        /// list and its type is not "invalido", it is inserted where Utils.getIndexToInsertRamais
        /// says, so the combo can still show the stored value. RamalEscolhido must already be set.
        /// </summary>
        private void atualizaOpcoesDesvios()
        {
            ramais_desvios = new List<RamalModel>();
            ramais_desvios.AddRange(ConfigurationManager.ramaisAnalogicos);
            ramais_desvios.AddRange(ConfigurationManager.ramaisDect);

            // Iterates a copy because the loop removes from ramais_desvios; removing from the list
            // being enumerated would throw.
            foreach (RamalModel ramal in ramais_desvios.ToList())
            {
                if (ramal.indiceArray == (int)IndiceRamalEscolhido)
                {
                    ramais_desvios.Remove(ramal);
                }
            }

            hotlineOpcoes = new List<IdentidadeModel>();
            hotlineOpcoes.Add(ConfigurationManager.invalidoIdentidade);
            hotlineOpcoes.AddRange(ramais_desvios);
            hotlineOpcoes.AddRange(ConfigurationManager.rotas);
            if (!ConfigurationManager.identidadeNaLista(RamalEscolhido.destino_hotline, hotlineOpcoes)
                && RamalEscolhido.destino_hotline.tipo != "invalido")
            {
                hotlineOpcoes.Insert(Utils.getIndexToInsertRamais(hotlineOpcoes, RamalEscolhido.destino_hotline.indice), RamalEscolhido.destino_hotline);
            }
            // These list properties raise nothing on assignment, so the change is announced
            // explicitly.
            RaisePropertyChanged("hotlineOpcoes");
            desvioNaoAtendeOpcoes = new List<IdentidadeModel>();
            desvioNaoAtendeOpcoes.Add(ConfigurationManager.invalidoIdentidade);
            desvioNaoAtendeOpcoes.AddRange(ramais_desvios);
            desvioNaoAtendeOpcoes.AddRange(ConfigurationManager.grupoRamal);

            // Copied before either list receives its own missing destination, so an insertion into
            // one does not appear in the other.
            desvioOcupadoOpcoes = new List<IdentidadeModel>();
            desvioOcupadoOpcoes.AddRange(desvioNaoAtendeOpcoes);

            if (!ConfigurationManager.identidadeNaLista(RamalEscolhido.destino_desvio_nao_atende, desvioNaoAtendeOpcoes)
                && RamalEscolhido.destino_desvio_nao_atende.tipo != "invalido")
            {
                desvioNaoAtendeOpcoes.Insert(Utils.getIndexToInsertRamais(desvioNaoAtendeOpcoes, RamalEscolhido.destino_desvio_nao_atende.indice), RamalEscolhido.destino_desvio_nao_atende);
            }
            if (!ConfigurationManager.identidadeNaLista(RamalEscolhido.destino_desvio_ocupado, desvioOcupadoOpcoes)
                && RamalEscolhido.destino_desvio_ocupado.tipo != "invalido")
            {
                desvioOcupadoOpcoes.Insert(Utils.getIndexToInsertRamais(desvioOcupadoOpcoes, RamalEscolhido.destino_desvio_ocupado.indice), RamalEscolhido.destino_desvio_ocupado);
            }
            RaisePropertyChanged("desvioNaoAtendeOpcoes");
            RaisePropertyChanged("desvioOcupadoOpcoes");
            // Follow-me options are matched against destino_desvio_sempre.
            sigameOpcoes = new List<IdentidadeModel>();
            sigameOpcoes.Add(ConfigurationManager.invalidoIdentidade);
            sigameOpcoes.AddRange(ramais_desvios);
            sigameOpcoes.AddRange(ConfigurationManager.rotas);
            if (!ConfigurationManager.identidadeNaLista(RamalEscolhido.destino_desvio_sempre, sigameOpcoes)
                && RamalEscolhido.destino_desvio_sempre.tipo != "invalido")
            {
                sigameOpcoes.Insert(Utils.getIndexToInsertRamais(sigameOpcoes, RamalEscolhido.destino_desvio_sempre.indice), RamalEscolhido.destino_desvio_sempre);
            }
            RaisePropertyChanged("sigameOpcoes");
        }

        /// <summary>
        /// Reloads the extension list from ConfigurationManager and revalidates the selection. It
        /// then numbers indiceArray by position and swaps each destination for the object
        /// getIdentidadeObjeto returns. Reassigning the index re-runs its setter, refreshing
        /// RamalEscolhido, the snapshots and the option lists. That happens before the renumbering
        /// below, so those steps see the previous indiceArray values.
        /// </summary>
        private void Construtor()
        {
            Logger.Log("Construindo VM");
            Ramal = new List<RamalModel>();
            Ramal.AddRange(ConfigurationManager.ramaisAnalogicos);
            Ramal.AddRange(ConfigurationManager.ramaisDect);

            if (IndiceRamalEscolhido != null)
            {
                // Compares indice, the extension's own number, with the stored position. When no
                // extension has that number, the selection falls back to 0; for example, position
                // 3 with no extension whose indice is 3 resets to 0.
                if (Ramal.Where(x => x.indice == (int)IndiceRamalEscolhido).Count() == 0)
                {
                    IndiceRamalEscolhido = 0;
                }
                else {
                    // Self-assignment still runs the setter, which reloads everything derived from
                    // the selection.
                    IndiceRamalEscolhido = IndiceRamalEscolhido;
                }
            }


            int ramalIndex = 0;
            foreach (RamalModel ramal in Ramal)
            {
                // Positions follow list order, analog first: with 2 analog and 1 DECT extension,
                // indiceArray becomes 0, 1 and 2. Copy targets and destination filtering match on
                // this value.
                ramal.indiceArray = ramalIndex++;
                ramal.destino_hotline = ConfigurationManager.getIdentidadeObjeto(ramal.destino_hotline);
                ramal.destino_desvio_nao_atende = ConfigurationManager.getIdentidadeObjeto(ramal.destino_desvio_nao_atende);
                ramal.destino_desvio_ocupado = ConfigurationManager.getIdentidadeObjeto(ramal.destino_desvio_ocupado);
                ramal.destino_desvio_sempre = ConfigurationManager.getIdentidadeObjeto(ramal.destino_desvio_sempre);
            }
            
            Sistema = ConfigurationManager.sistema;
        }

        /// <summary>
        /// An empty property name signals that every property changed, so all bindings re-read,
        /// including the lists that raise no notification of their own.
        /// </summary>
        public void Update()
        {
            this.Construtor();
            this.RaisePropertyChanged(string.Empty);
        }

        public RelayCommand FecharCopiarModal { get; private set; }
        public void FecharCopiarModalExec()
        {
            dlgCopiar.Close();
        }

        /// <summary>
        /// Returns the indice of the first trunk whose day, night or overflow attendant is this
        /// extension, but only when the extension has nao_perturbe set. Otherwise, or with no
        /// match, it returns -1. Because nao_perturbe is checked inside the loop, any extension
        /// without it always gets -1.
        /// </summary>
        private static int indice_tronco_ramal_atendedor(RamalModel ramal)
        {
            foreach (TroncoModel tronco in ConfigurationManager.troncos)
            {
                if (ramal.nao_perturbe)
                {
                    if (ramal.ehIgualIdentidade(tronco.atendedor_diurno)
                        || ramal.ehIgualIdentidade(tronco.atendedor_noturno)
                        || ramal.ehIgualIdentidade(tronco.atendedor_transbordo))
                    {
                        return tronco.indice;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Fills the static erros list and returns true only when it ends empty. With -1 every
        /// extension is checked; otherwise only the one whose indice matches indice_ramal. A
        /// non-empty password shorter than tamanho_senha_ramais fails, while an empty one passes.
        /// nao_perturbe fails on a trunk attendant, and permite_acoplamento_direto needs a
        /// password. No destination may satisfy ramalEhPorteiro or ramalEhAlarme.
        /// </summary>
        public static bool validaCampos(List<RamalModel> ramais, int indice_ramal)
        {
            erros = new List<string>();
            int indice = 0;
            if (indice_ramal != -1)
            {
                for (int ramalIndex = 0; ramalIndex < ramais.Count; ramalIndex++)
                {
                    // Matches indice against the argument through their string forms. The last
                    // match wins, and with no match indice stays 0, so the first extension is
                    // checked.
                    if (ramais[ramalIndex].indice.ToString() == indice_ramal.ToString())
                    {
                        indice = ramalIndex;
                    }
                }

                // For example, with tamanho_senha_ramais at 4, passwords of length 1 to 3 fail,
                // while lengths 0 and 4 or more pass.
                if (ramais[indice].senha.Length > 0 && ramais[indice].senha.Length < ConfigurationManager.sistema.tamanho_senha_ramais)
                {
                    erros.Add("A senha do Ramal [u][b]" + ramais[indice].nome + "[/b][/u] deve ter [color=DarkRed][b]" + ConfigurationManager.sistema.tamanho_senha_ramais.ToString() + "[/b][/color] caracteres!");
                }
                int indiceTronco = indice_tronco_ramal_atendedor(ramais[indice]);
                // The trunk index is zero-based, so trunk 0 is reported as "Linha 1".
                if (indiceTronco != -1)
                {
                    erros.Add("O Ramal [u][b]" + ramais[indice].nome
                        + "[/b][/u] não pode ser programado com "
                        + System.Environment.NewLine
                        + " não perturbe por ser atendedor da [u][b]Linha "
                        + (indiceTronco + 1).ToString() + "[/b][/u].");
                }
                if (ramais[indice].permite_acoplamento_direto && ramais[indice].senha.Length == 0)
                {
                    erros.Add("É necessário configurar senha no Ramal [u][b]" + ramais[indice].nome + "[/b][/u] para ativar o Acoplamento direto (Ramal Internet).");
                }

                // When ramalEhPorteiro is true, the destination is resolved and cast to RamalModel
                // for its name. The cast assumes that check only matches extensions.
                if (ConfigurationManager.ramalEhPorteiro(ramais[indice].destino_desvio_nao_atende))
                {
                    RamalModel ramal = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramais[indice].destino_desvio_nao_atende);
                    erros.Add("O Ramal [u][b]" + ramal.nome + "[/b][/u] não pode ser configurado como desvio se não atende no ramal [u][b]" + ramais[indice].nome + "[/b][/u] por ser porteiro.");
                }
                if (ConfigurationManager.ramalEhPorteiro(ramais[indice].destino_desvio_ocupado))
                {
                    RamalModel ramal = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramais[indice].destino_desvio_ocupado);
                    erros.Add("O Ramal [u][b]" + ramal.nome + "[/b][/u] não pode ser configurado como desvio se ocupado no ramal [u][b]" + ramais[indice].nome + "[/b][/u] por ser porteiro.");
                }
                if (ConfigurationManager.ramalEhPorteiro(ramais[indice].destino_desvio_sempre))
                {
                    RamalModel ramal = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramais[indice].destino_desvio_sempre);
                    erros.Add("O Ramal [u][b]" + ramal.nome + "[/b][/u] não pode ser configurado como desvio sempre no ramal [u][b]" + ramais[indice].nome + "[/b][/u] por ser porteiro.");
                }
                if (ConfigurationManager.ramalEhPorteiro(ramais[indice].destino_hotline))
                {
                    RamalModel ramal = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramais[indice].destino_hotline);
                    erros.Add("O Ramal [u][b]" + ramal.nome + "[/b][/u] não pode ser configurado como hotline no ramal [u][b]" + ramais[indice].nome + "[/b][/u] por ser porteiro.");
                }

                // The same four destinations are then checked against ramalEhAlarme with the same
                // cast.
                if (ConfigurationManager.ramalEhAlarme(ramais[indice].destino_desvio_nao_atende))
                {
                    RamalModel ramal = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramais[indice].destino_desvio_nao_atende);
                    erros.Add("O Ramal [u][b]" + ramal.nome + "[/b][/u] não pode ser configurado como desvio se não atende no ramal [u][b]" + ramais[indice].nome + "[/b][/u] por ser zona de alarme.");
                }
                if (ConfigurationManager.ramalEhAlarme(ramais[indice].destino_desvio_ocupado))
                {
                    RamalModel ramal = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramais[indice].destino_desvio_ocupado);
                    erros.Add("O Ramal [u][b]" + ramal.nome + "[/b][/u] não pode ser configurado como desvio se ocupado no ramal [u][b]" + ramais[indice].nome + "[/b][/u] por ser zona de alarme.");
                }
                if (ConfigurationManager.ramalEhAlarme(ramais[indice].destino_desvio_sempre))
                {
                    RamalModel ramal = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramais[indice].destino_desvio_sempre);
                    erros.Add("O Ramal [u][b]" + ramal.nome + "[/b][/u] não pode ser configurado como desvio sempre no ramal [u][b]" + ramais[indice].nome + "[/b][/u] por ser zona de alarme.");
                }
                if (ConfigurationManager.ramalEhAlarme(ramais[indice].destino_hotline))
                {
                    RamalModel ramal = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramais[indice].destino_hotline);
                    erros.Add("O Ramal [u][b]" + ramal.nome + "[/b][/u] não pode ser configurado como hotline no ramal [u][b]" + ramais[indice].nome + "[/b][/u] por ser zona de alarme.");
                }
                
                

            }
            else
            {
                // Applies the same checks to every extension and accumulates all messages, so one
                // call can report problems on several extensions at once.
                foreach (RamalModel ramal in ramais)
                {

                    if (ramal.senha.Length > 0 && ramal.senha.Length < ConfigurationManager.sistema.tamanho_senha_ramais)
                    {
                        erros.Add("A senha do Ramal [u][b]" + ramal.nome + "[/b][/u] deve ter [color=DarkRed][b]" + ConfigurationManager.sistema.tamanho_senha_ramais.ToString() + "[/b][/color] caracteres!");
                    }
                    
                    int indiceTronco = indice_tronco_ramal_atendedor(ramal);
                    if (indiceTronco != -1)
                    {
                        erros.Add("O Ramal [u][b]" + ramal.nome 
                            + "[/b][/u] não pode ser programado com " 
                            + System.Environment.NewLine 
                            + " não perturbe por ser atendedor da [u][b]Linha " 
                            + (indiceTronco + 1).ToString() + "[/b][/u].");
                    }

                    if (ramal.permite_acoplamento_direto && ramal.senha.Length == 0)
                    {
                        erros.Add("É necessário configurar senha no Ramal [u][b]" + ramal.nome + "[/b][/u] para ativar o Acoplamento direto (Ramal Internet).");
                    }

                    if (ConfigurationManager.ramalEhPorteiro(ramal.destino_desvio_nao_atende))
                    {
                        RamalModel destino = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramal.destino_desvio_nao_atende);
                        erros.Add("O Ramal [u][b]" + destino.nome + "[/b][/u] não pode ser configurado como desvio se não atende no ramal [u][b]" + ramal.nome + "[/b][/u] por ser porteiro.");
                    }
                    if (ConfigurationManager.ramalEhPorteiro(ramal.destino_desvio_ocupado))
                    {
                        RamalModel destino = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramal.destino_desvio_ocupado);
                        erros.Add("O Ramal [u][b]" + destino.nome + "[/b][/u] não pode ser configurado como desvio se ocupado no ramal [u][b]" + ramal.nome + "[/b][/u] por ser porteiro.");
                    }
                    if (ConfigurationManager.ramalEhPorteiro(ramal.destino_desvio_sempre))
                    {
                        RamalModel destino = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramal.destino_desvio_sempre);
                        erros.Add("O Ramal [u][b]" + destino.nome + "[/b][/u] não pode ser configurado como desvio sempre no ramal [u][b]" + ramal.nome + "[/b][/u] por ser porteiro.");
                    }
                    if (ConfigurationManager.ramalEhPorteiro(ramal.destino_hotline))
                    {
                        RamalModel destino = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramal.destino_hotline);
                        erros.Add("O Ramal [u][b]" + destino.nome + "[/b][/u] não pode ser configurado como hotline no ramal [u][b]" + ramal.nome + "[/b][/u] por ser porteiro.");
                    }

                    if (ConfigurationManager.ramalEhAlarme(ramal.destino_desvio_nao_atende))
                    {
                        RamalModel destino = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramal.destino_desvio_nao_atende);
                        erros.Add("O Ramal [u][b]" + destino.nome + "[/b][/u] não pode ser configurado como desvio se não atende no ramal [u][b]" + ramal.nome + "[/b][/u] por ser zona de alarme.");
                    }
                    if (ConfigurationManager.ramalEhAlarme(ramal.destino_desvio_ocupado))
                    {
                        RamalModel destino = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramal.destino_desvio_ocupado);
                        erros.Add("O Ramal [u][b]" + destino.nome + "[/b][/u] não pode ser configurado como desvio se ocupado no ramal [u][b]" + ramal.nome + "[/b][/u] por ser zona de alarme.");
                    }
                    if (ConfigurationManager.ramalEhAlarme(ramal.destino_desvio_sempre))
                    {
                        RamalModel destino = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramal.destino_desvio_sempre);
                        erros.Add("O Ramal [u][b]" + destino.nome + "[/b][/u] não pode ser configurado como desvio sempre no ramal [u][b]" + ramal.nome + "[/b][/u] por ser zona de alarme.");
                    }
                    if (ConfigurationManager.ramalEhAlarme(ramal.destino_hotline))
                    {
                        RamalModel destino = (RamalModel)ConfigurationManager.getIdentidadeObjeto(ramal.destino_hotline);
                        erros.Add("O Ramal [u][b]" + destino.nome + "[/b][/u] não pode ser configurado como hotline no ramal [u][b]" + ramal.nome + "[/b][/u] por ser zona de alarme.");
                    }
                }
            }

            if (erros.Count > 0)
            {

                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps validaCampos for the UI. On failure it joins the static erros into one dialog,
        /// each prefixed with "-" and ending in a newline, and returns false.
        /// </summary>
        private bool validaCamposLocal(List<RamalModel> ramais, int indice_ramal)
        {
            if (!validaCampos(ramais, indice_ramal))
            {

                string msg = "";
                foreach (string erro in erros)
                {
                    msg += "-" + erro + System.Environment.NewLine;
                }
                ModernDialog.ShowMessage(msg, "erro", MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        public RelayCommand SalvarProgramacao { get; private set; }
        /// <summary>
        /// Always validates all extensions, not only the selected one, and saves synchronously on
        /// the calling thread. OK notifies and calls Update so the view reloads. Error shows the
        /// shared message and clears it, and other results do nothing.
        /// </summary>
        public void SalvarProgramacaoExec()
        {
            if (!validaCamposLocal(Ramal, -1))
            {
                return;
            }

            switch (ConfigurationManager.ramalProgramacaoSalvaProgramacao()){
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação de ramal salva."

                    });
                    this.Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "Erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }
            
        }

        public RelayCommand CopiarConfiguracoes { get; private set; }
        /// <summary>
        /// Copies the checked setting groups from the selected extension into each target listed in
        /// ramaisCopiar, then closes the copy dialog. It needs both a checked option and a
        /// non-empty target list; otherwise it shows a warning and the dialog stays open.
        /// </summary>
        public void CopiarConfiguracoesExec()
        {
            MessageBoxButton botoes = MessageBoxButton.OK;
            if (!itensCopiar.Contains(true))
            {
                ModernDialog.ShowMessage("Selecione uma ou mais opções de cópia!", "Aviso", botoes);
                return;
            }
            if (ramaisCopiar == null ||  ramaisCopiar.Length == 0)
            {
                ModernDialog.ShowMessage("Selecione um ou mais ramais destino!", "Aviso", botoes);
                return;
            }
            // ramaisCopiar is a comma-separated list of indiceArray values compared as exact
            // strings. For example, "1,4" copies to positions 1 and 4, while an entry with a space
            // such as " 4" matches nothing.
            string[] ramaisSelecionados = ramaisCopiar.Split(',');
            foreach (RamalModel ramal in Ramal)
            {
                if (ramaisSelecionados.Contains(ramal.indiceArray.ToString()))
                {
                    // Takes the target first and the source second, with the six flags choosing
                    // which groups are copied.
                    ConfigurationManager.copyValuesRamais(ramal, RamalEscolhido, itensCopiar);
                }
            }
            dlgCopiar.Close();
            Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
            {
                Title = "Sucesso",
                ImageUrl = null,
                Message = "Programações selecionadas copiadas."

            });
        }

        public RelayCommand AbrirCopiarModal { get; private set; }
        /// <summary>
        /// Clears the previous target list, so a new dialog starts with no targets selected.
        /// </summary>
        public void AbrirCopiarModalExec()
        {
            ramaisCopiar = "";
            dlgCopiar = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Copiar Configurações do Ramal " + RamalEscolhido.nome,
                Content = new Pages.Ramal.PCopiarProgramacoesRamal(),
                Height = 400,
                Width = 500,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            dlgCopiar.ShowDialog();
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

        public List<RamalModel> RamalCopiar
        {
            get
            {
                return _ramalCopiar;
            }
            set
            {
                _ramalCopiar = value;
            }
        }

        public RamalModel RamalEscolhido
        {
            get
            {
                return _ramalEscolhido;
            }
            set
            {
                _ramalEscolhido = value;
                this.RaisePropertyChanged("RamalEscolhido");
            }
        }
        
        /// <summary>
        /// Typed as object so a view can bind it directly, and a non-null value must be a boxed int
        /// or the casts throw. Null is ignored, and values above ConfigurationManager.ramais.Count
        /// become 0. Each accepted value records the snapshots, selects the extension, derives its
        /// type flags, rebuilds the copy targets and then the destination lists. That order matters
        /// because the destination lists read RamalEscolhido.
        /// </summary>
        public object IndiceRamalEscolhido
        {
            get
            {
                return _IndiceRamalEscolhido;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                if ((int)value > ConfigurationManager.ramais.Count())
                {
                    this._IndiceRamalEscolhido = 0;
                }
                else
                {
                    this._IndiceRamalEscolhido = value;
                }

                // original comes from a clone of the entry in ramaisOriginal. editado is built
                // from the live entry in ramais without cloning. Both hold the public instance
                // members declared on the model type itself.
                RamalSendoEditado.original = new Dictionary<string, Object>(((RamalModel)ConfigurationManager.ramaisOriginal[(int)this._IndiceRamalEscolhido].Clone()).AsDictionary(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly));
                RamalSendoEditado.editado = new Dictionary<string, Object>(ConfigurationManager.ramais[(int)this._IndiceRamalEscolhido].AsDictionary(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly));
                this.RaisePropertyChanged("IndiceRamalEscolhido");
                List<RamalModel> ramais = new List<RamalModel>(ConfigurationManager.ramais);
                // Reads the selection from ConfigurationManager.ramais, not from Ramal. The list
                // is copied, but the model object it returns is the same shared instance.
                RamalEscolhido = ramais[(int)this._IndiceRamalEscolhido]; 

                ehRamalAnalogico = ConfigurationManager.ramaisAnalogicos.Contains(RamalEscolhido);
                // Only analog extensions at posicao 0 or 1 qualify; a DECT extension at posicao 0
                // gives false.
                EhRamalAcoplamentoDireto = (RamalEscolhido.posicao == 0 || RamalEscolhido.posicao == 1) && ehRamalAnalogico;

                // Every extension except the selected one, matched by indiceArray, becomes a
                // candidate copy target.
                RamalCopiar = new List<RamalModel>();
                RamalCopiar.AddRange(ConfigurationManager.ramaisAnalogicos);
                RamalCopiar.AddRange(ConfigurationManager.ramaisDect);

                foreach (RamalModel ramal in RamalCopiar.ToList())
                {
                    if (ramal.indiceArray == (int)IndiceRamalEscolhido)
                    {
                        RamalCopiar.Remove(ramal);
                    }
                }
                this.atualizaOpcoesDesvios();
            }

        }

        public List<ComboDescObject> atenuacaoBinaOpcoes
        {
            get
            {
                return _atenuacaoBinaOpcoes;
            }
            set
            {
                _atenuacaoBinaOpcoes = value;
            }

        }

        public List<IdentidadeModel> hotlineOpcoes
        {
            get
            {
                return _hotlineOpcoes;
            }
            set
            {
                _hotlineOpcoes = value;
            }

        }

        public List<ComboDescObject> hotlineImediatoOpcoes
        {
            get
            {
                return _hotlineImediatoOpcoes;
            }
            set
            {
                _hotlineImediatoOpcoes = value;
            }

        }

        public List<IdentidadeModel> desvioNaoAtendeOpcoes
        {
            get
            {
                return _desvioNaoAtendeOpcoes;
            }
            set
            {
                _desvioNaoAtendeOpcoes = value;
            }

        }

        public List<IdentidadeModel> desvioOcupadoOpcoes
        {
            get
            {
                return _desvioOcupadoOpcoes;
            }
            set
            {
                _desvioOcupadoOpcoes = value;
            }

        }

        public List<IdentidadeModel> desvioSempreOpcoes
        {
            get
            {
                return _desvioSempreOpcoes;
            }
            set
            {
                _desvioSempreOpcoes = value;
            }
        }
        public List<IdentidadeModel> sigameOpcoes
        {
            get
            {
                return _sigameOpcoes;
            }
            set
            {
                _sigameOpcoes = value;
            }
        }

        public List<ComboDescObject> tempoRetencaoChamada
        {
            get
            {
                return _tempoRetencaoChamada;
            }
            set
            {
                _tempoRetencaoChamada = value;
            }
        }
        
        public List<ComboDescObject> tempoFlash
        {
            get
            {
                return _tempoFlash;
            }
            set
            {
                _tempoFlash = value;
            }
        }

        public List<ComboDescObject> tempoRechamadaRamal
        {
            get
            {
                return _tempoRechamadaRamal;
            }
            set
            {
                _tempoRechamadaRamal = value;
            }
        }

        public List<ComboDescObject> tempoRechamadaLinha
        {
            get
            {
                return _tempoRechamadaLinha;
            }
            set
            {
                _tempoRechamadaLinha = value;
            }
        }

        public List<ComboDescObject> tempoRamaisEconomicos
        {
            get
            {
                return _tempoRamaisEconomicos;
            }
            set
            {
                _tempoRamaisEconomicos = value;
            }
        }

        public List<ComboDescObject> toquesDesvioNaoAtende
        {
            get
            {
                return _toquesDesvioNaoAtende;
            }
            set
            {
                _toquesDesvioNaoAtende = value;
            }
        }

        public List<ComboDescObject> rotaAutomaticaCombo
        {
            get
            {
                return _rotaAutomaticaCombo;
            }
            set
            {
                _rotaAutomaticaCombo = value;
            }

        }

        /// <summary>
        /// Raises notification so views can react when the selected extension changes between
        /// analog and DECT.
        /// </summary>
        public bool ehRamalAnalogico
        {
            get
            {
                return _ehRamalAnalogico;
            }
            set
            {
                _ehRamalAnalogico = value;
                this.RaisePropertyChanged("ehRamalAnalogico");
            }
        }

        public bool EhRamalAcoplamentoDireto
        {
            get
            {
                return _EhRamalAcoplamentoDireto;
            }
            set
            {
                _EhRamalAcoplamentoDireto = value;
                this.RaisePropertyChanged("EhRamalAcoplamentoDireto");
            }
        }

        public string ramaisCopiar
        {
            get
            {
                return _ramaisCopiar;
            }
            set
            {
                _ramaisCopiar = value;
            }
        }
        
        public List<bool> itensCopiar
        {
            get
            {
                return _itensCopiar;
            }
            set
            {
                _itensCopiar = value;
            }
        }
        
        public List<bool> itensPadrao
        {
            get
            {
                return _itensPadrao;
            }
            set
            {
                _itensPadrao = value;
            }
        }

        /// <summary>
        /// Writing any value discards it, runs Update and raises a second notification for all
        /// properties, so a binding that writes it forces a full reload.
        /// </summary>
        public string atualizaValores
        {
            get
            {
                return _atualizaValores;
            }
            set
            {
                this.Update(); this.RaisePropertyChanged(string.Empty);
            }
        }

        
        public string textoRamalSelecionado
        {
            get
            {
                return _textoRamalSelecionado;
            }
            set
            {
                _textoRamalSelecionado = value;
                this.RaisePropertyChanged("textoRamalSelecionado");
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
                this.RaisePropertyChanged("textoConfirmaModal");
            }
        }
        public string textoConfirmaModalOpcoes
        {
            get
            {
                return _textoConfirmaModalOpcoes;
            }
            set
            {
                _textoConfirmaModalOpcoes = value;
                this.RaisePropertyChanged("textoConfirmaModalOpcoes");
            }
        }
        /// <summary>
        /// Raises no change notification; the dialog openers set it before creating their window.
        /// </summary>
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

        /// <summary>
        /// Assigned from ConfigurationManager.sistema on each Construtor run, with notification.
        /// </summary>
        public SistemaModel Sistema
        {
            get
            {
                return _Sistema;
            }
            set
            {
                _Sistema = value;
                this.RaisePropertyChanged("Sistema");
            }
        }

        
    }   

    
}

/*
 * Edits the key programming of each TI entry held by ConfigurationManager. Construtor builds the
 * key-function choices and gives every TI its index and identity objects. Setting IndiceTI selects
 * one TI, rebuilds its ramal choices and snapshots its original and edited values into
 * TISendoEditada. Three commands open a ModernWindow kept in dlgProgPadrao, and the commands run
 * from there load defaults, undo, or send for either the selected TI or all TIs (-1), as chosen by
 * the flags the opener set. Saving and sending first run validaCampos, whose static erros list
 * validaCamposLocal reads right after, and sending runs on a background task that reports back on
 * the UI thread.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.Converters;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Pages.Ramal;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace ObroTia.ViewModel
{
    public class TITeclasViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the window opened last by one of the three opener methods. FecharModalExec,
        /// ProgramacaoPadraoExec and EnviaProgramacaoExec close it, so they need an opener to have
        /// run first.
        /// </summary>
        ModernWindow dlgProgPadrao;
        bool _opcaoProgPadraoTI;
        /// <summary>
        /// Shared by every instance. validaCampos replaces it with a new list on each call and
        /// validaCamposLocal reads it straight after, so those two steps must stay back to back.
        /// </summary>
        static public List<string> erros;
        bool _opcaoEnviaTIEscolhida;
        private List<RamalModel> _ramal;
        int _IndiceTI;
        private List<IdentidadeModel> _teclasOpcoes;
        private List<IdentidadeModel> _ramalOpcoes;
        string _dummy;
        string _textoTISelecionada;
        string _textoConfirmaModal;
        bool _programacaoPadrao;
        List<TIModel> _TIs;
        TIModel _TIselecionada;
        List<ComboDescObject> _modeloTIOpcoes;
        int _modeloSelecionado;

        #region ----Fechar Modal----
        public RelayCommand FecharModal
        {
            get; private set;
        }

        public void FecharModalExec()
        {
            dlgProgPadrao.Close();
        }
        #endregion
        public TITeclasViewModel()
        {
            FecharModal = new RelayCommand(() => { FecharModalExec(); }, () => { return (true); });
            AbrirModalProgPadrao = new RelayCommand(() => { AbrirModalProgPadraoExec(); }, () => { return (true); });
            ProgramacaoPadrao = new RelayCommand(() => { ProgramacaoPadraoExec(); }, () => { return (true); });
            AbreCancelaProgramacaoModal = new RelayCommand(() => { AbreCancelaProgramacaoModalExec(); }, () => { return (true); });
            SalvaProgramacao = new RelayCommand(() => { SalvaProgramacaoExec(); }, () => { return (true); });
            AbreEnviaProgramacao = new RelayCommand(() => { AbreEnviaProgramacaoExec(); }, () => { return (true); });
            EnviaProgramacao = new RelayCommand(() => { EnviaProgramacaoExec(); }, () => { return (true); });

            modeloTIOpcoes = new List<ComboDescObject>();
            modeloTIOpcoes.Add(new ComboDescObject(0, "730i"));
            modeloTIOpcoes.Add(new ComboDescObject(1, "830i"));

            // Order matters: Construtor must fill TIs before IndiceTI = 0, because the IndiceTI
            // setter indexes TIs[0] and ConfigurationManager.tiOriginal[0], so an empty TI list
            // throws here.
            Construtor();
            IndiceTI = 0;
            modeloSelecionado = 0;
        }

        #region ----Aplicar Programação Padrão----
        public RelayCommand AbrirModalProgPadrao
        {
            get; private set;
        }
        public void AbrirModalProgPadraoExec()
        {
            // Scope flag read by ProgramacaoPadraoExec, where true targets only the selected TI.
            // No line in this class sets it to false, so the all-TIs branch is reached only
            // through the public setter.
            opcaoProgPadraoTI = true;
            textoTISelecionada = "Para a TI de índice " + IndiceTI.ToString();
            textoConfirmaModal = "Confirma aplicar programação padrão?";
            // true makes ProgramacaoPadraoExec load the default programming. The undo opener sets
            // false so the same dialog undoes the edits instead.
            programacaoPadrao = true;
            dlgProgPadrao = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Aplicar Programação padrão Teclas TI",
                Content = new PProgPadraoTeclasTI(),
                Height = 300,
                Width = 420,
                ResizeMode = System.Windows.ResizeMode.NoResize,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
            };
            // ShowDialog blocks until dlgProgPadrao is closed, for example by FecharModal or at
            // the end of ProgramacaoPadraoExec.
            dlgProgPadrao.ShowDialog();
        }
        #endregion

        #region ----Abre o Enviar Programação----
        public RelayCommand AbreEnviaProgramacao
        {
            get; private set;
        }
        public void AbreEnviaProgramacaoExec()
        {
            // Scope flag for EnviaProgramacaoExec and its callback: true sends only the selected
            // TI and false sends all of them. It is reset to true each time this dialog opens.
            opcaoEnviaTIEscolhida = true;
            textoTISelecionada = "Da TI de índice " + IndiceTI.ToString();
            textoConfirmaModal = "Escolha o modo de envio";
            dlgProgPadrao = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Enviar Programações Teclas TI",
                Content = new PEnviarProgTI(),
                Height = 300,
                Width = 420,
                ResizeMode = System.Windows.ResizeMode.NoResize,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
            };
            dlgProgPadrao.ShowDialog();
        }
        #endregion

        #region ----Abre Cancela Programação----
        public RelayCommand AbreCancelaProgramacaoModal
        {
            get; private set;
        }
        /// <summary>
        /// Opens the same dialog as the default opener but with programacaoPadrao false, so
        /// confirming undoes the changes rather than loading defaults.
        /// </summary>
        public void AbreCancelaProgramacaoModalExec()
        {
            opcaoProgPadraoTI = true;
            textoTISelecionada = "Para a TI de índice " + IndiceTI.ToString();
            textoConfirmaModal = "Confirma desfazer alterações?";
            programacaoPadrao = false;
            dlgProgPadrao = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Desfazer Programação Teclas da TI",
                Content = new PProgPadraoTeclasTI(),
                Height = 300,
                Width = 420,
                ResizeMode = System.Windows.ResizeMode.NoResize,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
            };
            dlgProgPadrao.ShowDialog();
        }
        #endregion
        #region ----Programação padrão Cancela Programa----
        public RelayCommand ProgramacaoPadrao
        {
            get; private set;
        }
        public void ProgramacaoPadraoExec()
        {
            // -1 stands for all TIs, matching the "todas" message below. The single-TI branch
            // passes TISelecionada.indice, which Construtor set equal to the TI's position in TIs.
            if (opcaoProgPadraoTI) { ConfigurationManager.teclasTICarregaPadrao(programacaoPadrao, TISelecionada.indice); }
            else { ConfigurationManager.teclasTICarregaPadrao(programacaoPadrao, -1); }
            // Rebuilds TIs and the key choices from ConfigurationManager, keeps IndiceTI and
            // raises change notification for every property.
            Update(false);
            dlgProgPadrao.Close();
            if (programacaoPadrao)
            {
                // There are four message variants: default or undo, each for one TI (showing
                // IndiceTI) or for all TIs.
                string tempStr = (!opcaoProgPadraoTI) ? "Programação de Teclas de [u][b]todas[/b][/u] as TI´s alteradas para o valor padrão" : "Programações das Teclas da TI [u][b]" + IndiceTI.ToString() + "[/b][/u] alteradas para padrão.";
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = tempStr
                });
            }
            else
            {
                string tempStr = (!opcaoProgPadraoTI) ? "Programação de Teclas de [u][b]todas[/b][/u] as TI´s desfeitas" : "Programações das Teclas da TI [u][b]" + IndiceTI.ToString() + "[/b][/u] desfeitas.";
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = tempStr
                });
            }
        }
        #endregion

        #region ----Valida Campos----
        /// <summary>
        /// Adds one message per broken rule, for a TI whose ramal is a porteiro or an alarm zone,
        /// so a TI with both gets two messages. indice_ti is a position in listaTI, and -1 checks
        /// every TI. The messages cast ramal to RamalModel to read nome. Returns true only when
        /// erros ends empty.
        /// </summary>
        static public bool validaCampos(List<TIModel> listaTI, int indice_ti)
        {
            erros = new List<string>();
            if (indice_ti != -1)
            {
                if (ConfigurationManager.ramalEhPorteiro(listaTI[indice_ti].ramal))
                { erros.Add("O Ramal [b][u]" + ((RamalModel)listaTI[indice_ti].ramal).nome + "[/u][/b] não pode ser programado na TI [b][u]" + listaTI[indice_ti].indice.ToString() + "[/u][/b] por ser porteiro"); }
                if (ConfigurationManager.ramalEhAlarme(listaTI[indice_ti].ramal))
                { erros.Add("O Ramal [b][u]" + ((RamalModel)listaTI[indice_ti].ramal).nome + "[/u][/b] não pode ser programado na TI [b][u]" + listaTI[indice_ti].indice.ToString() + "[/u][/b] por ser zona de alarme"); }
            }
            else
                foreach (TIModel ti in listaTI)
                {
                    if (ConfigurationManager.ramalEhPorteiro(ti.ramal))
                    { erros.Add("O Ramal [b][u]" + ((RamalModel)ti.ramal).nome + "[/u][/b] não pode ser programado na TI [b][u]" + ti.indice.ToString() + "[/u][/b] por ser porteiro"); }
                    if (ConfigurationManager.ramalEhAlarme(ti.ramal))
                    { erros.Add("O Ramal [b][u]" + ((RamalModel)ti.ramal).nome + "[/u][/b] não pode ser programado na TI [b][u]" + ti.indice.ToString() + "[/u][/b] por ser zona de alarme"); }
                }
            if (erros.Count > 0) { return (false); } else { return (true); }
        }
        /// <summary>
        /// Joins every collected error into one dialog, each prefixed with "-" and ending in a
        /// newline, so two errors A and B show as "-A" and "-B" on separate lines. Returns false so
        /// callers stop before saving or sending.
        /// </summary>
        bool validaCamposLocal(List<TIModel> listaTI, int indice_ti)
        {
            if (!validaCampos(TIs, indice_ti))
            {
                string temp = "";
                foreach (string erro in erros)
                {
                    temp += "-" + erro + Environment.NewLine;
                }
                ModernDialog.ShowMessage(temp, "erro", MessageBoxButton.OK);
                return (false);
            }
            return (true);
        }
        #endregion

        public bool opcaoProgPadraoTI { get => _opcaoProgPadraoTI; set => _opcaoProgPadraoTI = value; }
        public bool opcaoEnviaTIEscolhida { get => _opcaoEnviaTIEscolhida; set => _opcaoEnviaTIEscolhida = value; }

        #region ----Envia Programação----
        public RelayCommand EnviaProgramacao
        {
            get; private set;
        }

        public void EnviaProgramacaoExec()
        {
            // On a validation failure the method returns before closing the dialog, so the dialog
            // stays open.
            if (opcaoEnviaTIEscolhida)
            {
                if (!validaCamposLocal(TIs, IndiceTI)) { return; };
                // The loading screen is shown before the task starts and is hidden only in
                // callback_EnviaProgramacao.
                ConfigurationManager.telaLoading(true);
                // The request runs on the thread pool and the continuation also runs off the UI
                // thread, which is why the callback goes through the Dispatcher.
                Task.Run(() =>
                { return (ConfigurationManager.teclasTIEnviaProgramacao(IndiceTI)); }).
                ContinueWith((antecedent) => callback_EnviaProgramacao(antecedent.Result));
            }
            else
            {
                if (!validaCamposLocal(TIs, -1)) { return; };
                ConfigurationManager.telaLoading(true);
                Task.Run(() =>
                { return (ConfigurationManager.teclasTIEnviaProgramacao(-1)); }).
                ContinueWith((antecedent) => callback_EnviaProgramacao(antecedent.Result));
            }
            // The dialog closes as soon as the send starts, and the result arrives later through
            // the callback.
            dlgProgPadrao.Close();
        }
        void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // Runs on the UI thread because it touches the loading screen, dialogs, notifications
            // and bindings.
            Application.Current.Dispatcher.Invoke(delegate
            {

                ConfigurationManager.telaLoading(false);
                // Any result other than OK or Error only hides the loading screen.
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        // Reads opcaoEnviaTIEscolhida when the reply arrives, not as it was when
                        // the send started.
                        string tempStr = opcaoEnviaTIEscolhida ? "Programações das Teclas da TI [u][b]" + IndiceTI.ToString() + "[/b][/u] enviadas para a central." : "Programação de Teclas de [u][b]todas[/b][/u] as TI´s enviadas para a central";
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = tempStr
                        });
                        Update(false);
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }
            });
        }
        #endregion Envia Programação

        #region ----Salva Programação----
        public RelayCommand SalvaProgramacao
        {
            get; private set;
        }

        /// <summary>
        /// Validates every TI, then saves synchronously on the UI thread, unlike sending. Nothing
        /// is saved if any TI fails validation.
        /// </summary>
        public void SalvaProgramacaoExec()
        {
            if (!validaCamposLocal(TIs, -1)) { return; }
            switch (ConfigurationManager.teclasTISalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação de Teclas da TI salva."
                    });
                    Update(false);
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }
        }
        #endregion ----Salva Programação----

        #region Init e Update
        /// <summary>
        /// Rebuilds the key-function choices in a fixed order. The invalid identity comes first,
        /// then the ramais, troncos, rotas, grupoRamal and porteiros lists, then eight single
        /// identities from ItaIdentidade to HabToqueGeralIdentidade.
        /// </summary>
        public void Construtor()
        {
            Logger.Log("Construindo VM");
            teclasOpcoes = new List<IdentidadeModel>();
            teclasOpcoes.Add(ConfigurationManager.invalidoIdentidade);
            teclasOpcoes.AddRange(ConfigurationManager.ramais);
            teclasOpcoes.AddRange(ConfigurationManager.troncos);
            teclasOpcoes.AddRange(ConfigurationManager.rotas);
            teclasOpcoes.AddRange(ConfigurationManager.grupoRamal);
            teclasOpcoes.AddRange(ConfigurationManager.porteiros);
            teclasOpcoes.Add(ConfigurationManager.ItaIdentidade);
            teclasOpcoes.Add(ConfigurationManager.HabCadeadoIdentidade);
            teclasOpcoes.Add(ConfigurationManager.ChefeSecretaria1Identidade);
            teclasOpcoes.Add(ConfigurationManager.ChefeSecretaria2Identidade);
            teclasOpcoes.Add(ConfigurationManager.InterfoneCS1Identidade);
            teclasOpcoes.Add(ConfigurationManager.InterfoneCS2Identidade);
            teclasOpcoes.Add(ConfigurationManager.BabyphoneIdentidade);
            teclasOpcoes.Add(ConfigurationManager.HabToqueGeralIdentidade);

            TIs = ConfigurationManager.ti;
            // Each TI's indice becomes its position, so the third TI gets 2. The single-TI calls
            // and validaCampos rely on index and position being equal.
            int i = 0;
            foreach (var ti in TIs)
            {
                ti.indice = i++;
                // ramal and every key funcao are replaced by what getIdentidadeObjeto returns, so
                // the IndiceTI setter's Remove and lookups work on those returned objects.
                ti.ramal = ConfigurationManager.getIdentidadeObjeto(ti.ramal);
                for (int j = 0; j < ti.teclas.Count; j++)
                {
                    ti.teclas[j].funcao = ConfigurationManager.getIdentidadeObjeto(ti.teclas[j].funcao);
                }
            }
        }

        /// <summary>
        /// Passing false keeps the selected index. Passing true resets it to 0, which reruns the
        /// IndiceTI setter and so also rebuilds ramalOpcoes and the TISendoEditada snapshots.
        /// </summary>
        public void Update(bool atualizaIndice)
        {
            Construtor();
            if (atualizaIndice)
                IndiceTI = 0;
            // An empty property name tells the bindings that every property changed.
            RaisePropertyChanged(string.Empty);
        }

        #endregion
        #region Get_Set
        public List<RamalModel> Ramal { get => _ramal; set => _ramal = value; }
        /// <summary>
        /// value must be a valid position in both TIs and ConfigurationManager.tiOriginal, or the
        /// list indexers throw.
        /// </summary>
        public int IndiceTI
        {
            get { return (_IndiceTI); }
            set
            {
                _IndiceTI = value;
                TISelecionada = TIs[_IndiceTI];
                // ramalOpcoes starts with the invalid identity and ramaisAnalogicos, then drops
                // any ramal held by another TI. A ramal is kept when both its indice and tipo
                // match the selected TI's ramal, so if the selected TI is on ramal 5, ramal 5
                // stays even when another TI also holds it.
                ramalOpcoes = new List<IdentidadeModel>();
                ramalOpcoes.Add(ConfigurationManager.invalidoIdentidade);
                ramalOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
                for (int i = 0; i < TIs.Count; i++)
                {
                    if (TIs[i].ramal.tipo != "invalido")
                    {
                        if (TIs[i].ramal.indice != TISelecionada.ramal.indice || TISelecionada.ramal.tipo != TIs[i].ramal.tipo)
                            ramalOpcoes.Remove(TIs[i].ramal);
                    }
                }
                // If the selected TI's own ramal is not found in the list, it is inserted at the
                // position Utils.getIndexToInsertRamais gives, so the current value is still
                // offered. An invalid ramal is skipped because the invalid identity is already
                // first.
                if (!ConfigurationManager.identidadeNaLista(TISelecionada.ramal, new List<IdentidadeModel>(ramalOpcoes))
                    && TISelecionada.ramal.tipo != "invalido")
                {
                    ramalOpcoes.Insert(Utils.getIndexToInsertRamais(ramalOpcoes, TISelecionada.ramal.indice), TISelecionada.ramal);
                }
                // Each selection change stores fresh dictionary copies of the original and the
                // edited TI in TISendoEditada.
                TISendoEditada.original = new Dictionary<string, object>(ConfigurationManager.tiOriginal[_IndiceTI].AsDictionary());
                TISendoEditada.editado = new Dictionary<string, object>(TIs[_IndiceTI].AsDictionary());
                RaisePropertyChanged(string.Empty);
            }
        }
        public List<IdentidadeModel> teclasOpcoes { get => _teclasOpcoes; set => _teclasOpcoes = value; }
        public List<IdentidadeModel> ramalOpcoes
        {
            get { return _ramalOpcoes; }
            set
            {
                _ramalOpcoes = value;
            }
        }
        /// <summary>
        /// Setting dummy ignores the value. Reassigning IndiceTI to itself reruns the setter above,
        /// rebuilding ramalOpcoes and the snapshots, and then TISelecionada notifies all of its
        /// properties.
        /// </summary>
        public string dummy
        {
            get { return (_dummy); }
            set
            {
                IndiceTI = IndiceTI;
                TISelecionada.RaisePropertyChanged(null);
            }
        }
        public string textoTISelecionada
        {
            get { return (_textoTISelecionada); }
            set
            { _textoTISelecionada = value; RaisePropertyChanged("textoTISelecionada"); }
        }
        public string textoConfirmaModal
        {
            get { return (_textoConfirmaModal); }
            set
            { _textoConfirmaModal = value; RaisePropertyChanged("textoConfirmaModal"); }
        }
        public bool programacaoPadrao { get => _programacaoPadrao; set => _programacaoPadrao = value; }
        public List<TIModel> TIs
        {
            get { return (_TIs); }
            set { _TIs = value; RaisePropertyChanged("TIs"); }
        }
        public TIModel TISelecionada
        {
            get { return (_TIselecionada); }
            set { _TIselecionada = value; RaisePropertyChanged("TISelecionada"); }
        }

        public List<ComboDescObject> modeloTIOpcoes
        {
            get { return (_modeloTIOpcoes); }
            set { _modeloTIOpcoes = value; }
        }
        public int modeloSelecionado
        {
            get { return (_modeloSelecionado); }
            set
            {
                _modeloSelecionado = value;
                RaisePropertyChanged("modeloSelecionado");
            }
        }
        #endregion
    }
}

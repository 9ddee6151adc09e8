/*
 * Backs the prefix-table screen. It exposes ConfigurationManager's prefix collection and lets the
 * user add, edit and delete prefixes and choose which ramais may use each one by day and by night.
 * Saving, sending and loading defaults are handed to ConfigurationManager. The add, edit and
 * ramais dialogs are ModernWindows kept in dlgEditar and opened with ShowDialog, so the closing
 * commands act on whichever dialog was opened last. Adding uses the current count as the new
 * indice, and deleting renumbers the rest 0..n-1, which keeps indices unique for the lookups by
 * indice. Operations that replace ConfigurationManager state end with Update, which rebuilds the
 * collections and notifies every binding.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.Model;
using ObroTia.Pages.Tronco;
using ObroTia.Resources;
using System;
using ObroTia.GrowlNotifications;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;

namespace ObroTia.ViewModel
{
    /// <summary>
    /// Implements IDataErrorInfo so WPF bindings can ask the indexer for per-property errors; only
    /// prefixoNovo and prefixoEdit are checked, both through validaPrefixo.
    /// </summary>
    public class TabelaPrefixosViewModel : ViewModelBase, IDataErrorInfo
    {
        public RelayCommand AbrirProgPadraoModal { get; private set; }
        public void AbrirProgPadraoModalExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            // Nothing changes unless the user picks OK; Cancel leaves the table as it is.
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", button) == MessageBoxResult.OK)
            {
                // Passing true loads the default programming, as the notification below reports;
                // AbreCancelaProgramacaoModalExec passes false to discard the altered programming
                // instead.
                ConfigurationManager.tabelaPrefixosCarregaPadrao(true);
                // Update re-reads Prefixos from ConfigurationManager, so the grid shows whatever
                // collection the load left there.
                Update();
                Utils.growlNotifications.AddNotification(new ObroTia.GrowlNotifications.Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão da Tabela de Prefixos aplicada."
                });

            }
        }
        public RelayCommand AbreCancelaProgramacaoModal { get; private set; }
        public void AbreCancelaProgramacaoModalExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", button) == MessageBoxResult.OK)
            {
                ConfigurationManager.tabelaPrefixosCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new ObroTia.GrowlNotifications.Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação da Tabela de Prefixos desfeita."
                });
               
            }
        }
        public RelayCommand EnviaProgramacao { get; private set; }
        public void EnviaProgramacaoExec()
        {
            // The loading screen goes up on the UI thread before the send starts and is taken down
            // in callback_EnviaProgramacao, whatever the result.
            ConfigurationManager.telaLoading(true);

            // The send runs on a thread-pool task so the UI stays responsive; the continuation
            // hands the task's result to the callback and also runs off the UI thread.
            Task.Run(() => ConfigurationManager.tabelaPrefixosEnviaProgramacao())
                .ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
            
        }
        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // Dispatcher.Invoke moves the work onto the UI thread, which the dialogs,
            // notifications and loading screen need because the continuation runs on a pool
            // thread.
            Application.Current.Dispatcher.Invoke(delegate
            {
                ConfigurationManager.telaLoading(false);
                // Any result other than OK and Error only hides the loading screen.
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new ObroTia.GrowlNotifications.Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Tabela de Prefixos enviada para a central."
                        });
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        // The shared error text is cleared once it has been shown.
                        ConfigurationManager.mensagemErroClear();
                        break;

                }
            });
        }
        public RelayCommand SalvaProgramacao { get; private set; }
        public void SalvaProgramacaoExec()
        {
            // Unlike EnviaProgramacao, saving runs synchronously on the UI thread; Update runs
            // only on success, so the reloaded table reflects what was saved.
            switch (ConfigurationManager.tabelaPrefixosSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new ObroTia.GrowlNotifications.Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação da Tabela de Prefixos salva."
                    });
                    Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }
        }

        public RelayCommand FecharEditarModal { get; private set; }
        public void FecharEditarModalExec()
        {
            
            // Closes whichever dialog is in dlgEditar; the add, edit and ramais dialogs all share
            // that field.
            dlgEditar.Close();
        }

        public RelayCommand CancelarEditarModal { get; private set; }
        public void CancelarEditarModalExec()
        {
            dlgEditar.Close();
        }

        /// <summary>
        /// Setting this property, with any value, re-runs atualizaObjetosTabelaPrefixos; the
        /// assigned value itself is not kept.
        /// </summary>
        public string dummy
        {
            get
            {
                return _dummy;
            }
            set
            {
                atualizaObjetosTabelaPrefixos();
            }
        }

        /// <summary>
        /// Reassigns each prefix's indice to itself. The value stays the same, so any effect comes
        /// from what PrefixoModel's indice setter does on assignment. Construtor and several
        /// handlers use the same self-assignment.
        /// </summary>
        private void atualizaObjetosTabelaPrefixos()
        {
            for (int i = 0; i < Prefixos.Count(); i++)
            {
                Prefixos[i].indice = Prefixos[i].indice;
            }
        }

        public RelayCommand AdicionarPrefixo { get; private set; }
        public void AdicionarPrefixoExec()
        {
            // Checked apart from validaPrefixo because that pattern accepts an empty string.
            if (prefixoNovo == "")
            {
                MessageBoxButton button = MessageBoxButton.OK;
                ModernDialog.ShowMessage("Prefixo inválido!", "Aviso", button);
                return;
            }

            // The Auxiliar limit is checked before the overall limit. The comparison uses the
            // exact casing 'Auxiliar', matching the option text in TipoPrefixoOpcoes.
            int totalAuxiliares = Prefixos.Where(x => x.tipo == "Auxiliar").Count();
            if (tipoprefixoNovo.Equals("Auxiliar") && totalAuxiliares == ConfigurationManager.MAX_PREFIXOS_AUXILIARES_COUNT)
            {
                ModernDialog.ShowMessage("A quantidade máxima de prefixos Auxiliares é " + ConfigurationManager.MAX_PREFIXOS_AUXILIARES_COUNT + "!", "Alerta", MessageBoxButton.OK);
                return;
            }

            // Refuses once the table holds MAX_PREFIXOS_COUNT prefixes; AbrirNovoPrefixoModalExec
            // makes the same check before opening the dialog.
            if (Prefixos.Count() == ConfigurationManager.MAX_PREFIXOS_COUNT)
            {

                ModernDialog.ShowMessage("A quantidade máxima de Prefixos é " + ConfigurationManager.MAX_PREFIXOS_COUNT + "!", "Alerta", MessageBoxButton.OK);
                return;
            }

            // The new indice is the current count, so three prefixes with indices 0–2 give 3. The
            // typed text fills both nome and expressao. Each ramais list starts as { -1 }, the
            // marker EditarRamaisExec skips as meaning no ramal.
            PrefixoModel novoPrefixo = new PrefixoModel
            {
                indice = Prefixos.Count() ,
                nome = prefixoNovo,
                expressao = prefixoNovo,
                tipo = tipoprefixoNovo,
                padrao = false,
                ramais_diurno = new List<int> { -1 },

                ramais_noturno = new List<int> { -1 },

                ramais_cadeado = new List<int> { -1 }
            };
            Prefixos.Add(novoPrefixo);
            UpdateIsAdicionarPrefixoEnabled();

            // If prefixes of this type already existed, the first of them becomes the source and
            // its ramais are copied to every other prefix of the type, the new one included. For
            // example, an existing DDD with diurno { 2, 7 } gives the new DDD { 2, 7 } instead of
            // { -1 }. Auxiliar, Liberado and Bloqueado are left alone by
            // verificaMesmoTipoAtribuiRamais.
            if (Prefixos.Where(x => x.tipo == tipoprefixoNovo).Count() > 1)
                verificaMesmoTipoAtribuiRamais(Prefixos.Where(x => x.tipo == tipoprefixoNovo).First());

            dlgEditar.Close();
        }

        public RelayCommand SalvarAcessoPrefixoRamais { get; private set; }
        public void SalvarAcessoPrefixoRamaisExec()
        {
            // Only diurno and noturno are rebuilt from the dialog's selected lists; ramais_cadeado
            // stays as it was.
            TabelaPrefixoEditando.ramais_diurno.Clear();
            TabelaPrefixoEditando.ramais_noturno.Clear();

            for (int i = 0; i < RamaisSelecionadosDiurno.Count(); i++)
            {
                // Stores each selected ramal's indice, which EditarRamaisExec later uses as a
                // position in Ramais; the Sort after each Add leaves the list in ascending order.
                TabelaPrefixoEditando.ramais_diurno.Add(RamaisSelecionadosDiurno[i].indice);
                TabelaPrefixoEditando.ramais_diurno.Sort();
            }
            for (int i = 0; i < RamaisSelecionadosNoturno.Count(); i++)
            {
                TabelaPrefixoEditando.ramais_noturno.Add(RamaisSelecionadosNoturno[i].indice);
                TabelaPrefixoEditando.ramais_noturno.Sort();
            }

            // An empty selection is stored as { -1 } rather than an empty list, the same no-ramal
            // form a new prefix starts with.
            if (TabelaPrefixoEditando.ramais_diurno.Count() == 0)
                TabelaPrefixoEditando.ramais_diurno.Add(-1);

            if (TabelaPrefixoEditando.ramais_noturno.Count() == 0)
                TabelaPrefixoEditando.ramais_noturno.Add(-1);

            // Spreads the new selection to the other prefixes of the same type before the dialog
            // closes.
            verificaMesmoTipoAtribuiRamais(TabelaPrefixoEditando);

            TabelaPrefixoEditando.indice = TabelaPrefixoEditando.indice;
            dlgEditar.Close();
            Utils.growlNotifications.AddNotification(new ObroTia.GrowlNotifications.Notification
            {
                Title = "Sucesso",
                ImageUrl = null,
                Message = "Ramais com Acesso ao prefixo [u][b]" + TabelaPrefixoEditando.tipo + "[/b][/u] salvos."
            });
        }

        /// <summary>
        /// Keeps prefixes of one type sharing the same diurno and noturno ramais. Auxiliar,
        /// Liberado and Bloqueado, compared case-insensitively, are exempt. Every other prefix of
        /// the source's type gets fresh copies of its lists. The copies matter because
        /// SalvarAcessoPrefixoRamaisExec clears and refills lists in place, and a shared list would
        /// change every prefix at once. Matching is by indice, so indices must be unique. Example:
        /// with DDD prefixes at indices 1 and 4, saving { 3, 5 } on 1 gives 4 new { 3, 5 } lists.
        /// </summary>
        private void verificaMesmoTipoAtribuiRamais(PrefixoModel prefixo)
        {
            if (prefixo.tipo.ToLower().Equals("auxiliar") || prefixo.tipo.ToLower().Equals("liberado") || prefixo.tipo.ToLower().Equals("bloqueado"))
                return;

            if (Prefixos.Where(x => (x.tipo == prefixo.tipo)).Count() > 1)
            {
                foreach (var item in Prefixos.Where(x => (x.tipo == prefixo.tipo)).ToList())
                {
                    if (prefixo.indice != item.indice)
                    {
                        item.ramais_diurno = new List<int>(prefixo.ramais_diurno);
                        item.ramais_noturno = new List<int>(prefixo.ramais_noturno);
                        item.indice = item.indice;
                    }
                }
            }
        }


        public RelayCommand<object> ExcluirPrefixo { get; private set; }
        public void ExcluirPrefixoExec(object indice)
        {
            // The command parameter must be a boxed int holding the prefix indice.
            Int32 indicePrefixo = (int)indice;

            MessageBoxButton button = MessageBoxButton.OKCancel;
            PrefixoModel prefixo = Prefixos.Where(x => x.indice == indicePrefixo).First();
            // The type name is read before removal so the confirmation and the notification can
            // show it.
            string tipoPrefixo = prefixo.tipo;
            if (ModernDialog.ShowMessage("Confirma excluir prefixo '" + tipoPrefixo + "'?", "Alerta", button).ToString() == "OK")
            {
                try
                {
                    Prefixos.Remove(prefixo);
                    UpdateIsAdicionarPrefixoEnabled();
                    // Renumbers the remaining prefixes 0..n-1 so indice matches position again.
                    // Removing indice 1 from 0,1,2 leaves 0,2, which become 0,1, so the next add
                    // gets 2 without a duplicate.
                    for (int i = 0; i < Prefixos.Count(); i++)
                    {
                        Prefixos[i].indice = i;
                    }
                    Utils.growlNotifications.AddNotification(new ObroTia.GrowlNotifications.Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Prefixo [u][b]" + tipoPrefixo + "[/b][/u] excluído."
                    });
                }
                catch (Exception e)
                {
                    // A failure during removal or renumbering is logged, and the success
                    // notification is not shown.
                    Logger.Log(e.ToString());
                }
            }
        }

        public RelayCommand<object> EditarPrefixo { get; private set; }
        public void EditarPrefixoExec(object indice)
        {
            // Edits go through the prefixoEdit and tipoPrefixoEdit copies, so the model only
            // changes if EditarPrefixoSalvaExec accepts them. Closing the dialog any other way
            // leaves the prefix untouched.
            TabelaPrefixoEditando = Prefixos.Where(x => x.indice == (int)indice).First();

            prefixoEdit = TabelaPrefixoEditando.expressao;
            tipoPrefixoEdit = TabelaPrefixoEditando.tipo;

            dlgEditar = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Editar Prefixo " + TabelaPrefixoEditando.tipo.ToString() + "  '" + TabelaPrefixoEditando.expressao + "'",
                Content = new PEditarPrefixo(),
                Height = 200,
                Width = 550,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // ShowDialog blocks until a command closes dlgEditar.
            dlgEditar.ShowDialog();
            
        }


        public RelayCommand EditarPrefixoSalva { get; private set; }
        public void EditarPrefixoSalvaExec()
        {
            if (prefixoEdit == "")
            {
                MessageBoxButton button = MessageBoxButton.OK;
                ModernDialog.ShowMessage("Prefixo inválido!", "Aviso", button);
                return;
            }
            // The Auxiliar limit applies only when the type changes to Auxiliar, since an existing
            // Auxiliar prefix is already counted. With the limit reached, changing a DDD to
            // Auxiliar is refused, while editing an Auxiliar prefix's expression goes through.
            if (tipoPrefixoEdit.Equals("Auxiliar") && !TabelaPrefixoEditando.tipo.Equals("Auxiliar"))
            {
                if (Prefixos.Where(x => x.tipo == "Auxiliar").Count() == ConfigurationManager.MAX_PREFIXOS_AUXILIARES_COUNT)
                {
                    ModernDialog.ShowMessage("A quantidade máxima de prefixos auxiliares é " + ConfigurationManager.MAX_PREFIXOS_AUXILIARES_COUNT + "!", "Alerta", MessageBoxButton.OK);
                    return;
                }
            }

            // Only expressao and tipo change; nome keeps the text given when the prefix was added.
            TabelaPrefixoEditando.expressao = prefixoEdit;
            TabelaPrefixoEditando.tipo = tipoPrefixoEdit;
            dlgEditar.Close();
        }

        public RelayCommand AbrirNovoPrefixoModal { get; private set; }
        public void AbrirNovoPrefixoModalExec()
        {
            // The add text is reset before the limit check, so it is empty even when the dialog is
            // refused.
            prefixoNovo = "";
            if (Prefixos.Count() == ConfigurationManager.MAX_PREFIXOS_COUNT)
            {
                ModernDialog.ShowMessage("A quantidade máxima de prefixos é " + ConfigurationManager.MAX_PREFIXOS_COUNT + "!", "Alerta", MessageBoxButton.OK);
                return;
            }

            dlgEditar = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Adicionar Prefixo ",
                Content = new PAdicionarPrefixo(),
                Height = 200,
                Width = 550,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            dlgEditar.ShowDialog();
        }

        public RelayCommand<object> EditarRamais { get; private set; }
        public void EditarRamaisExec(object indice)
        {

            TabelaPrefixoEditando = Prefixos.Where(x => x.indice == (int)indice).First();

            RamaisSelecionadosDiurno.Clear();
            // The available lists are rebuilt from ConfigurationManager.ramais each time and the
            // selected lists are emptied, so nothing from the previously edited prefix carries
            // over.
            RamaisDisponiveisDiurno = new ObservableCollection<RamalModel>(ConfigurationManager.ramais);

            RamaisSelecionadosNoturno.Clear();
            RamaisDisponiveisNoturno = new ObservableCollection<RamalModel>(ConfigurationManager.ramais);

            for (int i = 0; i < TabelaPrefixoEditando.ramais_diurno.Count(); i++)
            {
                // -1 marks no ramal and is skipped. Any other value is a position in Ramais, and
                // that entry moves from available to selected.
                if (TabelaPrefixoEditando.ramais_diurno[i] != -1)
                {
                    RamaisSelecionadosDiurno.Add(Ramais[TabelaPrefixoEditando.ramais_diurno[i]]);
                    RamaisDisponiveisDiurno.Remove(Ramais[TabelaPrefixoEditando.ramais_diurno[i]]);
                }
            }
            for (int i = 0; i < TabelaPrefixoEditando.ramais_noturno.Count(); i++)
            {
                if (TabelaPrefixoEditando.ramais_noturno[i] != -1)
                {
                    RamaisSelecionadosNoturno.Add(Ramais[TabelaPrefixoEditando.ramais_noturno[i]]);
                    RamaisDisponiveisNoturno.Remove(Ramais[TabelaPrefixoEditando.ramais_noturno[i]]);
                }
            }

            dlgEditar = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Acesso ao Prefixo '" + TabelaPrefixoEditando.tipo.ToString() + "'",
                Content = new PPrefixosAcessoRamais(),
                Height = 600,
                Width = 450,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            dlgEditar.ShowDialog();
        }



        /// <summary>
        /// The commands built with () =&gt; true are always enabled. The ones taking an object
        /// receive the command parameter, which their handlers cast to a prefix indice.
        /// </summary>
        public TabelaPrefixosViewModel()
        {
           
            AbrirProgPadraoModal = new RelayCommand(() => AbrirProgPadraoModalExec(), () => true);
            AbreCancelaProgramacaoModal = new RelayCommand(() => AbreCancelaProgramacaoModalExec(), () => true);

            EditarPrefixo = new RelayCommand<object>((indice) => EditarPrefixoExec(indice));

            EditarPrefixoSalva = new RelayCommand(() => EditarPrefixoSalvaExec(), () => true);

            FecharEditarModal = new RelayCommand(() => FecharEditarModalExec(), () => true);

            CancelarEditarModal = new RelayCommand(() => CancelarEditarModalExec(), () => true);

            AbrirNovoPrefixoModal = new RelayCommand(() => AbrirNovoPrefixoModalExec(), () => true);

            AdicionarPrefixo = new RelayCommand(() => AdicionarPrefixoExec(), () => true);

            ExcluirPrefixo = new RelayCommand<object>((indice) => ExcluirPrefixoExec(indice));

            EditarRamais = new RelayCommand<object>((indice) => EditarRamaisExec(indice));

            SalvarAcessoPrefixoRamais = new RelayCommand(() => SalvarAcessoPrefixoRamaisExec(), () => true);

            SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
            EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);

            tabelaOpcoes = new List<ComboDescObject>();
            tabelaOpcoes.Add(new ComboDescObject(0, "Nenhuma"));
            tabelaOpcoes.Add(new ComboDescObject(1, "Tabela 1"));
            tabelaOpcoes.Add(new ComboDescObject(2, "Tabela 2"));

            TipoPrefixoOpcoes = new List<ComboDescObject>();
            // These texts are the tipo strings the handlers compare against, such as 'Auxiliar'
            // for the limit checks and 'Liberado' and 'Bloqueado' in
            // verificaMesmoTipoAtribuiRamais.
            TipoPrefixoOpcoes.Add(new ComboDescObject(0, "Auxiliar"));
            TipoPrefixoOpcoes.Add(new ComboDescObject(1, "DDI"));
            TipoPrefixoOpcoes.Add(new ComboDescObject(2, "DDD"));
            TipoPrefixoOpcoes.Add(new ComboDescObject(3, "Celular DDD"));
            TipoPrefixoOpcoes.Add(new ComboDescObject(4, "Regional"));
            TipoPrefixoOpcoes.Add(new ComboDescObject(5, "Local"));
            TipoPrefixoOpcoes.Add(new ComboDescObject(6, "Celular Local"));
            TipoPrefixoOpcoes.Add(new ComboDescObject(7, "Liberado"));
            TipoPrefixoOpcoes.Add(new ComboDescObject(8, "Bloqueado"));
            // Default type for the add dialog, matching the first option.
            tipoprefixoNovo = "Auxiliar";

            // Construtor must run before UpdateIsAdicionarPrefixoEnabled, which counts Prefixos.
            Construtor();

            UpdateIsAdicionarPrefixoEnabled();
 
            // Help text for the prefix syntax; validaPrefixo accepts the same elements.
            textoExplicativo = 
                "Caracteres especiais de prefixos" + Environment.NewLine +
                        "-'0' a '9';" + Environment.NewLine +
                        "-'[' e ']': o que estiver contido dentro de '[]' representa uma escolha, por exemplo '[1234]' ou '[1,2,3,4]' ou '[1-4]' ou '[1-2,3-4]' pode ser o dígito 1, 2, 3 ou 4;" + Environment.NewLine +
                        "-'(' e ')': delimita a subexpressão da operadora, por exemplo '0(xx)45' representa todo DDD para o código de área 45 por qualquer operadora e sinaliza através de '()' a posição dos dígitos da operadora na expressão;" + Environment.NewLine +
                        "-'x': representa qualquer dígito numérico (0 a 9);" + Environment.NewLine +
                        "-'{' e '}': delimitam um intervalo, por exemplo '{1000-5999}' define todos os números com prefixos de 1000 a 5999, como por exemplo 21060006;" + Environment.NewLine +
                        "-';': separa múltiplas expressões em um mesmo prefixo, por exemplo '[1-5]x;9090;{6000-9999}' traduz em um prefixo iniciado com 1, 2, 3, 4 ou 5 seguido de um número qualquer OU o prefixo 9090 OU qualquer número com prefixo entre 6000 a 9999.";

        }
        /// <summary>
        /// Prefixos is the ConfigurationManager collection itself, not a copy, so adds, deletes and
        /// edits here change the shared table directly. Ramais and the available lists are new
        /// collections filled from ConfigurationManager.ramais. The constructor calls this, and so
        /// does Update after any reload.
        /// </summary>
        private void Construtor()
        {
            Logger.Log("Construindo VM");
            Ramais = new ObservableCollection<RamalModel>(ConfigurationManager.ramais);
            Prefixos = ConfigurationManager.tabelaPrefixos;
            Rotas = ConfigurationManager.getAllRotas();


            RamaisSelecionadosDiurno = new ObservableCollection<RamalModel>();
            RamaisDisponiveisDiurno = new ObservableCollection<RamalModel>(ConfigurationManager.ramais);
            RamaisSelecionadosNoturno = new ObservableCollection<RamalModel>();
            RamaisDisponiveisNoturno = new ObservableCollection<RamalModel>(ConfigurationManager.ramais);
            for (int i = 0; i < Prefixos.Count(); i++)
            {
                Prefixos[i].indice = Prefixos[i].indice;
            }


        }
        public void Update()
        {
            Construtor();
            UpdateIsAdicionarPrefixoEnabled();
            // MVVM Light treats an empty property name as all properties changed, so every binding
            // re-reads after the collections were replaced.
            RaisePropertyChanged(string.Empty);
        }
        public List<IdentidadeModel> Ramal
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

        public Object IndiceRamalEscolhido
        {
            get { return _IndiceRamalEscolhido; }
            set
            {
                _IndiceRamalEscolhido = value;
                RaisePropertyChanged("IndiceRamalEscolhido");
            }
        }

        public ObservableCollection<RamalModel> Ramais
        {
            get { return _Ramais; }
            set { _Ramais = value; }
        }

        public ObservableCollection<RamalModel> RamaisDisponiveisDiurno
        {
            get { return _RamaisDisponiveisDiurno; }
            set
            {
                _RamaisDisponiveisDiurno = value;
                RaisePropertyChanged("RamaisDisponiveisDiurno");

            }
        }
        public ObservableCollection<RamalModel> RamaisDisponiveisNoturno
        {
            get { return _RamaisDisponiveisNoturno; }
            set
            {
                _RamaisDisponiveisNoturno = value;
                RaisePropertyChanged("RamaisDisponiveisNoturno");

            }
        }
        public ObservableCollection<RamalModel> RamaisSelecionadosDiurno
        {
            get { return _RamaisSelecionadosDiurno; }
            set
            {
                _RamaisSelecionadosDiurno = value;
                RaisePropertyChanged("RamaisSelecionadosDiurno");
            }
        }
        public ObservableCollection<RamalModel> RamaisSelecionadosNoturno
        {
            get { return _RamaisSelecionadosNoturno; }
            set
            {
                _RamaisSelecionadosNoturno = value;
                RaisePropertyChanged("RamaisSelecionadosNoturno");
            }
        }

        public ObservableCollection<PrefixoModel> Prefixos
        {
            get
            {
                return _Prefixos;
            }
            set
            {
                _Prefixos = value;

                RaisePropertyChanged("Prefixos");
            }
        }

        /// <summary>
        /// Unlike prefixoEdit, this setter raises no change notification.
        /// </summary>
        public string prefixoNovo { get { return _prefixoNovo; } set { _prefixoNovo = value; } }

        public string prefixoEdit { get { return _prefixoEdit; } set { _prefixoEdit = value; RaisePropertyChanged("prefixoEdit"); } }
        public string tipoPrefixoEdit { get { return _tipoPrefixoEdit; } set { _tipoPrefixoEdit = value; } }
        public string tipoprefixoNovo { get { return _tipoprefixoNovo; } set { _tipoprefixoNovo = value; } }
        /// <summary>
        /// Takes a comma-separated list of positions in ConfigurationManager.ramais and moves each
        /// entry from available to selected. For example, "2,5," moves ramais 2 and 5, and the
        /// empty item after the last comma is skipped. Int16.Parse throws on an item that is not a
        /// number.
        /// </summary>
        public string ramaisDiurnoAdicionar
        {
            get
            {
                return _ramaisDiurnoAdicionar;
            }
            set
            {
                _ramaisDiurnoAdicionar = value;
                RaisePropertyChanged("ramaisDiurnoAdicionar");
                foreach (string item in _ramaisDiurnoAdicionar.Split(','))
                {
                    if (item != "")
                    {
                        RamaisSelecionadosDiurno.Add(ConfigurationManager.ramais[Int16.Parse(item)]);
                        RamaisDisponiveisDiurno.Remove(ConfigurationManager.ramais[Int16.Parse(item)]);
                    }
                }
            }
        }

        /// <summary>
        /// Same as ramaisDiurnoAdicionar, for the night lists.
        /// </summary>
        public string ramaisNoturnoAdicionar
        {
            get { return _ramaisNoturnoAdicionar; }
            set
            {
                _ramaisNoturnoAdicionar = value;
                RaisePropertyChanged("ramaisNoturnoAdicionar");
                foreach (string item in _ramaisNoturnoAdicionar.Split(','))
                {
                    if (item != "")
                    {
                        RamaisSelecionadosNoturno.Add(ConfigurationManager.ramais[Int16.Parse(item)]);
                        RamaisDisponiveisNoturno.Remove(ConfigurationManager.ramais[Int16.Parse(item)]);
                    }
                }
            }
        }




        /// <summary>
        /// Reverse of ramaisDiurnoAdicionar: each listed position moves from selected back to
        /// available.
        /// </summary>
        public string ramaisDiurnoRemover
        {
            get { return _ramaisDiurnoRemover; }
            set
            {
                _ramaisDiurnoRemover = value;
                RaisePropertyChanged("ramaisDiurnoRemover");
                foreach (string item in _ramaisDiurnoRemover.Split(','))
                {
                    if (item != "")
                    {
                        RamaisSelecionadosDiurno.Remove(ConfigurationManager.ramais[Int16.Parse(item)]);
                        RamaisDisponiveisDiurno.Add(ConfigurationManager.ramais[Int16.Parse(item)]);
                    }
                }
            }
        }

        /// <summary>
        /// Reverse of ramaisNoturnoAdicionar, for the night lists.
        /// </summary>
        public string ramaisNoturnoRemover
        {
            get { return _ramaisNoturnoRemover; }
            set
            {
                _ramaisNoturnoRemover = value;
                RaisePropertyChanged("ramaisNoturnoRemover");
                foreach (string item in _ramaisNoturnoRemover.Split(','))
                {
                    if (item != "")
                    {
                        RamaisSelecionadosNoturno.Remove(ConfigurationManager.ramais[Int16.Parse(item)]);
                        RamaisDisponiveisNoturno.Add(ConfigurationManager.ramais[Int16.Parse(item)]);
                    }
                }
            }
        }


        public List<RotaModel> Rotas { get { return _rotas; } set { _rotas = value; } }

        public PrefixoModel TabelaPrefixoEditando
        {
            get
            {
                return _TabelaPrefixoEditando;
            }

            set
            {
                _TabelaPrefixoEditando = value;
                RaisePropertyChanged("TabelaPrefixoEditando");
            }
        }

        public List<ComboDescObject> tabelaOpcoes
        {
            get
            {
                return _tabelaOpcoes;
            }

            set
            {
                _tabelaOpcoes = value;
            }
        }

        public List<ComboDescObject> TipoPrefixoOpcoes
        {
            get
            {
                return _TipoPrefixoOpcoes;
            }

            set
            {
                _TipoPrefixoOpcoes = value;
            }
        }


        /// <summary>
        /// Builds an alternation of the allowed elements. These are digit runs, bracket choices
        /// such as '[1-4]' or '[1,3-4]', two-character operator groups in parentheses such as
        /// '(xx)' or '(45)', 'x', '+', and brace ranges such as '{6000-9999}'. The outer pattern
        /// repeats elements and is anchored at both ends. Because of the outer '*', an empty string
        /// matches. Example: '0(xx)45' splits into '0', '(xx)' and '45'.
        /// </summary>
        private bool validaPrefixo(String prefixo)
        {
            //Cada regexp tem um ou mais grupos, ex.: '[0-9]+' tem o grupo '[0-9]' e o '+'
            //que deve ser cercado por '()' para uso do '|' como operador OR. No caso do
            //grupo '[0-9]' fica da seguinte forma: '([0-9]+)' 
            String c_NUMERO = "([0-9]+){1}";
            String c_COLCHETES = @"((\[[0-9]+\])|(\[[0-9]+-[0-9]+\])|(\[(([0-9]+)|([0-9]+-[0-9]+))((,[0-9]+)+|(,[0-9]+-[0-9]+)+)+\])){1}";
            String c_PARENTESES_CARACTER_ESPECIAL = "((\\(xx\\))|(\\(x(\\x5b[0-9]\\-[0-9]\\x5d)\\))|(\\((\\x5b[0-9]\\-[0-9]\\x5d)x\\))|(\\((\\x5b[0-9]\\-[0-9]\\x5d)(\\x5b[0-9]\\-[0-9]\\x5d)\\))|(\\(([0-9][0-9])\\))|(\\((x[0-9])\\))|(\\(([0-9]x)\\))){1}";
            String c_CARACTER_ESPECIAL = "x{1}";
            String c_MAIS = @"\+";
            String c_CHAVES = @"(\{[0-9]+-[0-9]+\}){1}";

            String regexp =
                c_NUMERO + "|" +
                    c_COLCHETES + "|" +
                    c_PARENTESES_CARACTER_ESPECIAL + "|" +
                    c_CARACTER_ESPECIAL + "|" +
                    c_MAIS + "|" +
                    c_CHAVES;
            // ';' is accepted only between two elements, so '[1-5]x;9090' passes as '[1-5]'
            // followed by 'x;9090', while a leading or trailing ';' fails.
            regexp = "^((" + regexp + ")|((" + regexp + ")(;(" + regexp + "))+))*$";
            Regex regex = new Regex(regexp);

            return regex.IsMatch(prefixo);
        }

        public bool PrefixoAddSemErro
        {
            get { return _PrefixoAddSemErro; }
            set
            {
                _PrefixoAddSemErro = value;
                RaisePropertyChanged("PrefixoAddSemErro");
            }
        }

        public bool PrefixoEditSemErro
        {
            get { return _PrefixoEditSemErro; }
            set
            {
                _PrefixoEditSemErro = value;
                RaisePropertyChanged("PrefixoEditSemErro");
            }
        }


        public string textoExplicativo
        {
            get
            {
                return _textoExplicativo;
            }
            set
            {
                _textoExplicativo = value;
                RaisePropertyChanged("textoExplicativo");
            }
        }

        /// <summary>
        /// Returns null, so no object-level error is reported; errors come only from the indexer.
        /// </summary>
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Called by WPF bindings that validate through IDataErrorInfo. Besides returning the
        /// message, it stores the result in PrefixoAddSemErro or PrefixoEditSemErro, whose setters
        /// raise change notifications. Any other property name returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "prefixoNovo")
                {
                    PrefixoAddSemErro = validaPrefixo(prefixoNovo);

                    if (!PrefixoAddSemErro)
                    {
                        return "Prefixo inválido!";
                    }
                }
                else if (columnName == "prefixoEdit")
                {
                    PrefixoEditSemErro = validaPrefixo(prefixoEdit);
                    if (!PrefixoEditSemErro)
                    {
                        return "Prefixo inválido!";
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// True while fewer than MAX_PREFIXOS_COUNT prefixes exist; refreshed on construction, in
        /// Update, and after each add and delete.
        /// </summary>
        private void UpdateIsAdicionarPrefixoEnabled()
        {
            IsAdicionarPrefixoEnabled = Prefixos.Count() < ConfigurationManager.MAX_PREFIXOS_COUNT;
        }

        public bool IsAdicionarPrefixoEnabled
        {
            get { return _IsAdicionarPrefixoEnabled; }
            set
            {
                _IsAdicionarPrefixoEnabled = value;
                RaisePropertyChanged("IsAdicionarPrefixoEnabled");
            }
        }

		/// <summary>
		/// Holds the dialog currently open. Each open command replaces it, and the close, cancel,
		/// add and save commands close it.
		/// </summary>
		private FirstFloor.ModernUI.Windows.Controls.ModernWindow dlgEditar;
        private String _dummy;
        private List<IdentidadeModel> _ramal;
        private Object _IndiceRamalEscolhido;
        private ObservableCollection<RamalModel> _Ramais;
        private ObservableCollection<RamalModel> _RamaisDisponiveisDiurno;
        private ObservableCollection<RamalModel> _RamaisDisponiveisNoturno;
        private ObservableCollection<RamalModel> _RamaisSelecionadosDiurno;
        private ObservableCollection<RamalModel> _RamaisSelecionadosNoturno;
        private ObservableCollection<PrefixoModel> _Prefixos;
        private String _prefixoNovo;
        private String _prefixoEdit;
        private String _tipoPrefixoEdit;
        private String _tipoprefixoNovo;
        private String _ramaisDiurnoAdicionar;
        private String _ramaisNoturnoAdicionar;
        private String _ramaisDiurnoRemover;
        private String _ramaisNoturnoRemover;
        private List<RotaModel> _rotas;
        private PrefixoModel _TabelaPrefixoEditando;
        private List<ComboDescObject> _tabelaOpcoes;
        private List<ComboDescObject> _TipoPrefixoOpcoes;
        private Boolean _PrefixoAddSemErro;
        private Boolean _PrefixoEditSemErro;
        private String _textoExplicativo;
        private Boolean _IsAdicionarPrefixoEnabled;
    }
}

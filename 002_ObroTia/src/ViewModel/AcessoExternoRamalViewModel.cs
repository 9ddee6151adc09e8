/*
 * Backs a screen where the user picks an extension from the combined analog and DECT lists and
 * sees, for each prefix in the configuration's prefix table, whether that extension is in the
 * prefix's day, night and lock lists. Setting IndiceRamalEscolhido rebuilds these rows, and
 * Update, dummy, the default and undo commands and extension-list changes all refresh by assigning
 * that property again. Save and send first check that every extension marked for lock in any
 * prefix has a password, collecting the messages in the static erros list. Saving runs on the
 * calling thread, while sending runs on a background task and returns to the UI dispatcher to
 * report.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using ObroTia.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Threading;
using FirstFloor.ModernUI.Windows.Controls;

namespace ObroTia.ViewModel
{
    public class AcessoExternoRamalViewModel : ViewModelBase
    {
        object _IndiceRamalEscolhido;
        ObservableCollection<AcessoExternoModel> _AcessoExterno;
        List<RamalModel> _ramal;
        List<PrefixoModel> _Prefixos;
        ModernWindow dlgProgPadrao;
        private bool _opcaoProgPadraoRamal;
        private bool _programacaoPadrao;
        private string _textoRamalSelecionado;
        private string _textoConfirmaModal;


        /// <summary>
        /// Every command's can-execute delegate returns true, so the buttons are never disabled.
        /// After the commands are created, the extension list is loaded and selection 0 is
        /// assigned, which also builds the first set of rows.
        /// </summary>
        public AcessoExternoRamalViewModel()
        {
            #region Funcões botões modal confirma

            this.FecharModal = new RelayCommand(
               () =>
               {
                   this.FecharModalExec();
               },
               () =>
               {
                   return true;
               });

            this.AbrirModalProgPadrao = new RelayCommand(
               () =>
               {
                   this.AbrirModalProgPadraoExec();
               },
               () =>
               {
                   return true;
               });

            this.ProgramacaoPadrao = new RelayCommand(
               () =>
               {
                   this.ProgramacaoPadraoExec();
               },
               () =>
               {
                   return true;
               });
            #endregion


            #region COMANDOS BOTÕES
            this.AbreCancelaProgramacaoModal = new RelayCommand(
               () =>
               {
                   this.AbreCancelaProgramacaoModalExec();
               },
               () =>
               {
                   return true;
               });

            this.SalvaProgramacao = new RelayCommand(
             () =>
             {
                 this.SalvaProgramacaoExec();
             },
             () =>
             {
                 return true;
             });

            this.EnviaProgramacao = new RelayCommand(
               () =>
               {
                   this.EnviaProgramacaoExec();
               },
               () =>
               {
                   return true;
               });
            #endregion


            this.Construtor();
            IndiceRamalEscolhido = 0;
        }

        /// <summary>
        /// Replaces Ramal with a new list holding analog extensions first and DECT ones after. The
        /// Ramal setter raises no change notification, so this path alone does not refresh a bound
        /// view; atualizaFXS raises it explicitly.
        /// </summary>
        public void Construtor()
        {
            Logger.Log("Construindo VM");
            //atualiza lista com ramais analógicos e dect
            Ramal = new List<RamalModel>();
            Ramal.AddRange(ConfigurationManager.ramaisAnalogicos);
            Ramal.AddRange(ConfigurationManager.ramaisDect);

        }

        public void Update()
        {
            try
            {
                Construtor();
                // Assigning the property to itself re-runs its setter, which re-reads the prefix
                // table and rebuilds every row from the current configuration.
                IndiceRamalEscolhido = IndiceRamalEscolhido;
            }
            catch (Exception ex)
            {
                Logger.Log(ex.ToString());
            }
        }
        /// <summary>
        /// Holds the selected extension's indice as a boxed int, and that value is matched against
        /// the prefix lists. The setter raises no notification for this property itself, only for
        /// Prefixos and AcessoExterno.
        /// </summary>
        public object IndiceRamalEscolhido
        {
            get
            {
                return _IndiceRamalEscolhido;
            }
            set
            {
                //pegar os prefixos
                Prefixos = ConfigurationManager.tabelaPrefixos.ToList();

                // A null selection is stored as 0, which is then unboxed to int for every lookup
                // below.
                _IndiceRamalEscolhido = (value == null) ? 0 : value;
                // The new collection is assigned, and its change notification raised, while it is
                // still empty. Each later Add raises the collection's own change event, so the
                // view still fills.
                AcessoExterno = new ObservableCollection<AcessoExternoModel>();
                foreach (PrefixoModel item in Prefixos)
                {
                    // Example: with selection 5 and a prefix whose day list is {3,5}, night list
                    // is empty and lock list is {5}, the row gets day true, night false and lock
                    // true, plus the prefix's index, expression and type.
                    AcessoExterno.Add(new AcessoExternoModel(
                        (int)_IndiceRamalEscolhido,
                        item.indice,
                        item.ramais_diurno.Contains((int)_IndiceRamalEscolhido),
                        item.ramais_noturno.Contains((int)_IndiceRamalEscolhido),
                        item.ramais_cadeado.Contains((int)_IndiceRamalEscolhido),
                        item.expressao,
                        item.tipo
                        ));
                }
            }
        }

        public ObservableCollection<AcessoExternoModel> AcessoExterno
        {
            get
            {
                return _AcessoExterno;
            }
            set
            {
                _AcessoExterno = value;
                RaisePropertyChanged("AcessoExterno");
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

        public List<PrefixoModel> Prefixos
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
        /// True when the extension's indice equals the current selection.
        /// </summary>
        bool ehRamalEscolhido(RamalModel x)
        {
            return x.indice == (int)IndiceRamalEscolhido;
        }

        #region coisales relacionadas com modal de confirmação
        public RelayCommand FecharModal { get; private set; }
        public void FecharModalExec()
        {
            dlgProgPadrao.Close();
        }

        public RelayCommand AbrirModalProgPadrao { get; private set; }
        /// <summary>
        /// Only OK changes anything: the configuration loads its default programming, Update
        /// reloads extensions and rows, and a success notification is shown. Cancel leaves
        /// everything as it was.
        /// </summary>
        public void AbrirModalProgPadraoExec()
        {
            var botoes = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", botoes) == MessageBoxResult.OK)
            {
                ConfigurationManager.acessoExternoRamalCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão da Acesso Externo Ramal aplicada."
                });
            }
        }

        public RelayCommand ProgramacaoPadrao { get; private set; }
        public void ProgramacaoPadraoExec()
        {

        }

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

        public string textoRamalSelecionado
        {
            get { return _textoRamalSelecionado; }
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
            set { _textoConfirmaModal = value; RaisePropertyChanged("textoConfirmaModal"); }
        }

        #endregion






        public RelayCommand AbreCancelaProgramacaoModal { get; private set; }
        /// <summary>
        /// Same flow as applying the default, but passes false to the loader, and the messages
        /// describe it as undoing unsaved changes.
        /// </summary>
        public void AbreCancelaProgramacaoModalExec()
        {
            var botoes = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", botoes) == MessageBoxResult.OK)
            {
                ConfigurationManager.acessoExternoRamalCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação da Acesso Externo Ramal desfeita."
                });
            }
        }


        //======= Validação de programação =========
        public static List<string> erros;

        //se o ramal está marcado para cadeado verifica se a senha é vazia, se está exibe mensagem de erro
        public static bool validaCampos(List<PrefixoModel> prefixos, List<RamalModel> ramais)
        {
            // Cleared on every call, so only the errors from this run remain.
            erros = new List<string>();
            foreach (PrefixoModel pre in prefixos)
            {
                foreach (RamalModel ram in ramais)
                {
                    // Checks every prefix against every extension. An extension with a null or
                    // empty password that sits in the lock lists of two prefixes produces two
                    // messages, and the [b] tags stay in the text.
                    if (pre.ramais_cadeado.Contains(ram.indice) && (string.IsNullOrEmpty(ram.senha)))
                    {
                        erros.Add("Para programar cadeado no ramal [b]" + ram.nome + "[/b], no prefixo [b]" + pre.tipo + "[/b] deve programar a senha no mesmo.");

                    }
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
        /// Validates the current prefixes and extensions. On failure it shows one dialog listing
        /// each error on its own line, prefixed with "-", and returns false so the caller stops.
        /// </summary>
        private bool validaCamposLocal()
        {
            if (!validaCampos(Prefixos, Ramal))
            {
                string msgErro = "";
                foreach (string erro in erros)
                {
                    msgErro += "-" + erro + Environment.NewLine;
                }

                ModernDialog.ShowMessage(msgErro, "erro", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        //=========== Envia/Salva progração na central ========
        public RelayCommand EnviaProgramacao { get; private set; }
        /// <summary>
        /// Validation runs on the UI thread before the loading screen appears. The send itself runs
        /// on a thread-pool task, and its continuation runs off the UI thread too, which is why the
        /// callback goes through the dispatcher.
        /// </summary>
        public void EnviaProgramacaoExec()
        {
            if (!validaCamposLocal())
            {
                return;
            }
            ConfigurationManager.telaLoading(true);
            Task.Run(() => ConfigurationManager.acessoExternoRamalEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
        }
        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // The loading screen is hidden first, whatever the result. Results other than OK and
            // Error only hide it and show nothing else.
            Application.Current.Dispatcher.Invoke(new Action(() =>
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
                                Message = "Programação da Acesso Externo enviada para a central."
                            });
                            break;
                        }
                    case ResultadoReq.Error:
                        {
                            ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                            // The stored message is cleared after it is shown, so a later error
                            // does not repeat it.
                            ConfigurationManager.mensagemErroClear();
                            break;
                        }
                }
            }));


        }

        public RelayCommand SalvaProgramacao { get; private set; }
        public void SalvaProgramacaoExec()
        {
            if (!validaCamposLocal())
            {
                return;
            }
            // Unlike sending, saving blocks the calling thread and shows no loading screen. Rows
            // are reloaded only when the save returns OK.
            switch (ConfigurationManager.acessoExternoRamalSalvaProgramacao())
            {

                case ResultadoReq.OK:
                    {
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Acesso Externo salva."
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

        //variavel para controlar alteração de combobox pela classe base central
        string _dummy;
        /// <summary>
        /// The getter returns the field, which this setter does not write. Assigning any value only
        /// re-runs the selection setter so the rows are rebuilt.
        /// </summary>
        public string dummy
        {
            get { return _dummy; }
            set
            {
                IndiceRamalEscolhido = IndiceRamalEscolhido;
            }
        }

        string _atualizaFXS;
        /// <summary>
        /// The assigned value is ignored. The extension list is rebuilt in the same order as
        /// Construtor, and then notifications for Ramal and IndiceRamalEscolhido let a bound combo
        /// box pick up the new list.
        /// </summary>
        public string atualizaFXS
        {
            get { return _atualizaFXS; }
            set
            {
                //atualiza lista com ramais analógicos e dect
                Ramal = new List<RamalModel>();
                Ramal.AddRange(ConfigurationManager.ramaisAnalogicos);
                Ramal.AddRange(ConfigurationManager.ramaisDect);
                // The null test always passes after construction, because the setter stores 0 in
                // place of null. Example: with selection 12 and no extension 12 in the new lists,
                // the selection becomes 0 and the rows are rebuilt. If 12 is still present, the
                // rows are left as they were.
                if (IndiceRamalEscolhido != null && Ramal.Where(x => x.indice == (int)IndiceRamalEscolhido).Count() == 0)
                {
                    IndiceRamalEscolhido = 0;
                }
                RaisePropertyChanged("Ramal");
                RaisePropertyChanged("IndiceRamalEscolhido");
            }
        }

     


    }
}

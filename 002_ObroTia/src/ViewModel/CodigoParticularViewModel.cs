/*
 * Backs the private-code screen: MeusCodigos holds the code entries read from
 * ConfigurationManager, and userOpcoes holds the extensions that may be chosen for them.
 * Construtor builds both, and Update reruns it and refreshes every binding after
 * ConfigurationManager reloads or saves data. The default/undo, save and send commands follow one
 * pattern: confirmation or validation first, then a ConfigurationManager call. Send runs on a
 * background task and reports back on the UI thread. Validation messages pass through the static
 * erros list filled by validaCampos.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ObroTia.ViewModel
{
    public class CodigoParticularViewModel : ViewModelBase
    {
        /// <summary>
        /// Static and recreated by each validaCampos call; validaCamposLocal reads it immediately
        /// afterwards, so it only reflects the latest validation.
        /// </summary>
        public static List<string> erros;
        private string _dummy;
        private ObservableCollection<CodigoParticularModel> _MeusCodigos;
        private List<IdentidadeModel> _userOpcoes;

        /// <summary>
        /// Each command forwards to its Exec method and can always execute; data is loaded last
        /// through Construtor.
        /// </summary>
        public CodigoParticularViewModel()
        {
            AbrirModalProgPadrao = new RelayCommand(
                () => { this.AbrirModalProgPadraoExec(); },
                () => true);

            CancelaProgramacao = new RelayCommand(
                () => { this.CancelaProgramacaoExec(); },
                () => true);

            SalvaProgramacao = new RelayCommand(
                () => { this.SalvaProgramacaoExec(); },
                () => true);

            EnviaProgramacao = new RelayCommand(
                () => { this.EnviaProgramacaoExec(); },
                () => true);

            this.Construtor();
        }

        public RelayCommand AbrirModalProgPadrao
        {
            get;
            private set;
        }

        public void AbrirModalProgPadraoExec()
        {
            MessageBoxButton btn = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", btn) == MessageBoxResult.OK)
            {
                // Passing true selects the default programming; the undo command below passes
                // false to the same method.
                ConfigurationManager.codigoParticularCarregaPadrao(true);
                this.Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão do Código Particular aplicada."
                });
            }
        }

        public RelayCommand CancelaProgramacao
        {
            get;
            private set;
        }

        public void CancelaProgramacaoExec()
        {
            MessageBoxButton btn = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", btn) == MessageBoxResult.OK)
            {
                ConfigurationManager.codigoParticularCarregaPadrao(false);
                this.Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação do Código Particular desfeita."
                });
            }
        }

        /// <summary>
        /// For each code, reports a password of 1 to 3 characters, and an extension for which
        /// ramalEhPorteiro or ramalEhAlarme returns true. An empty password or one of 4 or more
        /// characters passes, so "12" fails and "" passes. All problems are gathered, and true
        /// means none was found. The index is printed with two digits, so index 5 appears as 05.
        /// </summary>
        public static Boolean validaCampos(List<CodigoParticularModel> codigos)
        {
            erros = new List<string>();

            for (int i = 0; i < codigos.Count(); i++)
            {
                if ((codigos[i].senha.Length < 4) && (codigos[i].senha.Length != 0))
                {
                    erros.Add("A senha do Código Particular [u][b]" + codigos[i].indice.ToString("00") + "[/b][/u] está inválida.");
                }
                if (ConfigurationManager.ramalEhPorteiro(codigos[i].ramal))
                {
                    // The extension is cast to RamalModel only to read its name for the message.
                    erros.Add("O Ramal " + ((RamalModel)codigos[i].ramal).nome + " não pode ser configurado no Código Particular [u][b]" + codigos[i].indice.ToString("00") + "[/b][/u] por ser porteiro.");
                }
                if (ConfigurationManager.ramalEhAlarme(codigos[i].ramal))
                {
                    erros.Add("O Ramal " + ((RamalModel)codigos[i].ramal).nome + " não pode ser configurado no Código Particular [u][b]" + codigos[i].indice.ToString("00") + "[/b][/u] por ser zona de alarme.");
                }
            }

            if (erros.Count > 0)
            {
                return false;
            }
            return true;
        }

        private Boolean validaCamposLocal()
        {
            // MeusCodigos is copied to a List because validaCampos takes one; any errors are shown
            // in a single dialog of dash-prefixed lines.
            if (!CodigoParticularViewModel.validaCampos(MeusCodigos.ToList()))
            {
                string errosConcatenados = "";
                foreach (string erro in CodigoParticularViewModel.erros)
                {
                    errosConcatenados += "-" + erro + Environment.NewLine;
                }
                ModernDialog.ShowMessage(errosConcatenados, "erro", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        public RelayCommand EnviaProgramacao
        {
            get;
            private set;
        }

        public void EnviaProgramacaoExec()
        {
            if (!this.validaCamposLocal())
            {
                return;
            }
            ConfigurationManager.telaLoading(true);

            // The loading screen stays on until the callback hides it after the background send
            // finishes.
            Task.Run(() => ConfigurationManager.codigoParticularEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // Dispatcher.Invoke brings the result back to the UI thread, which owns the dialogs
            // and the loading screen; only OK and Error produce a message, after the loading
            // screen is hidden.
            Application.Current.Dispatcher.Invoke(delegate {
                ConfigurationManager.telaLoading(false);
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Código Particular enviada para a central."
                        });
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }
            });
        }

        public RelayCommand SalvaProgramacao
        {
            get;
            private set;
        }

        public void SalvaProgramacaoExec()
        {
            if (!this.validaCamposLocal())
            {
                return;
            }
            // Runs synchronously. On OK the notification appears and Update then reloads the codes
            // and options; on Error the stored message is shown and then cleared.
            switch (ConfigurationManager.codigoParticularSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação do Código Particular salva."
                    });
                    this.Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }
        }

        /// <summary>
        /// Builds userOpcoes as the invalid identity followed by ramaisAnalogicos and ramaisDect.
        /// It then adds any extension a code references that is neither in that list nor of tipo
        /// "invalido", placing it at the index Utils.getIndexToInsertRamais returns for its indice.
        /// </summary>
        public void Construtor()
        {
            Logger.Log("Construindo VM");

            userOpcoes = new List<IdentidadeModel>();
            userOpcoes.Add(ConfigurationManager.invalidoIdentidade);
            userOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
            userOpcoes.AddRange(ConfigurationManager.ramaisDect);

            List<CodigoParticularModel> Codigos;
            Codigos = new List<CodigoParticularModel>();
            Codigos = ConfigurationManager.codigoParticular;

            List<IdentidadeModel> tempUser;
            tempUser = new List<IdentidadeModel>();
            // Missing extensions are collected first and inserted afterwards, and each membership
            // test receives a fresh copy of userOpcoes.
            foreach (CodigoParticularModel codigo in Codigos)
            {
                if (!ConfigurationManager.identidadeNaLista(codigo.ramal, new List<IdentidadeModel>(userOpcoes)) && codigo.ramal.tipo != "invalido")
                {
                    tempUser.Add(codigo.ramal);
                }
            }
            foreach (IdentidadeModel user in tempUser)
            {
                userOpcoes.Insert(Utils.getIndexToInsertRamais(userOpcoes, user.indice), user);
            }

            // After the codes are wrapped for binding, each code's ramal is replaced by the object
            // getIdentidadeObjeto returns for it.
            MeusCodigos = new ObservableCollection<CodigoParticularModel>(Codigos);
            foreach (CodigoParticularModel cod in Codigos)
            {
                cod.ramal = ConfigurationManager.getIdentidadeObjeto(cod.ramal);
            }
        }

        public void Update()
        {
            this.Construtor();
            // The empty name refreshes all bindings, including userOpcoes, whose setter raises no
            // event.
            this.RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Assigning any value only triggers Update; the value is not stored, and the getter
        /// returns _dummy.
        /// </summary>
        public string dummy
        {
            get
            {
                return _dummy;
            }
            set
            {
                this.Update();
            }
        }

        public ObservableCollection<CodigoParticularModel> MeusCodigos
        {
            get
            {
                return _MeusCodigos;
            }
            set
            {
                _MeusCodigos = value;
                this.RaisePropertyChanged("MeusCodigos");
            }
        }

        public List<IdentidadeModel> userOpcoes
        {
            get
            {
                return _userOpcoes;
            }
            set
            {
                _userOpcoes = value;
            }
        }
    }
}

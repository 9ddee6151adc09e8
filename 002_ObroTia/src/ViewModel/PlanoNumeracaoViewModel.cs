/*
 * View model for a numbering-plan screen that lists analog and DECT ramais and lets the user
 * renumber, validate, save and send them. Construtor copies the collections from
 * ConfigurationManager, and Update reruns it and refreshes every binding after the default, undo
 * and save commands. Save and send both run validaCamposLocal first, which calls the static
 * validaCampos and then reads the static erros list it fills. Send runs in a background task and
 * returns to the UI thread through the dispatcher, while save runs synchronously.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;

namespace ObroTia.ViewModel
{
    public class PlanoNumeracaoViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so it is shared by all instances; each validaCampos call replaces it, and it
        /// must be read only after that call.
        /// </summary>
        public static List<string> erros;
        private string _dummy;
        private ObservableCollection<RamalModel> _RamaisAnalogicos;
        private ObservableCollection<RamalModel> _RamaisDect;
        private List<RamalModel> _ramal;
        private List<ComboDescObject> _ComecandoEmlistObj;
        private int _ComecandoEscolhido;

        private List<string> PadraoModulareAnalogico = new List<string>(new string[] { "20", "21", "22", "23", "24", "25", "26", "27", "28", "29", "30", "36" });
        private List<string> PadraoConectaAnalogico = new List<string>(new string[] { "20", "21", "22", "23", "24", "25", "26", "27" });
        private List<string> PadraoDect = new List<string>(new string[] { "31", "32", "33", "34", "35" });

        public PlanoNumeracaoViewModel()
        {
            // Every CanExecute returns true, so these commands are never disabled by the view.
            AbrirModalProgPadrao = new RelayCommand(() => AbrirModalProgPadraoExec(), () => true);
            CancelaProgramacao = new RelayCommand(() => CancelaProgramacaoExec(), () => true);
            SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
            EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);

            // Construtor runs first so the collections exist before the start-number list and
            // selection are set up.
            Construtor();
            ComecandoEmlistObj = new List<ComboDescObject>();
            ComecandoEmlistObj.Add(new ComboDescObject(-1, "Original"));
            ComecandoEmlistObj.Add(new ComboDescObject(20, "20"));
            ComecandoEmlistObj.Add(new ComboDescObject(200, "200"));
            // Adds 2000, 2100 … 3900 (20 entries), after "Original" (-1), 20 and 200.
            for (int i = 2000; i < 4000; i += 100)
            {
                ComecandoEmlistObj.Add(new ComboDescObject(i, i.ToString()));
            }
            // -1 selects "Original", which reloads the configuration without renumbering anything.
            ComecandoEscolhido = -1;
        }

        public RelayCommand AbrirModalProgPadrao { get; private set; }
        public void AbrirModalProgPadraoExec()
        {
            if (FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Passing true here and false in CancelaProgramacaoExec chooses between the
                // default plan and the previous one; Update then rebuilds the collections so the
                // view shows the reloaded data.
                ConfigurationManager.planoNumeracaoCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão do Plano de Numeração aplicada."
                });
            }
        }

        public RelayCommand CancelaProgramacao { get; private set; }
        public void CancelaProgramacaoExec()
        {
            if (FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                ConfigurationManager.planoNumeracaoCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação do Plano de Numeração desfeita."
                });
            }
        }

        public static bool validaCampos(List<RamalModel> ramais_analogicos, List<RamalModel> ramais_dect, List<RamalModel> ramais)
        {
            erros = new List<string>();
            // Accepts a first digit of 2 or 3 followed by at least one more digit, so "20" and
            // "3999" pass while "2", "40" and "2a" fail.
            Regex regex = new Regex(@"^[2-3]{1}[0-9]+$");

            for (int i = 0; i < ramais_analogicos.Count; i++)
            {
                // Trimming writes back into the model objects, so the bound ramais lose
                // surrounding spaces even when validation fails.
                ramais_analogicos[i].nome = ramais_analogicos[i].nome.Trim();
                if (!regex.IsMatch(ramais_analogicos[i].nome))
                {
                    erros.Add("O Ramal Analógico na posição [u][b]" + ramais_analogicos[i].posicao + "[/b][/u] está com o número inválido.");
                }

                // Compares against the full ramais list and allows one match; when a number
                // repeats, each entry that has it gets its own error. One position can receive
                // both an invalid and a repeated error.
                int count = ramais.Where(x => x.nome == ramais_analogicos[i].nome).Count();

                if (count > 1)
                {
                    erros.Add("O Ramal Analógico na posição [u][b]" + ramais_analogicos[i].posicao + "[/b][/u] está com o número repetido.");
                }
            }

            for (int i = 0; i < ramais_dect.Count; i++)
            {
                ramais_dect[i].nome = ramais_dect[i].nome.Trim();
                if (!regex.IsMatch(ramais_dect[i].nome))
                {
                    erros.Add("O Ramal DECT na posição [u][b]" + ramais_dect[i].posicao + "[/b][/u] está com o número inválido.");
                }

                int count = ramais.Where(x => x.nome == ramais_dect[i].nome).Count();

                if (count > 1)
                {
                    erros.Add("O Ramal DECT na posição [u][b]" + ramais_dect[i].posicao + "[/b][/u] está com o número repetido.");
                }
            }

            // Valid only when neither loop added an error.
            if (erros.Count <= 0)
            {
                return true;
            }

            return false;
        }

        private bool validaCamposLocal()
        {
            // ToList makes new lists that still hold the same RamalModel objects, so the trimming
            // in validaCampos reaches the displayed items.
            if (!validaCampos(RamaisAnalogicos.ToList(), RamaisDect.ToList(), this.Ramal))
            {
                string erro = "";
                foreach (string erroString in erros)
                {
                    // Joins the errors into one dialog message, one "-"-prefixed line per error.
                    erro += "-" + erroString + Environment.NewLine;
                }
                FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(erro, "erro", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        public RelayCommand EnviaProgramacao { get; private set; }
        public void EnviaProgramacaoExec()
        {
            if (!validaCamposLocal())
            {
                return;
            }

            // The loading screen is shown here and hidden only in callback_EnviaProgramacao.
            ConfigurationManager.telaLoading(true);

            // The send runs on a thread-pool thread, and so does the continuation, which is why
            // the callback goes through the dispatcher.
            Task.Run(() => ConfigurationManager.planoNumeracaoEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // Hides the loading screen whatever the outcome; result values other than OK and Error
            // show nothing else.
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
                            Message = "Programação de Plano de Numeração enviada para a central."
                        });
                        break;
                    case ResultadoReq.Error:
                        FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        // Clearing the message stops it from showing up again with a later error.
                        ConfigurationManager.mensagemErroClear();
                        break;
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

            // Unlike sending, saving blocks the UI thread, and the view is rebuilt only when the
            // save succeeds.
            switch (ConfigurationManager.planoNumeracaoSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação do Plano de Numeração salva."
                    });
                    Update();
                    break;
                case ResultadoReq.Error:
                    FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }
        }

        /// <summary>
        /// The ObservableCollections are new containers that share the RamalModel objects, while
        /// Ramal points directly at ConfigurationManager.ramais.
        /// </summary>
        public void Construtor()
        {
            Logger.Log("Construindo VM");
            RamaisAnalogicos = new ObservableCollection<RamalModel>(ConfigurationManager.ramaisAnalogicos);
            RamaisDect = new ObservableCollection<RamalModel>(ConfigurationManager.ramaisDect);
            this.Ramal = ConfigurationManager.ramais;
        }


        public void Update()
        {
            Construtor();
            // An empty property name tells bindings that every property changed, including
            // RamaisDect, whose setter raises no notification.
            this.RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Setting this property only triggers Update; the assigned value is never stored.
        /// </summary>
        public string dummy
        {
            get { return _dummy; }
            set
            {
                Update();
            }
        }

        public ObservableCollection<RamalModel> RamaisAnalogicos
        {
            get { return _RamaisAnalogicos; }
            set
            {
                _RamaisAnalogicos = value;
                this.RaisePropertyChanged("RamaisAnalogicos");
            }
        }

        public ObservableCollection<RamalModel> RamaisDect
        {
            get { return _RamaisDect; }
            set { _RamaisDect = value; }
        }

        public List<RamalModel> Ramal
        {
            get { return _ramal; }
            set { _ramal = value; }
        }


        public List<ComboDescObject> ComecandoEmlistObj
        {
            get { return _ComecandoEmlistObj; }
            set { _ComecandoEmlistObj = value; }
        }

        /// <summary>
        /// Renumbers analog ramais from the chosen start and then DECT ramais after them. For a
        /// start of 200 with 3 analog and 2 DECT ramais, the analog ones become 200, 201, 202 and
        /// the DECT ones 203 and 204. A start of 3900 with more than 100 ramais reaches 4000, which
        /// validaCampos rejects.
        /// </summary>
        public int ComecandoEscolhido
        {
            get { return _ComecandoEscolhido; }

            set
            {
                _ComecandoEscolhido = value;
                if (_ComecandoEscolhido == -1)
                {
                    // Reloads the configuration but does not call Update, so the collections
                    // already shown are not rebuilt here.
                    ConfigurationManager.planoNumeracaoCarregaPadrao(false);
                }
                else
                {
                    for (int i = 0; i < RamaisAnalogicos.Count; i++)
                    {
                        RamaisAnalogicos[i].nome = (_ComecandoEscolhido + i).ToString();
                    }

                    for (int i = 0; i < RamaisDect.Count; i++)
                    {
                        RamaisDect[i].nome = (_ComecandoEscolhido + i + RamaisAnalogicos.Count).ToString();
                    }
                }
            }
        }

    }
}

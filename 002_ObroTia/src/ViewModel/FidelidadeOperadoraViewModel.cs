/*
 * Backs a screen that edits the loyalty operator settings: the single operator code in Sistema and
 * the per-table values in Fidelidade, both read from ConfigurationManager. Save and send first run
 * the static validaCampos, which fills the static erros list that validaCamposLocal shows in a
 * dialog. Save then runs synchronously, while send runs on a background task whose result comes
 * back to the UI thread through the dispatcher. Applying defaults or undoing calls
 * fidelidadeOperadoraCarregaPadrao and then Update, which re-reads ConfigurationManager and
 * refreshes every binding.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using System.Text.RegularExpressions;

namespace ObroTia.ViewModel
{
    public class FidelidadeOperadoraViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so it is shared by every instance of this view model. Each validaCampos call
        /// replaces it, and validaCamposLocal reads it right after that call returns.
        /// </summary>
        public static List<string> erros;

        #region --- --- --- --- --- Commands
        public RelayCommand AbrirProgPadraoModal { get; private set; }

        public void AbrirProgPadraoModalExec()
        {
            MessageBoxResult msgBox = ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", MessageBoxButton.OKCancel);
            if (msgBox == MessageBoxResult.OK)
            {
                // The undo command makes the same call with false instead of true; that argument
                // is the only difference between the two commands.
                ConfigurationManager.fidelidadeOperadoraCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação padrão de Fidelidade de Operadora aplicada." });
            }
        }

        public RelayCommand AbreCancelaProgramacaoModal { get; private set; }

        public void AbreCancelaProgramacaoModalExec()
        {
            MessageBoxResult msgBox = ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", MessageBoxButton.OKCancel);
            if (msgBox == MessageBoxResult.OK)
            {
                ConfigurationManager.fidelidadeOperadoraCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de Fidelidade de Operadora desfeita." });
            }
        }

        public static bool validaCampos(SistemaModel sistema, List<FidelidadeOperadoraModel> fidelidade)
        {
            erros = new List<string>();
            // Accepts an empty string or exactly two characters, each a digit from 1 to 9. For
            // example, "" and "21" pass, while "5", "10" and "123" fail.
            Regex operadoraCode = new Regex(@"^([1-9]{2})?$");

            // Construtor turns a null or empty code into "" through the usaTabelas setter, so an
            // empty code passes as a valid value here.
            if (!operadoraCode.IsMatch(sistema.fidelidade_operadora))
            {
                erros.Add("Operadora [u][b]" + sistema.fidelidade_operadora + "[/b][/u] inválida!");
            }

            // Every value of every table is checked, and all failures are collected rather than
            // stopping at the first. The table number in the message is i+1, so it counts from 1.
            for (int i = 0; i < fidelidade.Count; i++)
            {
                for (int j = 0; j < fidelidade[i].tabelaFormat.Count; j++)
                {
                    if(!operadoraCode.IsMatch(fidelidade[i].tabelaFormat[j].valor))
                    {
                        erros.Add("Operadora [b][u]" + fidelidade[i].tabelaFormat[j].valor+ "[/u] da Tabela " + (i+1) + "[/b] inválida!");
                    }
                }
            }

            if(erros.Count > 0)
            {
                return false;
            }

            return true;
        }

        private bool validaCamposLocal()
        {
            if (!validaCampos(Sistema, Fidelidade))
            {
                // Each error goes on its own line with a leading dash, and all of them appear in a
                // single dialog.
                string mensagens = "";
                foreach (var item in erros)
                {
                    mensagens += "-" + item + Environment.NewLine;
                }
                ModernDialog.ShowMessage(mensagens, "erro", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        public RelayCommand EnviaProgramacao { get; private set; }

        public void EnviaProgramacaoExec()
        {
            // checar erros
            if (!validaCamposLocal())
            {
                return;
            }

            // The loading screen stays on until callback_EnviaProgramacao turns it off.
            ConfigurationManager.telaLoading(true);
            // The send runs off the UI thread, and ContinueWith passes its ResultadoReq to the
            // callback once it finishes.
            Task.Run(() => ConfigurationManager.fidelidadeOperadoraEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // The continuation does not run on the UI thread, so the dialog, notification and
            // property updates are marshalled through the dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ConfigurationManager.telaLoading(false);

                // The switch has no default case, so any other result value only hides the loading
                // screen.
                switch (resultado)
                {
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de Fidelidade de Operadora enviada para a central." });
                        Update();
                        break;
                }
            });

            
        }

        public RelayCommand SalvaProgramacao { get; private set; }

        public void SalvaProgramacaoExec()
        {
            // checar erros
            if (!validaCamposLocal())
            {
                return;
            }

            // Save blocks the UI thread and shows no loading screen, unlike send.
            switch (ConfigurationManager.fidelidadeOperadoraSalvaProgramacao())
            {
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
                case ResultadoReq.OK:
                    Update();
                    Utils.growlNotifications.AddNotification(new Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de Fidelidade de Operadora salva." });
                    break;
            }

        }
        #endregion


        #region --- --- --- --- --- Inicializadores

        public FidelidadeOperadoraViewModel()
        {
            AbrirProgPadraoModal = new RelayCommand(() => AbrirProgPadraoModalExec(), () => true);
            AbreCancelaProgramacaoModal = new RelayCommand(() => AbreCancelaProgramacaoModalExec(), () => true);
            SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
            EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);
            Construtor();
        }

        /// <summary>
        /// Sistema is assigned before usaTabelas because the usaTabelas setter writes into Sistema.
        /// When the code is null or empty, usaTabelas becomes true and the setter stores "".
        /// </summary>
        private void Construtor()
        {
            Logger.Log("Construindo VM");

            Fidelidade = ConfigurationManager.fidelidadeOperadora;
            Sistema = ConfigurationManager.sistema;
            usaTabelas = string.IsNullOrEmpty(Sistema.fidelidade_operadora); 
        }
        #endregion

        #region --- --- --- --- --- Atualizador

        public void Update()
        {
            Construtor();
            // An empty property name tells WPF bindings that every property has changed.
            RaisePropertyChanged(string.Empty);
        }
        #endregion
        #region --- --- --- --- --- Variaveis
        private List<FidelidadeOperadoraModel> _Fidelidade;
        private SistemaModel _Sistema;
        private bool _usaTabelas;


        public List<FidelidadeOperadoraModel> Fidelidade
        {
            get
            {
                return _Fidelidade;
            }
            set
            {
                _Fidelidade = value;
                RaisePropertyChanged("Fidelidade");
            }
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
        /// Setting this to true blanks Sistema.fidelidade_operadora. Setting it to false leaves
        /// that code unchanged.
        /// </summary>
        public bool usaTabelas
        {
            get
            {
                return _usaTabelas;
            }
            set
            {
                _usaTabelas = value;
                if (_usaTabelas)
                {
                    Sistema.fidelidade_operadora = "";
                }
                RaisePropertyChanged("usaTabelas");
            }
        }
        #endregion
    }
}

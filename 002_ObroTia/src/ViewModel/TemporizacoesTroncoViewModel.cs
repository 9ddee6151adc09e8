/*
 * Edits the Temporizações da Linha settings held in ConfigurationManager.sistema and exposes them
 * as Sistema for binding, with fixed choice lists for three combo boxes. Default and undo first
 * ask for confirmation, then reload through temporizacoesTroncoCarregaPadrao and refresh with
 * Update. Saving is synchronous, while sending runs on a background task and reports back on the
 * UI thread.
 */
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.Converters;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;


namespace ObroTia.ViewModel
{
    public class TemporizacoesTroncoViewModel : ViewModelBase
    {
        /// <summary>
        /// Taken from ConfigurationManager.sistema by Construtor and read again on every Update.
        /// </summary>
        SistemaModel _Sistema;
        #region ----ComboBoxes----
        List<ComboDescObject> _numeroTentativasOpcoes;
        List<ComboDescObject> _tempoEntreTentativasOpcoes;
        List<ComboDescObject> _tempoFLASHOpcoes;
        #endregion

        public TemporizacoesTroncoViewModel()
        {
            AbrirProgPadraoModal = new RelayCommand(() => { AbrirProgPadraoModalExec(); }, () => { return (true); });
            AbreCancelaProgramacaoModal = new RelayCommand(() => { AbreCancelaProgramacaoModalExec(); }, () => { return (true); });
            SalvaProgramacao = new RelayCommand(() => { SalvaProgramacaoExec(); }, () => { return (true); });
            EnviaProgramacao = new RelayCommand(() => { EnviaProgramacaoExec(); }, () => { return (true); });
            tempoEntreTentativasOpcoes = new List<ComboDescObject>();
            numeroTentativasOpcoes = new List<ComboDescObject>();
            tempoFLASHOpcoes = new List<ComboDescObject>();
            // Builds nine choices per list, with ids 1 to 9. The tentativas and tempo entre
            // tentativas lists show the id itself, and tempoFLASH shows the id times 100, so id 3
            // shows "300".
            for (int i = 1; i <= 9; i++)
            {
                numeroTentativasOpcoes.Add(new ComboDescObject(i, i.ToString("0")));
                tempoEntreTentativasOpcoes.Add(new ComboDescObject(i, i.ToString("0")));
                tempoFLASHOpcoes.Add(new ComboDescObject(i, (i * 100).ToString()));
            }
            Construtor();
        }
        #region ----Abrir Programação Padrão----
        public RelayCommand AbrirProgPadraoModal
        {
            get; private set;
        }
        public void AbrirProgPadraoModalExec()
        {
            // Nothing changes unless the user picks OK.
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?",
                "Alerta",
                MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // true loads the default programming, while the undo command passes false.
                ConfigurationManager.temporizacoesTroncoCarregaPadrao(true);
                // Re-reads Sistema and raises change notification for all properties so the combo
                // boxes show the reloaded values.
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão de Temporizações da Linha aplicada."
                });
            }
        }
        #endregion ----Abrir Programação Padrão----

        #region ----Cancela Programação----
        public RelayCommand AbreCancelaProgramacaoModal
        {
            get; private set;
        }
        public void AbreCancelaProgramacaoModalExec()
        {
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?",
                "Alerta",
                MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                ConfigurationManager.temporizacoesTroncoCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação de Temporizações da Linha desfeita."
                });
            }
        }
        #endregion ----Cancela Programação----

        #region ----Envia Programação----
        public RelayCommand EnviaProgramacao
        {
            get; private set;
        }

        public void EnviaProgramacaoExec()
        {
            // The loading screen stays up until callback_EnviaProgramacao hides it on the UI
            // thread.
            ConfigurationManager.telaLoading(true);
            // The send runs on the thread pool and the continuation also runs off the UI thread,
            // which is why the callback goes through the Dispatcher.
            Task.Run(() =>
            { return (ConfigurationManager.temporizacoesTroncoEnviaProgramacao()); }).
            ContinueWith((antecedent) => callback_EnviaProgramacao(antecedent.Result));
        }
        void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // Unlike saving, a successful send does not call Update. Any result other than OK or
            // Error only hides the loading screen.
            Application.Current.Dispatcher.Invoke(delegate
            {

                ConfigurationManager.telaLoading(false);
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Temporizações da Linha enviada para a central."
                        });
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }
            });
        }
        #endregion ----Envia Programação----

        #region ----Salva Programação----
        public RelayCommand SalvaProgramacao
        {
            get; private set;
        }

        public void SalvaProgramacaoExec()
        {
            // Runs on the UI thread. On OK, Update re-reads Sistema; on Error, the message is
            // shown and then cleared.
            switch (ConfigurationManager.temporizacoesTroncoSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação de Temporizações da Linha salva."
                    });
                    Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }
        }
        #endregion ----Salva Programação----

        #region Init e Update
        private void Construtor()
        {
            Logger.Log("Construindo VM");

            Sistema = ConfigurationManager.sistema;
        }

        public void Update()
        {
            Construtor();
            // The Sistema setter already notifies Sistema, and the empty name also notifies every
            // other bound property.
            RaisePropertyChanged(string.Empty);
        }

        #endregion

        #region Get Set
        public ObroTia.Model.SistemaModel Sistema
        {
            get { return _Sistema; }
            set { _Sistema = value; RaisePropertyChanged("Sistema"); }
        }
        #region --ComboBoxes--
        public List<ComboDescObject> numeroTentativasOpcoes
        {
            get
            { return _numeroTentativasOpcoes; }
            set
            { _numeroTentativasOpcoes = value; }
        }

        public List<ComboDescObject> tempoEntreTentativasOpcoes
        {
            get
            { return _tempoEntreTentativasOpcoes; }
            set
            { _tempoEntreTentativasOpcoes = value; }
        }
        public List<ComboDescObject> tempoFLASHOpcoes
        {
            get
            { return _tempoFLASHOpcoes; }
            set
            { _tempoFLASHOpcoes = value; }
        }
        #endregion --ComboBoxes--
        #endregion
    }
}

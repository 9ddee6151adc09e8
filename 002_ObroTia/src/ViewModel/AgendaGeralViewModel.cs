/*
 * View model for the general agenda screen: it exposes the route list and the agenda list taken
 * from ConfigurationManager, plus four commands. Construtor loads Rotas and Agenda and numbers
 * each agenda entry, and Update reruns it and then tells bindings that every property changed. The
 * apply-default and undo commands ask for confirmation, reload the agenda through
 * agendaGeralCarregaPadrao and then refresh. Saving runs on the UI thread and rebinds Agenda.
 * Sending runs on a thread-pool task and hands its result back to the UI thread through the
 * dispatcher, with the loading screen shown in between; errors are shown from
 * ConfigurationManager.mensagemErro, which is cleared after display.
 */
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System.Collections.Generic;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using System.Threading.Tasks;
using System.ComponentModel;

namespace ObroTia.ViewModel
{
    public class AgendaGeralViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private List<RotaModel> _rotas;
        /// <summary>
        /// The setter raises no change notification, so a new Rotas value reaches bindings only
        /// through the RaisePropertyChanged(string.Empty) in Update.
        /// </summary>
        public List<RotaModel> Rotas
        {
            get { return _rotas; }
            set { _rotas = value; }
        }

        private List<AgendaGeralModel> _Agenda;
        public List<AgendaGeralModel> Agenda
        {
            get { return _Agenda; }
            set { _Agenda = value;  RaisePropertyChanged("Agenda"); }
        }

        private string _teste;
        public string teste
        {
            get { return this._teste; }
            set { this._teste = value; RaisePropertyChanged("teste"); }
        }

        private object _workerFinished;
        public object workerFinished
        {
            get { return this._workerFinished; }
            set { this._workerFinished = value; RaisePropertyChanged("workerFinished"); }
        }

        private readonly BackgroundWorker worker = new BackgroundWorker();

        public AgendaGeralViewModel()
        {          
            // Each CanExecute delegate returns true, so all four commands are always enabled.
            ProgramacaoPadrao = new RelayCommand(() =>
            {
                ProgramacaoPadraoExec();
            }, () =>
            {
                return true;
            });

            CancelaProgramacao = new RelayCommand(() =>
            {
                CancelaProgramacaoExec();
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

            EnviaProgramacao = new RelayCommand(() =>
            {
                EnviaProgramacaoExec();
            }, () =>
            {
                return true;
            });

            Construtor();
        }

        public RelayCommand ProgramacaoPadrao { get; private set; }
        public void ProgramacaoPadraoExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            var result = FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", button);

            if (result == MessageBoxResult.OK)
            {
                // This passes true, while the undo command passes false to the same loader; both
                // then call Update so the screen rebuilds from the reloaded agenda.
                ConfigurationManager.agendaGeralCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão da Agenda Geral aplicada."
                });
            }
        }

        public RelayCommand CancelaProgramacao { get; private set; }
        public void CancelaProgramacaoExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            var result = FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", button);

            if (result == MessageBoxResult.OK)
            {
                ConfigurationManager.agendaGeralCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação da Agenda Geral desfeita."
                });
            }
        }

        public RelayCommand SalvaProgramacao { get; private set; }
        public void SalvaProgramacaoExec()
        {
            // Saving is synchronous, so the UI is blocked until ConfigurationManager returns a
            // ResultadoReq.
            var result = ConfigurationManager.agendaGeralSalvaProgramacao();
            switch (result)
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação da Agenda Geral salva."
                    });
                    // Going through null first makes a bound ItemsSource re-read its items even
                    // when agendaGeral is the same list instance; a notification with an unchanged
                    // reference would leave the displayed items as they were.
                    Agenda = null;
                    Agenda = ConfigurationManager.agendaGeral;
                    break;
                // Result values other than OK and Error end the switch without any message.
                case ResultadoReq.Error:                    
                    FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }
        }

        public RelayCommand EnviaProgramacao { get; private set; }
        public void EnviaProgramacaoExec()
        {
            ConfigurationManager.telaLoading(true);

            // The continuation runs on a thread-pool thread, not the UI thread, so the callback
            // must marshal its UI work through the dispatcher.
            Task.Run(() =>
            {
                return ConfigurationManager.agendaGeralEnviaProgramacao();
            }).ContinueWith((antecedent) => callback_EnviaProgramacao(antecedent.Result));
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // Invoke blocks the pool thread until the UI work is done; the loading screen and the
            // dialogs are UI objects and can only be touched on the dispatcher thread.
            App.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                ConfigurationManager.telaLoading(false);

                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação da Agenda Geral enviada para a central."
                        });
                        break;

                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }
            }));
        }

        private void Construtor()
        {
            Logger.Log("Construindo VM");
            Rotas = new List<RotaModel>();
            Rotas = ConfigurationManager.getAllRotas();

            Agenda = ConfigurationManager.agendaGeral;
            // Indices follow list order starting at 0, so three entries get 0, 1 and 2. They are
            // rewritten on every Update, so they always match the current list. Agenda must not be
            // null here, because foreach over null throws.
            int i = 0;
            foreach (AgendaGeralModel a in Agenda)
            {
                a.indiceAgenda = i++;
            }
        }

        public void Update()
        {
            Construtor();
            // An empty property name in PropertyChanged means that all properties changed, which
            // also refreshes Rotas and the reassigned Agenda.
            RaisePropertyChanged(string.Empty);
        }
    }
}

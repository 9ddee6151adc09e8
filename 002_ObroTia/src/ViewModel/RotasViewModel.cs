/*
 * Holds the route programming list for binding and exposes three commands: load defaults, undo
 * changes and save. Construtor takes Rotas from ConfigurationManager.rotas. Each command first
 * changes ConfigurationManager state and then calls Update, which re-reads Rotas and raises change
 * notification for every property.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System.Collections.Generic;
using System.Windows;

namespace ObroTia.ViewModel
{
    public class RotasViewModel : ViewModelBase
    {
        /// <summary>
        /// All three commands can always execute, and Construtor fills Rotas before construction
        /// returns.
        /// </summary>
        public RotasViewModel()
        {
            AbrirProgPadraoModal = new RelayCommand(() =>
            {
                AbrirProgPadraoModalExec();
            }, () =>
            {
                return true;
            });

            AbreCancelaProgramacaoModal = new RelayCommand(() =>
            {
                AbreCancelaProgramacaoModalExec();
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

            Construtor();
        }

        public RelayCommand AbrirProgPadraoModal { get; private set; }

        /// <summary>
        /// The change is applied only when the dialog returns OK, via rotasCarregaPadrao(true); the
        /// undo command makes the same call with false. Update follows so Rotas reflects what the
        /// loader left in ConfigurationManager.
        /// </summary>
        public void AbrirProgPadraoModalExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", button) == MessageBoxResult.OK)
            {
                ConfigurationManager.rotasCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão de Rotas aplicada."
                });
            }
        }

        public RelayCommand AbreCancelaProgramacaoModal { get; private set; }

        public void AbreCancelaProgramacaoModalExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", button) == MessageBoxResult.OK)
            {
                ConfigurationManager.rotasCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação de Rotas desfeita."
                });
            }
        }

      

        public RelayCommand SalvaProgramacao { get; private set; }

        /// <summary>
        /// Saving runs synchronously on the UI thread. OK shows a notification and reloads through
        /// Update. Error displays ConfigurationManager.mensagemErro before calling
        /// mensagemErroClear, and any other result does nothing.
        /// </summary>
        public void SalvaProgramacaoExec()
        {
            switch (ConfigurationManager.rotasSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação de Rotas salva."
                    });
                    Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
                default:
                    break;
            }
        }

        private void Construtor()
        {
            Logger.Log("Construindo VM");
            Rotas = new List<RotaModel>();
            Rotas = ConfigurationManager.rotas;
        }
        /// <summary>
        /// Besides the "Rotas" notification from the setter, the empty property name tells WPF that
        /// every property of this view model changed.
        /// </summary>
        public void Update()
        {
            Construtor();
            RaisePropertyChanged(string.Empty);
        }



        /// <summary>
        /// Lista de Programações das rotas
        /// </summary>
        private List<RotaModel> _rotas;
        public List<RotaModel> Rotas
        {
            get { return _rotas; }
            set
            {
                _rotas = value;
                RaisePropertyChanged("Rotas");
            }
        }


    }
}

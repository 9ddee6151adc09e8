/*
 * Backs the ITA screen. It binds to the SistemaModel held by ConfigurationManager, offers the
 * emergency-destination options, activation types and timing values, and exposes commands to load
 * defaults, undo changes, save and send. Construtor reloads the system data and the destination
 * list, and Update reruns it and tells the view that every property changed; assigning dummy
 * triggers the same refresh. Save and send both call the static validaCampos first, which fills
 * the static erros list read by validaCamposLocal. Sending runs on a worker task and hands its
 * result back to the UI thread through the dispatcher.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using ObroTia.Model;
using ObroTia.Resources;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using System.Threading.Tasks;

namespace ObroTia.ViewModel
{
    public class ITAViewModel : ViewModelBase
    {
        /// <summary>
        /// Static and separate from the list in GrupoRamalViewModel. It is replaced on each
        /// validaCampos call and read right after by validaCamposLocal.
        /// </summary>
        public static List<string> erros;

        #region atributos
        private string _dummy;
        /// <summary>
        /// Any assignment just runs Update and the value is discarded. _dummy is never set in this
        /// class, so the getter returns null.
        /// </summary>
        public string dummy
        {
            get { return _dummy; }
            set
            {
                Update();
            }
        }

        private SistemaModel _Sistema;
        /// <summary>
        /// Holds the same SistemaModel object as ConfigurationManager.sistema, so edits made
        /// through the view change it directly. Construtor reassigns it on every refresh.
        /// </summary>
        public SistemaModel Sistema
        {
            get { return _Sistema; }
            set
            {
                _Sistema = value;
                RaisePropertyChanged("Sistema");
            }
        }

        private List<ComboDescObject> _tempoAtuacaoOpcoes;
        public List<ComboDescObject> tempoAtuacaoOpcoes
        {
            get { return _tempoAtuacaoOpcoes; }
            set
            {
                _tempoAtuacaoOpcoes = value;
            }
        }

        private List<ComboDescObject> _TipoAtivacaoOpcoes;
        public List<ComboDescObject> TipoAtivacaoOpcoes
        {
            get { return _TipoAtivacaoOpcoes; }
            set
            {
                _TipoAtivacaoOpcoes = value;
            }
        }

        private List<IdentidadeModel> _emergenciaExternaDestinoOpcoes;
        public List<IdentidadeModel> emergenciaExternaDestinoOpcoes
        {
            get { return _emergenciaExternaDestinoOpcoes; }
            set
            {
                _emergenciaExternaDestinoOpcoes = value;
            }
        }
        
        private List<AtuacaoExternaAutomaticaModel> _atuacaoExternaAutomatica;
        public List<AtuacaoExternaAutomaticaModel> atuacaoExternaAutomatica
        {
            get { return _atuacaoExternaAutomatica; }
            set
            {
                _atuacaoExternaAutomatica = value;
            }
        }        
        #endregion atributos

        /// <summary>
        /// Initializes a new instance of the ITAViewModel class.
        /// </summary>
        public ITAViewModel()
        {

            // Each can-execute delegate returns true, so all checks happen inside the Exec
            // methods.
            AbrirProgPadraoModal = new RelayCommand(() => AbrirProgPadraoModalExec(), () => true);
            AbreCancelaProgramacaoModal = new RelayCommand(() => AbreCancelaProgramacaoModalExec(), () => true);
            SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
            EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);

            // These two lists are built only here, so Update and Construtor leave them unchanged.
            TipoAtivacaoOpcoes = new List<ComboDescObject>();
            TipoAtivacaoOpcoes.Add(new ComboDescObject(0, "Não ativa"));
            TipoAtivacaoOpcoes.Add(new ComboDescObject(1, "Ativa todos os dias"));
            TipoAtivacaoOpcoes.Add(new ComboDescObject(2, "Ativa nos dias úteis"));

            tempoAtuacaoOpcoes = new List<ComboDescObject>();
            // Produces 21 entries, 0 through 20 inclusive, labelled with two digits: 5 shows as
            // "05" and 20 as "20".
            for (int i = 0; i <= 20; i++)
            {
                tempoAtuacaoOpcoes.Add(new ComboDescObject(i, i.ToString("00")));
            }
            Construtor();
        }

        public RelayCommand AbrirProgPadraoModal { get; private set; }
        public void AbrirProgPadraoModalExec()
        {
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                ConfigurationManager.ITACarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification()
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão de ITA aplicada."
                });  
            }
        }

        public RelayCommand AbreCancelaProgramacaoModal { get; private set; }
        public void AbreCancelaProgramacaoModalExec()
        {
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Passes false, where the default command passes true, and then reloads through
                // Update.
                ConfigurationManager.ITACarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification()
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação de ITA desfeita."
                });  
            }
        }

        #region  Validação de campos
        /// <summary>
        /// Valida todos os campos do sistema.
        /// </summary>
        /// <param name="sistema"></param>
        /// <returns>Se false, erros contém a lista de erros.</returns>
        public static bool validaCampos(SistemaModel sistema)
        {
            // The two checks are independent, so a destination flagged as both porteiro and alarme
            // produces two messages. The name shown is read by casting the destination to
            // RamalModel.
            erros = new List<string>();
            // caso sistema.destino_botao_emergencia for zona de alarme, nao pode ser ramal porteiro ou alarme.
            if (ConfigurationManager.ramalEhPorteiro(sistema.destino_botao_emergencia))
            {
                erros.Add("O Ramal [b][u]" + ((RamalModel)sistema.destino_botao_emergencia).nome + "[/u][/b] não pode ser configurado como destino de emergência por ser porteiro.");
            }

            if (ConfigurationManager.ramalEhAlarme(sistema.destino_botao_emergencia))
            {
                erros.Add("O Ramal [b][u]" + ((RamalModel)sistema.destino_botao_emergencia).nome + "[/u][/b] não pode ser configurado como destino de emergência por ser zona de alarme.");
            }


            if (erros.Count > 0)
            {
                return false;
            }

            return true;
        }
        #endregion  Validação de Campos

        private bool validaCamposLocal()
        {
            // Joins any messages into one dialog, one line each prefixed with "-", and returns
            // false so the command stops.
            if (!validaCampos(Sistema))
            {
                string erro_dialog = "";
                foreach (string err in erros)
                {
                    erro_dialog += ("-" + err) + System.Environment.NewLine;
                }
                ModernDialog.ShowMessage(erro_dialog, "erro", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        #region Enviar Programacao
        public RelayCommand EnviaProgramacao { get; private set; }
        public void EnviaProgramacaoExec()
        {
            // Invalid input stops the send before the loading screen appears.
            if (!validaCamposLocal())
            {
                return;
            }

            ConfigurationManager.telaLoading(true);
            // The send runs on a thread-pool task, and ContinueWith passes its ResultadoReq to the
            // callback off the UI thread.
            Task.Run(() => ConfigurationManager.ITAEnviaProgramacao())
            .ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));            
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // Dispatcher.Invoke returns to the UI thread for the dialog and notification. The
            // loading screen closes for any result, and results other than OK and Error show
            // nothing.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ConfigurationManager.telaLoading(false);
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification()
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de ITA enviada para a central."
                        });   
                        break;
                    case ResultadoReq.Error:
                        {
                            ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro",
                                MessageBoxButton.OK);
                            ConfigurationManager.mensagemErroClear();
                        }
                        break;
                }
            });
        }

        #endregion

        #region SalvaProgramacao
        public RelayCommand SalvaProgramacao { get; private set; }
        public void SalvaProgramacaoExec()
        {
            if (!validaCamposLocal())
            {
                return;
            }

            // Saving runs synchronously on the UI thread. Only an OK result reloads through
            // Update, so on error the edited values stay on screen.
            switch (ConfigurationManager.ITASalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification()
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação de ITA salva."
                    });  
                    Update();
                    break;
                case ResultadoReq.Error:
                    {
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro",
                            MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                    }
                    break;
            }

        }
        #endregion

        /// <summary>
        /// Inicialialização comum do construtor.
        /// </summary>
        private void Construtor()
        {
            Logger.Log("Construindo VM");
            Sistema = ConfigurationManager.sistema;
            emergenciaExternaDestinoOpcoes = new List<IdentidadeModel>();
            // Options are ordered as the invalid placeholder first, then ramaisAnalogicos,
            // ramaisDect and rotas.
            emergenciaExternaDestinoOpcoes.Add(ConfigurationManager.invalidoIdentidade);
            emergenciaExternaDestinoOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
            emergenciaExternaDestinoOpcoes.AddRange(ConfigurationManager.ramaisDect);
            emergenciaExternaDestinoOpcoes.AddRange(ConfigurationManager.rotas);
            // The current destination is inserted only when it is missing from a copy of the
            // options and its tipo equals "ramal" ignoring case, so "Ramal" also matches. A
            // missing destination of any other tipo is not added. The position comes from
            // Utils.getIndexToInsertRamais using its indice.
            if (!ConfigurationManager.identidadeNaLista(Sistema.destino_botao_emergencia, new List<IdentidadeModel>(emergenciaExternaDestinoOpcoes))
                && Sistema.destino_botao_emergencia.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
            {
                emergenciaExternaDestinoOpcoes.Insert(Utils.getIndexToInsertRamais(emergenciaExternaDestinoOpcoes, Sistema.destino_botao_emergencia.indice), Sistema.destino_botao_emergencia);
            }
            // After the options are complete, the destination is replaced with what
            // getIdentidadeObjeto returns for it.
            Sistema.destino_botao_emergencia = ConfigurationManager.getIdentidadeObjeto(Sistema.destino_botao_emergencia);
            // Takes the list held by ConfigurationManager.
            atuacaoExternaAutomatica = ConfigurationManager.atuacao_externa_automatica;            
        }

        /// <summary>
        /// Faz aquela atualização no ViewModel com programação padrão
        /// </summary>
        public void Update()
        {
            // Construtor reloads Sistema and the destination options.
            Construtor();
            for (var i = 0; i < atuacaoExternaAutomatica.Count; i++)
            {
                atuacaoExternaAutomatica[i].indice = atuacaoExternaAutomatica[i].indice;
            }

            // An empty name means every property changed. The view needs this because the
            // option-list setters raise no notification.
            RaisePropertyChanged(string.Empty);
        }

    }
}

/*
 * Backs the screen for the GrupoRamal groups. It copies the groups held by ConfigurationManager
 * into an observable collection, builds the dropdown option lists, and exposes commands to load
 * defaults, undo edits, save, and send. Construtor fills every list, and Update reruns it after
 * each reload or save and then tells the view that all properties changed. Save and send both run
 * validaCampos first, which writes its findings into the static erros list that validaCamposLocal
 * reads right after. Sending runs on a worker task and returns to the UI thread through the
 * dispatcher before touching dialogs or notifications.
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
using System.Windows;
using System.Linq;
using System.Threading.Tasks;

namespace ObroTia.ViewModel
{
    public class GrupoRamalViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so every instance and every caller of the static validaCampos share it. Each
        /// validaCampos call replaces it with a fresh list, and validaCamposLocal reads it straight
        /// afterwards, so the two must run back to back.
        /// </summary>
        public static List<string> erros;
        #region Atributos



        private string _dummy;
        /// <summary>
        /// Assigning any value rebuilds userOpcoes and refreshes the groups. The value is never
        /// stored, because _dummy is not assigned anywhere in this class, so the getter returns
        /// null.
        /// </summary>
        public string dummy
        {
            get { return _dummy; }
            set
            {
                // atualiza opçoes dropdown do grupo
                userOpcoes = new List<IdentidadeModel>();
                // Options are ordered as the invalid placeholder first, then ramaisAnalogicos,
                // then ramaisDect.
                userOpcoes.Add(ConfigurationManager.invalidoIdentidade);
                userOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
                userOpcoes.AddRange(ConfigurationManager.ramaisDect);

                List<IdentidadeModel> ramaisAdd = new List<IdentidadeModel>();

                // percorre grupos de ramal
                foreach(GrupoRamalModel grupo in GrupoRamal) {   
                    // percorre ramais dos grupos
                    foreach (IdentidadeModel ident in grupo.ramais)
                    {
                        // A copy of userOpcoes is checked. Participants already offered, already
                        // queued in ramaisAdd, or of tipo "invalido" are skipped, so a missing
                        // participant is queued once even when several groups use it. Example:
                        // with options [invalido, A, B] and groups [C, A] and [C, invalido], only
                        // C is queued.
                        if(!ConfigurationManager.identidadeNaLista(ident, new List<IdentidadeModel>(userOpcoes))
                            && !ConfigurationManager.identidadeNaLista(ident, ramaisAdd)
                            && ident.tipo != "invalido")
                        {
                            ramaisAdd.Add(ConfigurationManager.getIdentidadeObjeto(ident));                            
                        }

                    }
                    // A null property name tells bindings that every property of the group
                    // changed.
                    grupo.RaisePropertyChanged(null);
                }

                foreach(IdentidadeModel ident in ramaisAdd)
                {
                    // Insertions wait until the scan is done, so userOpcoes stays unchanged while
                    // it is being checked. The position comes from Utils.getIndexToInsertRamais
                    // using the participant's indice.
                    userOpcoes.Insert(Utils.getIndexToInsertRamais(userOpcoes, ident.indice), ident);
                }

                // atualiza grupo com os objetos da lista de opcoes
                foreach (GrupoRamalModel grupo in GrupoRamal)
                {                    
                    // An indexed loop is used because foreach cannot replace elements. Each
                    // participant is swapped for what getIdentidadeObjeto returns, and this runs
                    // after the insertions above.
                    for (int i = 0; i < grupo.ramais.Count; i++)
                    {
                        grupo.ramais[i] = ConfigurationManager.getIdentidadeObjeto(grupo.ramais[i]);
                    }
                }

                // An empty name means all properties changed. The view needs this because the
                // userOpcoes setter raises nothing.
                RaisePropertyChanged(string.Empty);
            }
        }

        private List<TipoGrupoRamal> _tipoGrupo;
        /// <summary>
        /// This setter and those of tempoDesvioOpcoes and userOpcoes raise no notification. The
        /// view re-reads them only through a RaisePropertyChanged(string.Empty) call.
        /// </summary>
        public List<TipoGrupoRamal> tipoGrupoCombo
        {
            get { return _tipoGrupo; }
            set
            {
                _tipoGrupo = value;
            }
        }

        private ObservableCollection<GrupoRamalModel> _GrupoRamal;
        public ObservableCollection<GrupoRamalModel> GrupoRamal
        {
            get { return _GrupoRamal; }
            set
            {
                _GrupoRamal = value;
                RaisePropertyChanged("GrupoRamal");
            }
        }

        private List<ComboDescObject> _tempoDesvioOpcoes;
        public List<ComboDescObject> tempoDesvioOpcoes
        {
            get { return _tempoDesvioOpcoes; }
            set
            {
                _tempoDesvioOpcoes = value;
            }
        }

        private List<IdentidadeModel> _userOpcoes;
        public List<IdentidadeModel> userOpcoes
        {
            get { return _userOpcoes; }
            set
            {
                _userOpcoes = value;
            }
        }

        #endregion Atributos
        /// <summary>
        /// Initializes a new instance of the GrupoRamalViewModel class.
        /// </summary>
        public GrupoRamalViewModel()
        {
            // Each can-execute delegate returns true, so the buttons stay enabled and all checks
            // happen inside the Exec methods.
            AbrirModalProgPadrao = new RelayCommand(() => AbrirModalProgPadraoExec(), () => true);
            CancelaProgramacao = new RelayCommand(() => CancelaProgramacaoExec(), () => true);
            SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
            EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);

            Construtor();        
        }

        public RelayCommand AbrirModalProgPadrao { get; private set; }
        public void AbrirModalProgPadraoExec()
        {
            // Nothing is changed unless the user answers OK.
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                ConfigurationManager.grupoRamaisCarregaPadrao(true);
                Update();
                ConfigurationManager.grupoRamaisCarregaPadrao(true);
                Update();                
                Utils.growlNotifications.AddNotification(new Notification()
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão do Grupo de Ramais aplicada."
                });  
            }
        }



        public RelayCommand CancelaProgramacao { get; private set; }
        public void CancelaProgramacaoExec()
        {
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Passes false, where the default command passes true. Update then reloads the
                // groups.
                ConfigurationManager.grupoRamaisCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification()
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação do Grupo de Ramais desfeita."
                });  
            }
        }

        #region Enviar Programacao
        public RelayCommand EnviaProgramacao { get; private set; }
        public void EnviaProgramacaoExec()
        {
            // Invalid input stops the send before the loading screen is shown.
            if(!validaCamposLocal())
            {
                return;
            }

            ConfigurationManager.telaLoading(true);
            // The send runs on a thread-pool task. ContinueWith hands its ResultadoReq to the
            // callback, which still runs off the UI thread.
            Task.Run(() => ConfigurationManager.grupoRamaisEnviaProgramacao())
            .ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // Dispatcher.Invoke moves the work onto the UI thread for the dialog and notification.
            // The loading screen is turned off before the switch, so it closes for any result, and
            // results other than OK and Error show nothing.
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
                            Message = "Programação de Grupo de Ramais enviada para a central."
                        }); 
                        break;
                    case ResultadoReq.Error:
                        {
                            ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro",
                                MessageBoxButton.OK);
                            // The stored message is cleared only after the dialog has shown it.
                            ConfigurationManager.mensagemErroClear();
                        }
                        break;
                }
            });
        }


        /// <summary>
        /// Only entries whose tipo is "ramal" are checked. For each group it reports repeated
        /// participants and any participant ConfigurationManager flags as porteiro or alarme.
        /// Messages count groups from 1. Example: index 1 holding [R3, R3, invalido] gives one
        /// message for "Grupo 2". The method returns true only when no message was added.
        /// </summary>
        public static bool validaCampos(List<GrupoRamalModel> grupo_ramal)
        {
            erros = new List<string>();
            // caso algum grupo, tenha um ramal repetido, porteiro ou alarme.
            for (int i = 0; i < grupo_ramal.Count; i++)
            {
                var lista = grupo_ramal[i].ramais.Where(t => t.tipo == "ramal").ToList();
                // Duplicates are found by GroupBy with the objects' default equality. A group adds
                // one message however many values repeat, so [R1, R1, R2, R2] yields a single
                // duplicate error.
                if (lista.GroupBy(n => n).Any(c => c.Count() > 1))
                {
                    erros.Add("No Grupo [u][b]" + (i + 1) + "[/b][/u] existem participantes repetidos!");
                }

                // The two checks are independent, so a participant flagged as both adds two
                // messages. The name is read by casting the participant to RamalModel.
                foreach (IdentidadeModel ident in lista)
                {
                    if (ConfigurationManager.ramalEhPorteiro(ident))
                    {
                        erros.Add("No Grupo [u][b]" + (i + 1) + "[/b][/u] o ramal [u][b]" + ((RamalModel)ident).nome + "[/b][/u] não pode ser participante por ser porteiro.");
                    }

                    if (ConfigurationManager.ramalEhAlarme(ident))
                    {
                        erros.Add("No Grupo [u][b]" + (i + 1) + "[/b][/u] o ramal [u][b]" + ((RamalModel)ident).nome + "[/b][/u] não pode ser participante por ser zona de alarme.");
                    }

                }

            }
            if (erros.Count > 0)
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Joins the messages into one dialog text, one per line and each prefixed with "-". It
        /// returns false so that the calling command stops.
        /// </summary>
        private bool validaCamposLocal()
        {
            if (!validaCampos(GrupoRamal.ToList()))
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


        #region SalvaProgramacao
        public RelayCommand SalvaProgramacao { get; private set; }
        /// <summary>
        /// After validation, saving runs synchronously on the UI thread, unlike sending. Only an OK
        /// result reloads the view through Update, so on error the edited values remain on screen.
        /// </summary>
        public void SalvaProgramacaoExec()
        {
            if (!validaCamposLocal())
            {
                return;
            }

            switch (ConfigurationManager.grupoRamaisSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification()
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação do Grupo de Ramais salva."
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
        public void Construtor()
        {
            Logger.Log("Construindo VM");
            // Builds the same base options as the dummy setter. Participants missing from them are
            // added only when dummy is set.
            userOpcoes = new List<IdentidadeModel>();
            userOpcoes.Add(ConfigurationManager.invalidoIdentidade);
            userOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
            userOpcoes.AddRange(ConfigurationManager.ramaisDect);

            List<GrupoRamalModel> temp = new List<GrupoRamalModel>();
            // The list created above is replaced at once, so temp is
            // ConfigurationManager.grupoRamal itself. The ObservableCollection holds the same
            // group objects, so view edits and the renumbering below change the groups
            // ConfigurationManager keeps.
            temp = ConfigurationManager.grupoRamal;
            GrupoRamal = new ObservableCollection<GrupoRamalModel>(temp);
            
            // combobox tipo grupo
            tipoGrupoCombo = new List<TipoGrupoRamal>();
            // Each entry pairs a code from 0 to 3 with its label.
            tipoGrupoCombo.Add(new TipoGrupoRamal(0, "Desativado"));
            tipoGrupoCombo.Add(new TipoGrupoRamal(1, "Distribuidor"));
            tipoGrupoCombo.Add(new TipoGrupoRamal(2, "Hierárquico"));
            tipoGrupoCombo.Add(new TipoGrupoRamal(3, "Toque Múltiplo"));

            //combobox
            tempoDesvioOpcoes = new List<ComboDescObject>();
            // Values step by 5 from 15 to 35 while the labels read 3 to 7, so the bound value
            // differs from the text shown.
            tempoDesvioOpcoes.Add(new ComboDescObject(15,"3"));
            tempoDesvioOpcoes.Add(new ComboDescObject(20, "4"));
            tempoDesvioOpcoes.Add(new ComboDescObject(25, "5"));
            tempoDesvioOpcoes.Add(new ComboDescObject(30, "6"));
            tempoDesvioOpcoes.Add(new ComboDescObject(35, "7"));

            int cont_indice = 0;
            foreach (GrupoRamalModel grupo in temp)
            {
                // Groups are renumbered 0, 1, 2 and so on in list order on every run, overwriting
                // any earlier indice.
                grupo.indice = cont_indice++;
                for (var x = 0; x < grupo.ramais.Count; x++)
                {
                    grupo.ramais[x] = ConfigurationManager.getIdentidadeObjeto(grupo.ramais[x]);
                }
            }

        }

        /// <summary>
        /// Faz aquela atualização no ViewModel.
        /// </summary>
        public void Update()
        {
            // Construtor replaces GrupoRamal and every option list. The blanket notification then
            // makes the view re-read the lists whose setters stay silent.
            Construtor();
            RaisePropertyChanged(string.Empty);
        }
    }

    /// <summary>
    /// Item for the group-type combo, holding a numeric code and its label.
    /// </summary>
    public class TipoGrupoRamal
    {
        public int tipo { get; set; }
        public string descricao { get; set; }

        public TipoGrupoRamal(int tipo, string desc)
        {
            this.tipo = tipo;
            this.descricao = desc;
        }
    }
}

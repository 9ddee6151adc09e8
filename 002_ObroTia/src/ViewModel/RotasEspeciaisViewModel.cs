/*
 * Shows a grid of extensions against four special routes, each with a diurno and a noturno flag.
 * Construtor merges the ConfigurationManager.ramaisAnalogicos and ramaisDect entries into Ramal,
 * wraps the same items in the bindable Ramais, and numbers them. A check box whose name encodes
 * route and turno goes through ComandoCheck to set that flag on every item. A string of the same
 * shape goes through ComandoCheckDatagrid to recompute whether that column is fully checked,
 * stored in one of eight marca_todos properties. Default, undo and save run on the UI thread and
 * then call Update, which rebuilds the lists and re-derives all eight flags; sending runs on a
 * thread-pool task and reports back through the dispatcher.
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
using System.Windows.Controls;

namespace ObroTia.ViewModel
{
    public class RotasEspeciaisViewModel : ViewModelBase
    {
        /// <summary>
        /// Every command's can-execute delegate returns true, so all stay enabled. Construtor runs
        /// last, so Ramal, Ramais and Rotas are filled when construction returns.
        /// </summary>
        public RotasEspeciaisViewModel()
        {
            AbrirModalProgPadrao = new RelayCommand(() =>
            {
                AbrirModalProgPadraoExec();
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

            // The parameter arrives as object and is cast to CheckBox inside ComandoCheckExec.
            ComandoCheck = new RelayCommand<Object>((checkbox) => {
                ComandoCheckExec(checkbox);
            });

            ComandoCheckDatagrid = new RelayCommand<Object>((rotaTurno) => {
                ComandoCheckDatagridExec(rotaTurno);
            });

            Construtor();
        }

        public RelayCommand AbrirModalProgPadrao { get; private set; }

        /// <summary>
        /// Nothing changes unless the dialog returns OK. On OK it loads through
        /// rotasEspeciaisCarregaPadrao(true), and Update then re-reads the lists and recomputes the
        /// column flags before the success notification appears.
        /// </summary>
        public void AbrirModalProgPadraoExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", button) == MessageBoxResult.OK)
            {
                ConfigurationManager.rotasEspeciaisCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão de Rotas Especiais aplicada."
                });
            }
        }


        public RelayCommand CancelaProgramacao { get; private set; }

        /// <summary>
        /// Same flow as the default command, but it passes false to rotasEspeciaisCarregaPadrao.
        /// Update must follow so the grid and the eight marca_todos flags reflect whatever the
        /// loader left in ConfigurationManager.
        /// </summary>
        public void CancelaProgramacaoExec()
        {
            MessageBoxButton button = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", button) == MessageBoxResult.OK)
            {
                ConfigurationManager.rotasEspeciaisCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação de Rotas Especiais desfeita."
                });
            }
        }
        public RelayCommand EnviaProgramacao { get; private set; }

        /// <summary>
        /// The loading screen is shown on the UI thread first, then rotasEspeciaisEnviaProgramacao
        /// runs on a thread-pool task. The continuation hands its ResultadoReq to
        /// callback_EnviaProgramacao, which hides the loading screen again.
        /// </summary>
        public void EnviaProgramacaoExec()
        {
            ConfigurationManager.telaLoading(true); 
            System.Threading.Tasks.Task.Run(() => ConfigurationManager.rotasEspeciaisEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
            
        }

        /// <summary>
        /// The continuation runs off the UI thread, so all UI work is marshalled with
        /// Dispatcher.Invoke. The loading screen is hidden for every result. OK shows a
        /// notification, while Error shows ConfigurationManager.mensagemErro and only then calls
        /// mensagemErroClear, so the text is read before it is cleared. Any other value only hides
        /// the loading screen, and no Update happens here.
        /// </summary>
        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            Application.Current.Dispatcher.Invoke(() => {
                ConfigurationManager.telaLoading(false);
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Rotas Especiais enviada para a central."
                        });
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                    default:
                        break;
                }
            });
        }

        public RelayCommand SalvaProgramacao { get; private set; }

        /// <summary>
        /// Runs synchronously on the caller's thread, unlike sending. Only an OK result triggers
        /// Update; Error shows ConfigurationManager.mensagemErro and then clears it, and other
        /// results do nothing.
        /// </summary>
        public void SalvaProgramacaoExec()
        {

            switch (ConfigurationManager.rotasEspeciaisSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação de Rotas Especiais salva."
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



              public RelayCommand<Object> ComandoCheck { get; private set; }

        /// <summary>
        /// The check box Name must have the form R&lt;n&gt;_&lt;turno&gt;. Example: "R2_noturno"
        /// splits on '_' into "R2" and "noturno", and removing "R" leaves "2", so every item gets
        /// categoriaAcessoRotaEspecial2.noturno set to the box's IsChecked. A name without '_' or
        /// with a non-numeric route throws. A route outside 1–4 or another turno changes nothing.
        /// </summary>
        public void ComandoCheckExec(object checkbox)
        {
            var check = checkbox as CheckBox;
            var check_name = check.Name.Split('_');
            var rota = check_name[0];
            var turno = check_name[1];
            rota = rota.Replace("R", "");
            selecionaTodos(check.IsChecked.Value, int.Parse(rota), turno);
        }

        public RelayCommand<Object> ComandoCheckDatagrid { get; private set; }

        /// <summary>
        /// Recomputes one marca_todos flag from a string shaped D&lt;n&gt;_&lt;turno&gt;. Example:
        /// "D3_diurno" gives route 3 and turno "diurno". The loop scans Ramal and stops at the
        /// first item whose categoriaAcessoRotaEspecial3.diurno is false, so
        /// marca_todos_rota3_diurno becomes false, or true if no item is unchecked. An empty Ramal
        /// leaves the flag true, and unknown routes or turnos leave every flag unchanged.
        /// </summary>
        public void ComandoCheckDatagridExec(object rotaTurno)
        {

            var rota_turno = rotaTurno as String;
            var rota_turno_arr = rota_turno.Split('_');

            var rota = rota_turno_arr[0];
            var turno = rota_turno_arr[1];
            rota = rota.Replace("D", "");
            // Starts true so the flag stays set unless an unchecked item is found.
            Boolean marca_todos = true;

            switch (turno)
            {
                case "diurno":
                    switch (Int32.Parse(rota))
                    {
                        case 1:
                            for (int i = 0; i < Ramal.Count; i++)
                            {
                                if (Ramal[i].categoriaAcessoRotaEspecial1.diurno == false)
                                {
                                    marca_todos = false;
                                    break;
                                }
                            }
                            marca_todos_rota1_diurno = marca_todos;
                            break;
                        case 2:
                            for (int i = 0; i < Ramal.Count; i++)
                            {
                                if (Ramal[i].categoriaAcessoRotaEspecial2.diurno == false)
                                {
                                    marca_todos = false;
                                    break;
                                }
                            }
                            marca_todos_rota2_diurno = marca_todos;
                            break;
                        case 3:
                            for (int i = 0; i < Ramal.Count; i++)
                            {
                                if (Ramal[i].categoriaAcessoRotaEspecial3.diurno == false)
                                {
                                    marca_todos = false;
                                    break;
                                }
                            }
                            marca_todos_rota3_diurno = marca_todos;
                            break;
                        case 4:
                            for (int i = 0; i < Ramal.Count; i++)
                            {
                                if (Ramal[i].categoriaAcessoRotaEspecial4.diurno == false)
                                {
                                    marca_todos = false;
                                    break;
                                }
                            }
                            marca_todos_rota4_diurno = marca_todos;
                            break;
                        default:
                            break;
                    }
                    break;
                case "noturno":
                    switch (Int32.Parse(rota))
                    {
                        case 1:
                            for (int i = 0; i < Ramal.Count; i++)
                            {
                                if (Ramal[i].categoriaAcessoRotaEspecial1.noturno == false)
                                {
                                    marca_todos = false;
                                    break;
                                }
                            }
                            marca_todos_rota1_noturno = marca_todos;
                            break;
                        case 2:
                            for (int i = 0; i < Ramal.Count; i++)
                            {
                                if (Ramal[i].categoriaAcessoRotaEspecial2.noturno == false)
                                {
                                    marca_todos = false;
                                    break;
                                }
                            }
                            marca_todos_rota2_noturno = marca_todos;
                            break;
                        case 3:
                            for (int i = 0; i < Ramal.Count; i++)
                            {
                                if (Ramal[i].categoriaAcessoRotaEspecial3.noturno == false)
                                {
                                    marca_todos = false;
                                    break;
                                }
                            }
                            marca_todos_rota3_noturno = marca_todos;
                            break;
                        case 4:
                            for (int i = 0; i < Ramal.Count; i++)
                            {
                                if (Ramal[i].categoriaAcessoRotaEspecial4.noturno == false)
                                {
                                    marca_todos = false;
                                    break;
                                }
                            }
                            marca_todos_rota4_noturno = marca_todos;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            
        }

        /// <summary>
        /// Called by the constructor and by every Update, so the lists are rebuilt from
        /// ConfigurationManager each time. Ramal holds the ramaisAnalogicos entries first, then the
        /// ramaisDect entries. Ramais wraps the same RamalModel objects, which is why
        /// selecionaTodos writes through Ramais and those changes are seen when
        /// ComandoCheckDatagridExec scans Ramal.
        /// </summary>
        public void Construtor()
        {
            Logger.Log("Construindo VM");
            
            Ramal = new List<RamalModel>();
            Ramal.AddRange(ConfigurationManager.ramaisAnalogicos);
            Ramal.AddRange(ConfigurationManager.ramaisDect);
            Ramais = new ObservableCollection<RamalModel>(Ramal);
            Rotas = new List<RotaModel>();
            Rotas = ConfigurationManager.rotas;

            // indiceArray equals the position in the combined list. With 8 ramaisAnalogicos and 4
            // ramaisDect entries, the first group gets 0–7 and the second 8–11. Renumbering on
            // each rebuild keeps the values matching the current order.
            var i = 0;
            foreach(RamalModel c in Ramal)
            {
                c.indiceArray = i++;
            }
        }
        /// <summary>
        /// The eight calls re-derive every marca_todos flag from the freshly loaded items, using
        /// the same string form that ComandoCheckDatagridExec parses. RaisePropertyChanged with an
        /// empty name tells WPF bindings that all properties of this view model changed.
        /// </summary>
        public void Update()
        {
            Construtor();

            ComandoCheckDatagridExec("D1_diurno" );
            ComandoCheckDatagridExec("D1_noturno");
            ComandoCheckDatagridExec("D2_diurno");
            ComandoCheckDatagridExec("D2_noturno");
            ComandoCheckDatagridExec("D3_diurno");
            ComandoCheckDatagridExec("D3_noturno");
            ComandoCheckDatagridExec("D4_diurno");
            ComandoCheckDatagridExec("D4_noturno");

            RaisePropertyChanged(string.Empty);
        }


        private string _dummy;
        /// <summary>
        /// Assigning any value runs Update, forcing a full reload and recomputation of the flags.
        /// </summary>
        public string dummy
        {
            get { return _dummy; }
            set
            {
                Update();
            }
        }

        /// <summary>
        /// Lista de liberações de rotas especiais
        /// </summary>
        private ObservableCollection<RamalModel> _Ramais;
        public ObservableCollection<RamalModel> Ramais
        {
            get { return _Ramais; }
            set
            {
                _Ramais = value;
                RaisePropertyChanged("Ramais");
            }
        }

        /// <summary>
        /// Lista de liberações de rotas especiais
        /// </summary>
        private List<RamalModel> _ramal;
        /// <summary>
        /// Unlike Ramais, setting Ramal raises no change notification. It is the plain list scanned
        /// by ComandoCheckDatagridExec.
        /// </summary>
        public List<RamalModel> Ramal
        {
            get { return _ramal; }
            set
            {
                _ramal = value;
            }
        }

        /// <summary>
        /// Lista de Programações das rotas das especiais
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


        /// <summary>
        /// Walks Ramais and writes seleciona into one of eight flags on each item, chosen by turno
        /// and rota. The switch is evaluated per item, so with an unknown turno or a rota outside
        /// 1–4 the loop runs but writes nothing. No marca_todos property is updated here.
        /// </summary>
        private void selecionaTodos(Boolean seleciona, int rota, String turno)
        {
            for(int i = 0; i < Ramais.Count; i++)
            {
                switch (turno)
                {
                    case "diurno":
                        switch (rota)
                        {
                            case 1: Ramais[i].categoriaAcessoRotaEspecial1.diurno = seleciona; break;
                            case 2: Ramais[i].categoriaAcessoRotaEspecial2.diurno = seleciona; break;
                            case 3: Ramais[i].categoriaAcessoRotaEspecial3.diurno = seleciona; break;
                            case 4: Ramais[i].categoriaAcessoRotaEspecial4.diurno = seleciona; break;
                            default: break;
                        }
                        break;
                    case "noturno":
                        switch (rota)
                        {
                            case 1: Ramais[i].categoriaAcessoRotaEspecial1.noturno = seleciona; break;
                            case 2: Ramais[i].categoriaAcessoRotaEspecial2.noturno = seleciona; break;
                            case 3: Ramais[i].categoriaAcessoRotaEspecial3.noturno = seleciona; break;
                            case 4: Ramais[i].categoriaAcessoRotaEspecial4.noturno = seleciona; break;
                            default: break;
                        }
                        break;
                    default:
                        break;
                }
            }
            
        }

        /// <summary>
        /// Variaveis de controle dos botoes de select box no datagrid
        /// </summary>
        private Boolean _marca_todos_rota1_diurno;
        /// <summary>
        /// Only this setter skips equal values and raises no event then. The other seven raise
        /// PropertyChanged on every assignment, including during each Update.
        /// </summary>
        public Boolean marca_todos_rota1_diurno { get { return _marca_todos_rota1_diurno; }
            set { if (value == _marca_todos_rota1_diurno)
                    return;
                _marca_todos_rota1_diurno = value;
                RaisePropertyChanged("marca_todos_rota1_diurno"); } }
        private Boolean _marca_todos_rota1_noturno;
        public Boolean marca_todos_rota1_noturno
        {
            get { return _marca_todos_rota1_noturno; }
            set
            {
                _marca_todos_rota1_noturno = value;
                RaisePropertyChanged("marca_todos_rota1_noturno");
            }
        }
        private Boolean _marca_todos_rota2_diurno;
        public Boolean marca_todos_rota2_diurno
        {
            get { return _marca_todos_rota2_diurno; }
            set
            {
                _marca_todos_rota2_diurno = value;
                RaisePropertyChanged("marca_todos_rota2_diurno");
            }
        }
        private Boolean _marca_todos_rota2_noturno;
        public Boolean marca_todos_rota2_noturno
        {
            get { return _marca_todos_rota2_noturno; }
            set
            {
                _marca_todos_rota2_noturno = value;
                RaisePropertyChanged("marca_todos_rota2_noturno");
            }
        }
        private Boolean _marca_todos_rota3_diurno;
        public Boolean marca_todos_rota3_diurno
        {
            get { return _marca_todos_rota3_diurno; }
            set
            {
                _marca_todos_rota3_diurno = value;
                RaisePropertyChanged("marca_todos_rota3_diurno");
            }
        }
        private Boolean _marca_todos_rota3_noturno;
        public Boolean marca_todos_rota3_noturno
        {
            get { return _marca_todos_rota3_noturno; }
            set
            {
                _marca_todos_rota3_noturno = value;
                RaisePropertyChanged("marca_todos_rota3_noturno");
            }
        }
        private Boolean _marca_todos_rota4_diurno;
        public Boolean marca_todos_rota4_diurno
        {
            get { return _marca_todos_rota4_diurno; }
            set
            {
                _marca_todos_rota4_diurno = value;
                RaisePropertyChanged("marca_todos_rota4_diurno");
            }
        }
        private Boolean _marca_todos_rota4_noturno;
        public Boolean marca_todos_rota4_noturno
        {
            get { return _marca_todos_rota4_noturno; }
            set
            {
                _marca_todos_rota4_noturno = value;
                RaisePropertyChanged("marca_todos_rota4_noturno");
            }
        }



    }
}

/*
 * Backs the calendar programming screen. It exposes the date/time model (Calendario), the holiday
 * list and the automatic night-mode times, all read from ConfigurationManager, plus fixed combo
 * option lists and five commands. The load-default and undo commands ask for confirmation, have
 * ConfigurationManager reload the programming, then call Update to re-read its data and refresh
 * every binding. Save and send both validate first: save calls ConfigurationManager synchronously,
 * while send runs on a background task and returns to the UI thread through the dispatcher to hide
 * the loading screen and report the result. Validation messages pass through the static erros
 * list, which validaCampos refills and validaCamposLocal reads right after.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ObroTia.ViewModel
{
    public class CalendarioViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by all instances and replaced with a new list on every validaCampos call, so it
        /// only holds the messages of the most recent validation and must be read right after that
        /// call.
        /// </summary>
        public static List<string> erros;
        private SistemaModel _Sistema;
        private CalendarioModel _Calendario;
        private string _atualizaValores;
        private List<ComboDescObject> _diaSemanaOpcoes;
        private List<ComboDescObject> _turnoOpcoes;
        private List<ComboDescObject> _ativacaoNoturnoAutomaticoOpcoes;
        private List<FeriadoModel> _Feriados;
        private List<NoturnoAutomaticoModel> _NoturnoAutomatico;

        /// <summary>
        /// Wires each command to its Exec method with a CanExecute that always returns true. It
        /// then fills the combo lists with numeric codes paired with labels (day of week 0 Sunday
        /// to 6 Saturday, shift, night-mode activation) and loads the model data last through
        /// Construtor.
        /// </summary>
        public CalendarioViewModel()
        {
            AbrirProgPadraoModal = new RelayCommand(
                () => { this.AbrirProgPadraoModalExec(); },
                () => true);

            AbreCancelaProgramacaoModal = new RelayCommand(
                () => { this.AbreCancelaProgramacaoModalExec(); },
                () => true);

            SalvaProgramacao = new RelayCommand(
                () => { this.SalvaProgramacaoExec(); },
                () => true);

            EnviaProgramacao = new RelayCommand(
                () => { this.EnviaProgramacaoExec(); },
                () => true);

            SincronizarRelogio = new RelayCommand(
                () => { this.SincronizarRelogioExec(); },
                () => true);

            diaSemanaOpcoes = new List<ComboDescObject>();
            diaSemanaOpcoes.Add(new ComboDescObject(0, "Domingo"));
            diaSemanaOpcoes.Add(new ComboDescObject(1, "Segunda"));
            diaSemanaOpcoes.Add(new ComboDescObject(2, "Terça"));
            diaSemanaOpcoes.Add(new ComboDescObject(3, "Quarta"));
            diaSemanaOpcoes.Add(new ComboDescObject(4, "Quinta"));
            diaSemanaOpcoes.Add(new ComboDescObject(5, "Sexta"));
            diaSemanaOpcoes.Add(new ComboDescObject(6, "Sábado"));

            turnoOpcoes = new List<ComboDescObject>();
            turnoOpcoes.Add(new ComboDescObject(0, "Diurno"));
            turnoOpcoes.Add(new ComboDescObject(1, "Noturno"));

            ativacaoNoturnoAutomaticoOpcoes = new List<ComboDescObject>();
            ativacaoNoturnoAutomaticoOpcoes.Add(new ComboDescObject(0, "Desativado"));
            ativacaoNoturnoAutomaticoOpcoes.Add(new ComboDescObject(1, "Todos os dias"));
            ativacaoNoturnoAutomaticoOpcoes.Add(new ComboDescObject(2, "Dias úteis"));

            Construtor();
        }

        public RelayCommand AbrirProgPadraoModal
        {
            get;
            private set;
        }

        public void AbrirProgPadraoModalExec()
        {
            MessageBoxButton btn = MessageBoxButton.OKCancel;
            // Only an OK answer proceeds: ConfigurationManager loads the programming with argument
            // true, then Update re-reads the data it now holds, and only then is the success
            // notification shown.
            if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", btn) == MessageBoxResult.OK)
            {
                ConfigurationManager.progCalendarioCarregaPadrao(true);
                this.Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação padrão de Calendário aplicada."
                });
            }
        }

        public RelayCommand AbreCancelaProgramacaoModal
        {
            get;
            private set;
        }

        public void AbreCancelaProgramacaoModalExec()
        {
            MessageBoxButton btn = MessageBoxButton.OKCancel;
            if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", btn) == MessageBoxResult.OK)
            {
                // Same flow as the default command, but passing false; the dialog and notification
                // describe this as undoing the changed programming.
                ConfigurationManager.progCalendarioCarregaPadrao(false);
                this.Update();
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Programação de Calendário desfeita."
                });
            }
        }

        /// <summary>
        /// Checks the date/time fields, the holidays and the night-mode times, collecting every
        /// problem instead of stopping at the first, and returns true only when none was found. Day
        /// is checked only against 1..31 regardless of month, so day 31 with month 2 passes.
        /// Messages wrap the bad value in bold/underline bracket tags.
        /// </summary>
        public static Boolean validaCampos(CalendarioModel calendario, List<FeriadoModel> feriados, List<NoturnoAutomaticoModel> noturno_automatico)
        {
            erros = new List<string>();

            if ((calendario.dia < 1) || (calendario.dia > 31))
            {
                erros.Add("Dia [b][u]" + calendario.dia.ToString() + "[/u][/b] inválido!");
            }
            if ((calendario.mes < 1) || (calendario.mes > 12))
            {
                erros.Add("Mês [b][u]" + calendario.mes.ToString() + "[/u][/b] inválido!");
            }
            if ((calendario.horaInt < 0) || (calendario.horaInt > 23))
            {
                erros.Add("Hora [b][u]" + calendario.horaInt.ToString() + "[/u][/b] inválida!");
            }
            if ((calendario.minuto < 0) || (calendario.minuto > 59))
            {
                erros.Add("Minuto [b][u]" + calendario.minuto.ToString() + "[/u][/b] inválido!");
            }
            if ((calendario.segundo < 0) || (calendario.segundo > 59))
            {
                erros.Add("Segundo [b][u]" + calendario.segundo.ToString() + "[/u][/b] inválido!");
            }

            for (int i = 0; i < feriados.Count; i++)
            {
                // A holiday with both dia and mes at 0 counts as an empty slot and is skipped
                // entirely; if only one of them is 0, the range check below reports it.
                if ((feriados[i].dia != 0) || (feriados[i].mes != 0))
                {
                    if ((feriados[i].dia < 1) || (feriados[i].dia > 31) || (feriados[i].mes < 1) || (feriados[i].mes > 12))
                    {
                        erros.Add("Feriado " + feriados[i].dataFormatada + " inválido");
                    }
                    // Duplicates are found by comparing the formatted date, and one message is
                    // added per occurrence, so two holidays on the same date produce two identical
                    // messages.
                    if (feriados.Where(x => x.dataFormatada == feriados[i].dataFormatada).Count() > 1)
                    {
                        erros.Add("O Feriado [u][b]" + feriados[i].dataFormatada + "[/b][/u] está repetido.");
                    }
                }
            }


            for (int i = 0; i < noturno_automatico.Count; i++)
            {
                // Entries whose minuto_do_dia is 65535 are left out of the duplicate check;
                // otherwise each repeated time, as with holidays, yields one message per
                // occurrence.
                if ((noturno_automatico[i].minuto_do_dia != 65535) && noturno_automatico.Where(x => x.minuto_do_dia == noturno_automatico[i].minuto_do_dia).Count() > 1)
                {
                    erros.Add("O Horário de Noturno Automático [u][b]" + noturno_automatico[i].horaFormatada + "[/b][/u] está repetido.");
                }
            }


            if (erros.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the static validation on this instance's data. On failure it joins the messages as
        /// dash-prefixed lines in one error dialog. The return value tells the caller whether
        /// saving or sending may go on.
        /// </summary>
        private Boolean validaCamposLocal()
        {
            if (!CalendarioViewModel.validaCampos(Calendario, Feriados, NoturnoAutomatico))
            {
                string errosConcatenados = "";
                foreach (string erro in CalendarioViewModel.erros)
                {
                    errosConcatenados += "-" + erro + Environment.NewLine;
                }
                ModernDialog.ShowMessage(errosConcatenados, "erro", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        public RelayCommand SincronizarRelogio
        {
            get;
            private set;
        }

        public void SincronizarRelogioExec()
        {
            // Asks the model to take its time from the PC; nothing is saved or sent here.
            Calendario.getTimeFromPC();
        }

        public RelayCommand EnviaProgramacao
        {
            get;
            private set;
        }

        /// <summary>
        /// Validation runs on the UI thread before anything else. The loading screen is then turned
        /// on and the send runs on a thread-pool task. The continuation reads the task's Result and
        /// is not bound to the UI thread, which is why the callback goes through the dispatcher.
        /// </summary>
        public void EnviaProgramacaoExec()
        {
            if (!this.validaCamposLocal())
            {
                return;
            }
            ConfigurationManager.telaLoading(true);

            Task.Run(() => ConfigurationManager.progCalendarioEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // Marshals to the UI thread, which owns the dialogs, notifications and loading screen.
            // The loading screen is hidden first whatever the result, and results other than OK
            // and Error show nothing further.
            Application.Current.Dispatcher.Invoke(delegate {
                ConfigurationManager.telaLoading(false); 
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification
                        {
                            Title = "Sucesso",
                            ImageUrl = null,
                            Message = "Programação de Calendário enviada para a central."
                        });
                        break;
                    case ResultadoReq.Error:
                        // The error text is held by ConfigurationManager and cleared right after
                        // it is displayed.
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
            // Saving is synchronous on the UI thread; only on OK is the data re-read by Update,
            // before the notification.
            switch (ConfigurationManager.progCalendarioSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    this.Update();
                    Utils.growlNotifications.AddNotification(new Notification
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Programação de Calendário salva."
                    });
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }
        }

        /// <summary>
        /// Takes Sistema, the holiday list, the calendar model and the night-mode list from
        /// ConfigurationManager. The Sistema and Calendario setters raise their own change events,
        /// while the two list setters raise none.
        /// </summary>
        private void Construtor()
        {
            Logger.Log("Construindo VM");
            Sistema = ConfigurationManager.sistema;
            Feriados = ConfigurationManager.feriados;
            Calendario = ConfigurationManager.informacoes.calendario;
            NoturnoAutomatico = ConfigurationManager.noturno_automatico;
        }

        public void Update()
        {
            this.Construtor();
            // An empty property name tells WPF bindings that every property changed, which is what
            // refreshes the list properties whose setters do not notify.
            this.RaisePropertyChanged(string.Empty);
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
                this.RaisePropertyChanged("Sistema");
            }
        }

        public CalendarioModel Calendario
        {
            get
            {
                return _Calendario;
            }
            set
            {
                _Calendario = value;
                this.RaisePropertyChanged("Calendario");
            }
        }

        public string atualizaValores
        {
            get
            {
                return _atualizaValores;
            }
            set
            {
                this.RaisePropertyChanged("atualizaValores");
            }
        }

        public List<ComboDescObject> diaSemanaOpcoes
        {
            get
            {
                return _diaSemanaOpcoes;
            }
            set
            {
                _diaSemanaOpcoes = value;
            }
        }

        public List<ComboDescObject> turnoOpcoes
        {
            get
            {
                return _turnoOpcoes;
            }
            set
            {
                _turnoOpcoes = value;
            }
        }

        public List<ComboDescObject> ativacaoNoturnoAutomaticoOpcoes
        {
            get
            {
                return _ativacaoNoturnoAutomaticoOpcoes;
            }
            set
            {
                _ativacaoNoturnoAutomaticoOpcoes = value;
            }
        }

        public List<FeriadoModel> Feriados
        {
            get
            {
                return _Feriados;
            }
            set
            {
                _Feriados = value;
            }
        }

        public List<NoturnoAutomaticoModel> NoturnoAutomatico
        {
            get
            {
                return _NoturnoAutomatico;
            }
            set
            {
                _NoturnoAutomatico = value;
            }
        }
    }
}

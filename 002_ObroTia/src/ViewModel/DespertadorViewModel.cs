/*
 * Backs the alarm (despertador) screen for analog and DECT extensions. Construtor merges both
 * extension lists from ConfigurationManager and fills their formatted time strings; Update reruns
 * it and refreshes every binding. Save and send first run validaCampos, which fills the static
 * erros list, and validaCamposLocal shows those messages if any. Applying the defaults and undoing
 * changes ask for confirmation and reload through ConfigurationManager. Sending runs in a worker
 * task and reports back on the UI thread.
 */
using System.Collections.Generic;


using FirstFloor.ModernUI.Windows.Controls;
using ObroTia.Model;
using ObroTia.Resources;
using GalaSoft.MvvmLight.Command;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;

namespace ObroTia.ViewModel
{
    public class DespertadorViewModel : ViewModelBase
    {

        // for errors
        static public List<string> erros;

        #region Public Properties


        private string _dummy;

        private List<ComboDescObject> _numeroToquesOpcoes;

        public List<ComboDescObject> numeroToquesOpcoes
        {
            get
            {
                return _numeroToquesOpcoes;
            }

            set
            {
                _numeroToquesOpcoes = value;
            }
        }



        private SistemaModel _Sistema;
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
        /// Bound list that notifies; Ramal holds the working list built by Construtor and raises no
        /// notification.
        /// </summary>
        private List<RamalModel> _Ramais;
        public List<RamalModel> Ramais
        {
            get
            {
                return _Ramais;
            }

            set
            {
                _Ramais = value;
                RaisePropertyChanged("Ramais");
            }
        }


        /// <summary>
        /// The setter ignores the value and calls Update, so any write from the view reloads all
        /// extension data and refreshes every binding.
        /// </summary>
        public string dummy
        {
            get
            {
                return _dummy;
            }

            set
            {
                Update();
            }
        }


        private List<RamalModel> _ramal;
        public List<RamalModel> Ramal
        {
            get
            {
                return _ramal;
            }

            set
            {
                _ramal = value;
            }
        }


        /// <summary>
        /// Frequency choices whose tipo is a DespertadorFrequencia member cast to int.
        /// </summary>
        private List<FrequenciaDespertador> _frequenciaDespertador;
        public List<FrequenciaDespertador> frequenciaDespertador
        {
            get
            {
                return _frequenciaDespertador;
            }

            set
            {
                _frequenciaDespertador = value;
            }
        }

        #endregion



        #region public commands

        public DespertadorViewModel()
        {
            AbrirModalProgPadrao = new RelayCommand(() => AbrirModalProgPadraoExec(), () => true);
            CancelaProgramacao = new RelayCommand(() => CancelaProgramacaoExec(), () => true);
            SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
            EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);

            // Runs before the option lists below are built; later calls through Update do not
            // rebuild those lists.
            Construtor();

            frequenciaDespertador = new List<FrequenciaDespertador>();

            frequenciaDespertador.Add(new FrequenciaDespertador((int)DespertadorFrequencia.DESATIVADO, "Desativado"));
            frequenciaDespertador.Add(new FrequenciaDespertador((int)DespertadorFrequencia.UMAVEZ, "Uma vez"));
            frequenciaDespertador.Add(new FrequenciaDespertador((int)DespertadorFrequencia.DIARIAMENTE, "Diariamente"));
            frequenciaDespertador.Add(new FrequenciaDespertador((int)DespertadorFrequencia.DIAS_UTEIS, "Dias úteis"));
            frequenciaDespertador.Add(new FrequenciaDespertador((int)DespertadorFrequencia.REPETIDAMENTE, "Repetidamente"));







            numeroToquesOpcoes = new List<ComboDescObject>();
            // Values i*5 with two-digit labels: i = 3 to 7 gives 15, 20, 25, 30 and 35, shown as
            // "03" to "07".
            for (int i = 3; i <= 7; i++)
            {
                numeroToquesOpcoes.Add(new ComboDescObject(i * 5, (i).ToString("00")));
            }

        }

        #region AbrirModalProgPadrao


        public RelayCommand AbrirModalProgPadrao { get; private set; }

        public void AbrirModalProgPadraoExec()
        {
            const string question = "Confirma aplicar programação padrão?";
            const string caption = "Alerta";
            var result = ModernDialog.ShowMessage(question, caption, MessageBoxButton.OKCancel);

            if (result == MessageBoxResult.OK)
            {
                ConfigurationManager.despertadorCarregaPadrao(true);
                Update();

                Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação padrão de Despertador aplicada." });
            }
        }

        #endregion

        #region CancelaProgramacao


        public RelayCommand CancelaProgramacao { get; private set; }

        public void CancelaProgramacaoExec()
        {
            const string question = "Confirma desfazer programação alterada?";
            const string caption = "Alerta";
            var result = ModernDialog.ShowMessage(question, caption, MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                // Same loader as the default programming but with false; Update then rebuilds the
                // extension lists from the reloaded data.
                ConfigurationManager.despertadorCarregaPadrao(false);
                Update();

                Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de Despertador desfeita." });
            }
        }

        #endregion


        #region Valida Dados

        /// <summary>
        /// Collects one message per broken rule: an alarm that is not disabled with hour 255, a
        /// repeating alarm at "00:00", and a repeating alarm with an empty start time. One
        /// extension can add several messages. Returns true only when erros ends up empty.
        /// </summary>
        static public bool validaCampos(List<RamalModel> ramais )
        {
            erros = new List<string>();

            foreach (RamalModel ramal in ramais)
            {
                if (ramal.tipo_despertador != (byte) DespertadorFrequencia.DESATIVADO && ramal.hora_despertador == 255)

                {
                    erros.Add("O ramal [b][u]" + ramal.nome + "[/u][/b] está com a hora inválida.");
                }

                // Compares horaFormatada, so Construtor must have filled it before validation
                // runs.
                if (ramal.tipo_despertador == (byte)DespertadorFrequencia.REPETIDAMENTE && ramal.horaFormatada.Equals("00:00"))
                {
                    erros.Add("No ramal [b][u]" + ramal.nome + "[/u][/b] se for do tipo repeditamente a hora não pode ser zero.");
                }


                if (ramal.tipo_despertador == (byte)DespertadorFrequencia.REPETIDAMENTE && string.IsNullOrEmpty(ramal.horaFormatadaUltimoDisparo))
                {
                    erros.Add("O ramal [b][u]" + ramal.nome + "[/u][/b] está com a hora inicial inválida.");
                }
            }

            if (erros.Count > 0)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Joins the messages, each prefixed with "-" and ending in a newline (two errors A and B
        /// give "-A", newline, "-B", newline), and shows them in one dialog.
        /// </summary>
        private bool validaCamposLocal()
        {
            if(!validaCampos(Ramais))
            {
                string erro = "";

                foreach(string s in erros)
                {
                    erro += "-" + s + System.Environment.NewLine;
                }

                ModernDialog.ShowMessage(erro, "erro", MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        #endregion


        #region SalvaProgramacao

        public RelayCommand SalvaProgramacao { get; private set; }

        public void SalvaProgramacaoExec()
        {
            if(!validaCamposLocal())
            {
                return;
            }

            ResultadoReq resultReq = ConfigurationManager.despertadorSalvaProgramacao();

            switch (resultReq)
            {
                case ResultadoReq.OK:
                    
                    Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de Despertador salva." });
                    Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;

            }
        }

        #endregion


        #region EnviaProgramacao

        public RelayCommand EnviaProgramacao { get; private set; }

        public void EnviaProgramacaoExec()
        {
            // Validation runs before the loading screen appears, so a failed check never shows the
            // loading screen.
            if (!validaCamposLocal())
            {
                return;
            }


            ConfigurationManager.telaLoading(true);

            var task = Task.Run(() =>
                     {
                         return ConfigurationManager.despertadorEnviaProgramacao();

                     }).ContinueWith(antecedent =>
                     {
                         callback_EnviaProgramacao(antecedent.Result);
                     });
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {

                ConfigurationManager.telaLoading(false);

                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de Despertador enviada para a central." });
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }


            });
        }

        #endregion



        /// <summary>
        /// Rebuilds Ramal with analog extensions first, then DECT ones, and formats times with two
        /// digits: hour 7, minute 5 gives "07:05". It also copies horaFormatada into ramaisOriginal
        /// at ramal.indice, so indice must be a valid index there.
        /// </summary>
        public void Construtor()
        {
            Logger.Log("Construindo VM");

            Ramal = new List<RamalModel>();
            Ramal.AddRange(ConfigurationManager.ramaisAnalogicos);
            Ramal.AddRange(ConfigurationManager.ramaisDect);

            foreach(RamalModel ramal in Ramal)
            {
                ramal.horaFormatada = ramal.hora_despertador.ToString("00") + ":" + ramal.minuto_despertador.ToString("00");
                ramal.horaFormatadaUltimoDisparo = ramal.hora_ultimo_disparo.ToString("00") + ":" + ramal.minuto_ultimo_disparo.ToString("00");

                ConfigurationManager.ramaisOriginal[ramal.indice].horaFormatada = ramal.horaFormatada;
            }

            // A new list holding the same RamalModel objects: edits to an extension show in both
            // lists, but adding or removing items does not.
            Ramais = new List<RamalModel>(Ramal);
            Sistema = ConfigurationManager.sistema;

        }

        #region Update
        public void Update()
        {
            Construtor();

            // An empty property name refreshes all bindings, including the lists that never
            // notify.
            RaisePropertyChanged(string.Empty);
        }
        #endregion

        #endregion


    }




}

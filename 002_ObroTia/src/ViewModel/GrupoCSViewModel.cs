/*
 * Backs a screen that edits chefe-secretária groups, where each group has slots chefe1, chefe2,
 * secretaria1 and secretaria2 holding IdentidadeModel values. Construtor builds the selectable
 * list userOpcoes and adds identities that groups reference but the list lacks. It then rebinds
 * each slot through getIdentidadeObjeto and wraps the groups in an ObservableCollection. The
 * commands follow one pattern: validate with the static validaCampos, which fills the static erros
 * list, then save synchronously or send on a background task with a dispatcher callback. Defaults
 * and undo go through grupoCSCarregaPadrao followed by Update.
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
using System.Threading.Tasks;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;

namespace ObroTia.ViewModel
{
    public class GrupoCSViewModel : ViewModelBase, GalaSoft.MvvmLight.ICleanup
    {
        /// <summary>
        /// Static, so it is shared by all instances. Each validaCampos call replaces it, and
        /// validaCamposLocal reads it right afterwards.
        /// </summary>
        public static List<string> erros;

        #region --- --- --- --- --- Commands
        public RelayCommand AbrirModalProgPadrao { get; private set; }

        public void AbrirModalProgPadraoExec()
        {
            MessageBoxResult msgBox = ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", MessageBoxButton.OKCancel);
            if (msgBox == MessageBoxResult.OK)
            {
                // The undo command passes false instead of true; that argument is the only
                // difference between the two commands.
                ConfigurationManager.grupoCSCarregaPadrao(true);
                Update();
                Utils.growlNotifications.AddNotification(new Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação padrão do Grupo Chefe-Secretária aplicada." });
            }
        }

        public RelayCommand CancelaProgramacao { get; private set; }

        public void CancelaProgramacaoExec()
        {
            MessageBoxResult msgBox = ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", MessageBoxButton.OKCancel);
            if (msgBox == MessageBoxResult.OK)
            {
                ConfigurationManager.grupoCSCarregaPadrao(false);
                Update();
                Utils.growlNotifications.AddNotification(new Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação do Grupo Chefe-Secretária desfeita." });
            }
        }

        /// <summary>
        /// Each group is checked for repeated participants, for having at least one chefe and one
        /// secretária, for porteiro and alarm-zone slots, and for participants that also appear in
        /// other groups. No check stops the others, so one group can produce several messages,
        /// including the same text more than once.
        /// </summary>
        public static bool validaCampos(List<GrupoCSModel> grupoCS)
        {
            erros = new List<string>();
            for (int i = 0; i < grupoCS.Count; i++)
            {
                // This one message is built per group and can be added up to three times, once per
                // duplicate check that fails.
                string participantesRepetidos = "No Grupo [u][b]" + (i + 1) + "[/b][/u] existem participantes repetidos!";

                // A slot whose tipo is "invalido" is empty, and a check is skipped when its first
                // slot is empty. The three checks cover all six pairs, so two empty slots are
                // never counted as a repetition.
                if (grupoCS[i].chefe1.tipo != "invalido")
                {
                    if (grupoCS[i].chefe1.Equals(grupoCS[i].chefe2) ||
                        grupoCS[i].chefe1.Equals(grupoCS[i].secretaria1) ||
                        grupoCS[i].chefe1.Equals(grupoCS[i].secretaria2))
                    {
                        erros.Add(participantesRepetidos);
                    }
                }

                if (grupoCS[i].chefe2.tipo != "invalido")
                {
                    if (grupoCS[i].chefe2.Equals(grupoCS[i].secretaria1) ||
                        grupoCS[i].chefe2.Equals(grupoCS[i].secretaria2))
                    {
                        erros.Add(participantesRepetidos);
                    }
                }

                if (grupoCS[i].secretaria1.tipo != "invalido")
                {
                    if (grupoCS[i].secretaria1.Equals(grupoCS[i].secretaria2))
                    {
                        erros.Add(participantesRepetidos);
                    }
                }

                // The XOR reports a group where exactly one side has someone. For example, chefe1
                // set with both secretárias "invalido" gives true ^ false, which is an error. A
                // group with all four slots "invalido" gives false ^ false and passes.
                if (
                    (grupoCS[i].chefe1.tipo != "invalido" || grupoCS[i].chefe2.tipo != "invalido") ^
                    (grupoCS[i].secretaria1.tipo != "invalido" || grupoCS[i].secretaria2.tipo != "invalido")
                )
                {
                    erros.Add("O Grupo [u][b]" + (i + 1) + "[/b][/u] deve ter no mínimo um chefe e uma secretária!");
                }

                // All four slots are tested against the porteiro rule and then the alarm-zone
                // rule, with one message per slot and rule that names the slot position.
                if (ConfigurationManager.ramalEhPorteiro(grupoCS[i].chefe1))
                {
                    erros.Add("O Ramal " + ((RamalModel)grupoCS[i].chefe1).nome + " não pode ser chefe 1 do Grupo [u][b]" + (i + 1) + "[/b][/u] por ser porteiro.");
                }
                if (ConfigurationManager.ramalEhPorteiro(grupoCS[i].chefe2))
                {
                    erros.Add("O Ramal " + ((RamalModel)grupoCS[i].chefe2).nome + " não pode ser chefe 2 do Grupo [u][b]" + (i + 1) + "[/b][/u] por ser porteiro.");
                }
                if (ConfigurationManager.ramalEhPorteiro(grupoCS[i].secretaria1))
                {
                    erros.Add("O Ramal " + ((RamalModel)grupoCS[i].secretaria1).nome + " não pode ser secretaria 1 do Grupo [u][b]" + (i + 1) + "[/b][/u] por ser porteiro.");
                }
                if (ConfigurationManager.ramalEhPorteiro(grupoCS[i].secretaria2))
                {
                    erros.Add("O Ramal " + ((RamalModel)grupoCS[i].secretaria2).nome + " não pode ser secretaria 2 do Grupo [u][b]" + (i + 1) + "[/b][/u] por ser porteiro.");
                }

                if (ConfigurationManager.ramalEhAlarme(grupoCS[i].chefe1))
                {
                    erros.Add("O Ramal " + ((RamalModel)grupoCS[i].chefe1).nome + " não pode ser chefe 1 do Grupo [u][b]" + (i + 1) + "[/b][/u] por ser zona de alarme.");
                }
                if (ConfigurationManager.ramalEhAlarme(grupoCS[i].chefe2))
                {
                    erros.Add("O Ramal " + ((RamalModel)grupoCS[i].chefe2).nome + " não pode ser chefe 2 do Grupo [u][b]" + (i + 1) + "[/b][/u] por ser zona de alarme.");
                }
                if (ConfigurationManager.ramalEhAlarme(grupoCS[i].secretaria1))
                {
                    erros.Add("O Ramal " + ((RamalModel)grupoCS[i].secretaria1).nome + " não pode ser secretaria 1 do Grupo [u][b]" + (i + 1) + "[/b][/u] por ser zona de alarme.");
                }
                if (ConfigurationManager.ramalEhAlarme(grupoCS[i].secretaria2))
                {
                    erros.Add("O Ramal " + ((RamalModel)grupoCS[i].secretaria2).nome + " não pode ser secretaria 2 do Grupo [u][b]" + (i + 1) + "[/b][/u] por ser zona de alarme.");
                }

                // Group i is compared with every other group j, so a shared participant is
                // reported from both sides. For example, with three groups sharing someone between
                // the first and third, i=0,j=2 flags group 1 and i=2,j=0 flags group 3.
                for (int j = 0; j < grupoCS.Count; j++)
                {
                    if (i != j)
                    {
                        if (grupoCS[j].ContemParticipante(grupoCS[i].chefe1) ||
                            grupoCS[j].ContemParticipante(grupoCS[i].chefe2) ||
                            grupoCS[j].ContemParticipante(grupoCS[i].secretaria1) ||
                            grupoCS[j].ContemParticipante(grupoCS[i].secretaria2))
                        {
                            erros.Add("O Grupo [u][b]" + (i + 1) + "[/b][/u] está com um participante em outro grupo!");
                        }
                    }
                }
            }

            if (erros.Count > 0)
            {
                return false;
            }
            return true;
        }

        private bool validaCamposLocal()
        {
            // ToList copies the observable collection into the List that the static validator
            // takes.
            if (!validaCampos(GrupoCS.ToList()))
            {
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

            ConfigurationManager.telaLoading(true);
            // The send runs on a background task, and the continuation passes its result to the
            // callback.
            Task.Run(() => ConfigurationManager.grupoCSEnviaProgramacao()).ContinueWith(antecedent => callback_EnviaProgramacao(antecedent.Result));
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // The continuation runs off the UI thread, so UI work is dispatched back to it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ConfigurationManager.telaLoading(false);

                // Only OK and Error are handled; any other value just hides the loading screen.
                // The OK case does not call Update, unlike a successful save.
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de Grupo de Chefe-Secretária enviada para a central." });
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }
            });
        }

        public RelayCommand SalvaProgramacao { get; private set; }

        public void SalvaProgramacaoExec()
        {
            // checar erros
            if(!validaCamposLocal())
            {
                return;
            }

            // Save runs synchronously on the UI thread, and a successful save rebuilds the view
            // through Update.
            switch (ConfigurationManager.grupoCSSalvaProgramacao())
            {
                case ResultadoReq.OK:
                    Utils.growlNotifications.AddNotification(new Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de Grupo Chefe-Secretária salva." });
                    Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }

        }
        #endregion

        #region --- --- --- --- --- Inicializadores

        public GrupoCSViewModel()
        {
            AbrirModalProgPadrao = new RelayCommand(() => AbrirModalProgPadraoExec(), () => true);
            CancelaProgramacao = new RelayCommand(() => CancelaProgramacaoExec(), () => true);
            SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
            EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);
            Construtor();
        }

        /// <summary>
        /// The order of steps matters: the option list is completed before the groups are rebound,
        /// and GrupoCS is assigned last so its notification fires with the groups already prepared.
        /// </summary>
        public void Construtor()
        {
            Logger.Log("Construindo VM");



            // ramais
            Ramal = new List<RamalModel>();
            // The Ramal setter raises no change notification; Update's all-properties notification
            // covers it.
            Ramal = ConfigurationManager.ramais;

            List<GrupoCSModel> gcs = new List<GrupoCSModel>();
            // gcs holds the group objects returned by ConfigurationManager.grupoCS. The loop below
            // sets indice and the slot values on those same objects.
            gcs = ConfigurationManager.grupoCS;


            // monta uma lista de opcoes de usuario
            userOpcoes = new List<IdentidadeModel>();
            userOpcoes.Add(ConfigurationManager.invalidoIdentidade);    // primeiro esta a opção padrão
            userOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos); // depois os ramais
            userOpcoes.AddRange(ConfigurationManager.ramaisDect);

            // Collects non-empty slot identities that are not yet among the options. The second
            // pass re-checks each one against the growing userOpcoes, so an identity used by
            // several groups is inserted only once. Its position comes from
            // Utils.getIndexToInsertRamais using identidade.indice.
            List<IdentidadeModel> invalidosParaInsertion = new List<IdentidadeModel>();
            // percorre os grupos existentes
            foreach (GrupoCSModel participantes in gcs)
            {
                // checa se o objeto do grupo existe na lista de opcoes, caso nao exista
                // obtem os index necessarios para inserir na ordem correta
                if (
                    !ConfigurationManager.identidadeNaLista(participantes.chefe1, new List<IdentidadeModel>(userOpcoes)) &&
                    participantes.chefe1.tipo != "invalido")
                {
                    invalidosParaInsertion.Add(participantes.chefe1);
                }
                if (
                    !ConfigurationManager.identidadeNaLista(participantes.chefe2, new List<IdentidadeModel>(userOpcoes)) &&
                    participantes.chefe2.tipo != "invalido")
                {
                    invalidosParaInsertion.Add(participantes.chefe2);
                }
                if (
                    !ConfigurationManager.identidadeNaLista(participantes.secretaria1, new List<IdentidadeModel>(userOpcoes)) &&
                    participantes.secretaria1.tipo != "invalido")
                {
                    invalidosParaInsertion.Add(participantes.secretaria1);
                }
                if (
                    !ConfigurationManager.identidadeNaLista(participantes.secretaria2, new List<IdentidadeModel>(userOpcoes)) &&
                    participantes.secretaria2.tipo != "invalido")
                {
                    invalidosParaInsertion.Add(participantes.secretaria2);
                }
            }

            // insere os invalidos na ordem correta
            foreach (var identidade in invalidosParaInsertion) if (!ConfigurationManager.identidadeNaLista(identidade, userOpcoes)) { userOpcoes.Insert(
                Utils.getIndexToInsertRamais(userOpcoes, identidade.indice), 
                identidade);
            }

            // atualiza os objetos de grupo com as IdentidadeModels
            int index = 0;
            // Groups are numbered 0, 1, 2 and so on in list order, and each slot is replaced by
            // the object getIdentidadeObjeto returns for it.
            foreach (GrupoCSModel participantes in gcs)
            {
                participantes.indice = index++;
                participantes.chefe1 = ConfigurationManager.getIdentidadeObjeto(participantes.chefe1);
                participantes.chefe2 = ConfigurationManager.getIdentidadeObjeto(participantes.chefe2);
                participantes.secretaria1 = ConfigurationManager.getIdentidadeObjeto(participantes.secretaria1);
                participantes.secretaria2 = ConfigurationManager.getIdentidadeObjeto(participantes.secretaria2);
            }

            // The ObservableCollection copies the list's elements. Adding or removing items does
            // not touch gcs, but the group objects themselves are shared.
            GrupoCS = new ObservableCollection<GrupoCSModel>(gcs);
        }

        #endregion

        #region --- --- --- --- --- Variaveis

        private ObservableCollection<GrupoCSModel> _GrupoCS;
        public ObservableCollection<GrupoCSModel> GrupoCS
        {
            get
            {
                return _GrupoCS;
            }
            set
            {
                _GrupoCS = value;
                RaisePropertyChanged("GrupoCS");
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

        private List<IdentidadeModel> _userOpcoes;
        /// <summary>
        /// Like Ramal, this setter raises no notification and relies on Update's refresh of every
        /// binding.
        /// </summary>
        public List<IdentidadeModel> userOpcoes
        {
            get
            {
                return _userOpcoes;
            }
            set
            {
                _userOpcoes = value;
            }
        }


        #endregion
        #region --- --- --- --- --- Atualizador
        /// <summary>
        /// Rebuilds all state from ConfigurationManager and then notifies every binding at once.
        /// </summary>
        public void Update()
        {
            Construtor();
            RaisePropertyChanged(string.Empty);
        }

        private string _dummy;
        /// <summary>
        /// Assigning any value triggers Update and discards the value, so the getter keeps
        /// returning the unassigned _dummy.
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
        #endregion
    }
}

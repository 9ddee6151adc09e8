/*
 * Backs the DISA settings screen. It exposes the SistemaModel taken from ConfigurationManager and
 * fixed option lists for combo boxes, and it offers four commands. Applying the defaults and
 * undoing changes both ask for confirmation, reload through ConfigurationManager and call Update
 * so that bindings read the model again. Saving runs on the calling thread, while sending to the
 * central runs in a worker task and reports back through the dispatcher. Error text comes from
 * ConfigurationManager.mensagemErro and is cleared after it is shown.
 */
using FirstFloor.ModernUI.Windows.Controls;
using ObroTia.Model;
using ObroTia.Resources;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace ObroTia.ViewModel
{
	public class DISAViewModel : ViewModelBase
	{
		#region Public Properties

		/// <summary>
		/// Reassigned from ConfigurationManager.sistema by Construtor every time Update runs.
		/// </summary>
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
        /// Codes 0 to 4. None of the three option lists raises a change notification; they are
        /// filled once in the constructor.
        /// </summary>
        private List<ComboDescObject> _MensagemDiurnaOpcoes;
        public List<ComboDescObject> MensagemDiurnaOpcoes
        {
            get
            {
                return _MensagemDiurnaOpcoes;
            }

            set
            {
                _MensagemDiurnaOpcoes = value;
            }
        }

        private List<ComboDescObject> _tempoMensagemOpcoes;
        public List<ComboDescObject> tempoMensagemOpcoes
        {
            get
            {
                return _tempoMensagemOpcoes;
            }

            set
            {
                _tempoMensagemOpcoes = value;
            }
        }


        private List<ComboDescObject> _MensagemIntegralOpcoes;
        public List<ComboDescObject> MensagemIntegralOpcoes
        {
            get
            {
                return _MensagemIntegralOpcoes;
            }

            set
            {
                _MensagemIntegralOpcoes = value;
            }
        }

        #endregion

        #region public commands

        public DISAViewModel()
		{
			AbrirProgPadraoModal = new RelayCommand(() => AbrirProgPadraoModalExec(), () => true);
			AbreCancelaProgramacaoModal = new RelayCommand(() => AbreCancelaProgramacaoModalExec(), () => true);
			SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
			EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);


            MensagemDiurnaOpcoes = new List<ComboDescObject>();
            MensagemDiurnaOpcoes.Add( new ComboDescObject(0, "Desabilitado"));
            MensagemDiurnaOpcoes.Add( new ComboDescObject(1, "De Fábrica Diurno"));
            MensagemDiurnaOpcoes.Add( new ComboDescObject(2, "De Fábrica Noturno"));
            MensagemDiurnaOpcoes.Add( new ComboDescObject(3, "Local Diurno"));
            MensagemDiurnaOpcoes.Add( new ComboDescObject(4, "Local Noturno"));


            MensagemIntegralOpcoes = new List<ComboDescObject>();
            MensagemIntegralOpcoes.Add(new ComboDescObject(0, "Desabilitado"));
            MensagemIntegralOpcoes.Add(new ComboDescObject(1, "De Fábrica Diurna"));
            MensagemIntegralOpcoes.Add(new ComboDescObject(2, "Local Diurna"));

            // Code 0 is labelled "Imediato" and codes 1 to 10 by their number, 11 entries in all.
            tempoMensagemOpcoes = new List<ComboDescObject>();
            tempoMensagemOpcoes.Add(new ComboDescObject(0, "Imediato"));
            for (int i = 1; i <= 10; i++)
            {
                tempoMensagemOpcoes.Add(new ComboDescObject(i, i.ToString()));
            }

            Construtor();
        }

        #region AbrirProgPadraoModal

        public RelayCommand AbrirProgPadraoModal { get; private set; }

		public void AbrirProgPadraoModalExec()
		{
			const string question = "Confirma aplicar programação padrão?";
			const string caption = "Alerta";
			var result = ModernDialog.ShowMessage(question, caption, MessageBoxButton.OKCancel);

			if (result == MessageBoxResult.OK)
			{
				// true selects the default programming, while undo passes false; Update then reads
				// back the reloaded Sistema.
				ConfigurationManager.DISACarregaPadrao(true);
				Update();

				Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação padrão de DISA aplicada." });
			}
		}

		#endregion



		#region AbreCancelaProgramacaoModal

		public RelayCommand AbreCancelaProgramacaoModal { get; private set; }

		public void AbreCancelaProgramacaoModalExec()
		{
			const string question = "Confirma desfazer programação alterada?";
			const string caption = "Alerta";
			var result = ModernDialog.ShowMessage(question, caption, MessageBoxButton.OKCancel);
			if (result == MessageBoxResult.OK)
			{
                ConfigurationManager.DISACarregaPadrao(false);
				Update();

				Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de DISA desfeita." });
			}
		}

		#endregion

        #region EnviaProgramacao

        public RelayCommand EnviaProgramacao { get; private set; }

        public void EnviaProgramacaoExec()
        {
            // Hidden again inside callback_EnviaProgramacao, on the UI thread.
            ConfigurationManager.telaLoading(true);

            var task = Task.Run(() =>
                    {
                        return ConfigurationManager.DISAEnviaProgramacao();

                    }).ContinueWith(antecedent =>
                    {
                        // antecedent.Result is the ResultadoReq returned by DISAEnviaProgramacao.
                        callback_EnviaProgramacao(antecedent.Result);
                    });
        }

        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            // The continuation runs on a worker thread, so the UI work is marshalled through the
            // dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {

                ConfigurationManager.telaLoading(false);

                // Only OK and Error produce feedback; for any other value the loading screen is
                // just hidden.
                switch (resultado)
                {
                    case ResultadoReq.OK:
                        Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de DISA enviada para a central." });
                        break;
                    case ResultadoReq.Error:
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }


            });
        }

        #endregion

        #region SalvaProgramacao
        public RelayCommand SalvaProgramacao { get; private set; }

		public void SalvaProgramacaoExec()
		{
            // Runs on the calling thread, so the UI waits until the save returns.
            ResultadoReq resultReq = ConfigurationManager.DISASalvaProgramacao();

            switch (resultReq)
            {
                case ResultadoReq.OK:

                    Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification() { Title = "Sucesso", ImageUrl = null, Message = "Programação de DISA salva." });
                    // Reloading only on success keeps the user's edits on screen when the save
                    // fails.
                    Update();
                    break;
                case ResultadoReq.Error:
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;

            }

        }

			#endregion


        /// <summary>
        /// Logs and reloads Sistema; it is called from the constructor and from Update.
        /// </summary>
        private void Construtor()
		{

			Logger.Log("Construindo VM");
			Sistema = ConfigurationManager.sistema;
		}

		#region Update
		public void Update()
		{
			Construtor();

			// An empty property name signals that every property changed, so all bindings read
			// again, including the option lists that never notify.
			RaisePropertyChanged(string.Empty);

        }
		#endregion

		#endregion


	}

}

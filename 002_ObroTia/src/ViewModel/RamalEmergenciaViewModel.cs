/*
 * Backs the emergency-call screen: the user picks the extension that places an emergency call and
 * its destination, both stored on the shared SistemaModel from ConfigurationManager. Construtor
 * builds the two option lists, starting with the "invalid" entry, followed by analog and DECT
 * extensions (and routes for the destination), and inserts the currently stored choice when the
 * lists lack it. Saving and sending both first run validaCampos, whose static error list
 * validaCamposLocal then turns into one dialog. Sending runs on a background task and reports back
 * on the UI thread; every other action reloads the view through Update.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ObroTia.ViewModel
{
	public class RamalEmergenciaViewModel : ViewModelBase
	{
		/// <summary>
		/// Shared by all instances and by static callers; each validaCampos call replaces it, so it
		/// must be read right after that call and before another validation runs.
		/// </summary>
		public static List<string> erros;

		private List<IdentidadeModel> _RamalEmergenciaOpcoes;

		private List<IdentidadeModel> _RamalEmergenciaDestinoOpcoes;

		private IdentidadeModel _RamalEmergencia;

		private IdentidadeModel _RamalEmergenciaDestino;

		private string _RamalEmergenciaNumeroExterno;

		private string _dummy;

		private SistemaModel _Sistema;

		public RelayCommand AbreCancelaProgramacaoModal
		{
			get;
			private set;
		}

		public RelayCommand AbrirProgPadraoModal
		{
			get;
			private set;
		}

		public RelayCommand EnviaProgramacao
		{
			get;
			private set;
		}

		public RelayCommand SalvaProgramacao
		{
			get;
			private set;
		}

		/// <summary>
		/// Neither option list raises a change notification when replaced; Update's all-properties
		/// notification is what makes bindings re-read them.
		/// </summary>
		public List<IdentidadeModel> RamalEmergenciaDestinoOpcoes
		{
			get
			{
				return this._RamalEmergenciaDestinoOpcoes;
			}
			set
			{
				this._RamalEmergenciaDestinoOpcoes = value;
			}
		}

		public List<IdentidadeModel> RamalEmergenciaOpcoes
		{
			get
			{
				return this._RamalEmergenciaOpcoes;
			}
			set
			{
				this._RamalEmergenciaOpcoes = value;
			}
		}

		public string dummy
		{
			get
			{
				return this._dummy;
			}
			// Any write through a binding, even of an unchanged value, triggers a full reload via
			// Update.
			set
			{
				this._dummy = value;
				this.Update();
			}
		}

		public IdentidadeModel RamalEmergencia
		{
			get
			{
				return this._RamalEmergencia;
			}
			set
			{
				this._RamalEmergencia = value;
				base.RaisePropertyChanged("RamalEmergencia");
			}
		}

		public IdentidadeModel RamalEmergenciaDestino
		{
			get
			{
				return this._RamalEmergenciaDestino;
			}
			set
			{
				this._RamalEmergenciaDestino = value;
				base.RaisePropertyChanged("RamalEmergenciaDestino");
			}
		}

		public string RamalEmergenciaNumeroExterno
		{
			get
			{
				return this._RamalEmergenciaNumeroExterno;
			}
			set
			{
				this._RamalEmergenciaNumeroExterno = value;
				base.RaisePropertyChanged("RamalEmergenciaNumeroExterno");
			}
		}

		/// <summary>
		/// The screen edits fields of this object directly, and it is the same object
		/// ConfigurationManager.sistema returned when Construtor last ran.
		/// </summary>
		public SistemaModel Sistema
		{
			get
			{
				return this._Sistema;
			}
			set
			{
				this._Sistema = value;
				base.RaisePropertyChanged("Sistema");
			}
		}

		public RamalEmergenciaViewModel() : base()
		{
			this.AbrirProgPadraoModal = new RelayCommand(() => this.AbrirProgPadraoModalExec(), () => true);
			this.AbreCancelaProgramacaoModal = new RelayCommand(() => this.AbreCancelaProgramacaoModalExec(), () => true);
			this.SalvaProgramacao = new RelayCommand(() => this.SalvaProgramacaoExec(), () => true);
			this.EnviaProgramacao = new RelayCommand(() => this.EnviaProgramacaoExec(), () => true);
			// Construtor runs last, after all commands exist, so the option lists are filled
			// before any binding reads them.
			this.Construtor();
		}

		public void AbrirProgPadraoModalExec()
		{
			var msgButton = System.Windows.MessageBoxButton.OKCancel;
			if (FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", msgButton, null) == System.Windows.MessageBoxResult.OK)
			{
				// Called with true here; AbreCancelaProgramacaoModalExec calls the same method
				// with false. Update then rebuilds the lists and selections from the new state.
				ConfigurationManager.ramalEmergenciaCarregaPadrao(true);
				this.Update();
				Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
				{
					Title = "Sucesso",
					ImageUrl = null,
					Message = "Programação padrão de Ramal de Emergência aplicada."
				});
			}
		}

		public void AbreCancelaProgramacaoModalExec()
		{
			var msgButton = System.Windows.MessageBoxButton.OKCancel;
			if (FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", msgButton, null) == System.Windows.MessageBoxResult.OK)
			{
				ConfigurationManager.ramalEmergenciaCarregaPadrao(false);
				this.Update();
				Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
				{
					Title = "Sucesso",
					ImageUrl = null,
					Message = "Programação de Ramal de Emergência desfeita."
				});
			}
		}

		private void callback_EnviaProgramacao(ResultadoReq resultado)
		{
			// Invoked from a task continuation off the UI thread, so the work is marshalled to the
			// dispatcher. The loading screen is hidden whatever the result; values other than OK
			// and Error only hide it.
			System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(delegate()
			{
				ConfigurationManager.telaLoading(false);
				switch (resultado)
				{
					case ResultadoReq.OK:
						{
							Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
							{
								Title = "Sucesso",
								ImageUrl = null,
								Message = "Programação de Ramal de Emergência enviada para a central."
							});
							break;
						}

					case ResultadoReq.Error:
						{
							var msgButton = System.Windows.MessageBoxButton.OK;
							FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", msgButton, null);
							ConfigurationManager.mensagemErroClear();
							// The stored error text is cleared once shown, so a later failure does
							// not repeat it.
							break;
						}
				}
			}));
		}

		private void Construtor()
		{
			Logger.Log("Construindo VM");
			this.Sistema = ConfigurationManager.sistema;
			this.RamalEmergenciaOpcoes = new List<IdentidadeModel>();
			// The "invalid" entry is always first, so an unset choice still has an item to
			// display.
			this.RamalEmergenciaOpcoes.Add(ConfigurationManager.invalidoIdentidade);
			this.RamalEmergenciaOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
			this.RamalEmergenciaOpcoes.AddRange(ConfigurationManager.ramaisDect);
			// If the stored caller is absent from the built list (for example, an extension the
			// lists from ConfigurationManager do not include) and its tipo is not "invalido", it
			// is inserted at the position Utils.getIndexToInsertRamais gives for its indice, so
			// the current value can still be shown. A copy of the list is passed to the membership
			// check.
			if (!ConfigurationManager.identidadeNaLista(this.Sistema.ramal_realiza_chamada_emergencia, new List<IdentidadeModel>(this.RamalEmergenciaOpcoes)) && this.Sistema.ramal_realiza_chamada_emergencia.tipo != "invalido")
			{
				this.RamalEmergenciaOpcoes.Insert(Utils.getIndexToInsertRamais(this.RamalEmergenciaOpcoes, this.Sistema.ramal_realiza_chamada_emergencia.indice), this.Sistema.ramal_realiza_chamada_emergencia);
			}
			this.RamalEmergenciaDestinoOpcoes = new List<IdentidadeModel>();
			this.RamalEmergenciaDestinoOpcoes.Add(ConfigurationManager.invalidoIdentidade);
			this.RamalEmergenciaDestinoOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
			this.RamalEmergenciaDestinoOpcoes.AddRange(ConfigurationManager.ramaisDect);
			// The destination may also be a route, so all routes follow the extensions here; the
			// same missing-value insertion is then applied.
			this.RamalEmergenciaDestinoOpcoes.AddRange(ConfigurationManager.getAllRotas());
			if (!ConfigurationManager.identidadeNaLista(this.Sistema.destino_chamada_emergencia, new List<IdentidadeModel>(this.RamalEmergenciaDestinoOpcoes)) && this.Sistema.destino_chamada_emergencia.tipo != "invalido")
			{
				this.RamalEmergenciaDestinoOpcoes.Insert(Utils.getIndexToInsertRamais(this.RamalEmergenciaDestinoOpcoes, this.Sistema.destino_chamada_emergencia.indice), this.Sistema.destino_chamada_emergencia);
			}
			// Runs after both lists are built, so the membership checks above saw the values as
			// they came from ConfigurationManager.sistema; each field is then replaced by what
			// ConfigurationManager.getIdentidadeObjeto returns for it.
			this.Sistema.ramal_realiza_chamada_emergencia = ConfigurationManager.getIdentidadeObjeto(this.Sistema.ramal_realiza_chamada_emergencia);
			this.Sistema.destino_chamada_emergencia = ConfigurationManager.getIdentidadeObjeto(this.Sistema.destino_chamada_emergencia);
		}

		public void EnviaProgramacaoExec()
		{
			// Validation runs before the loading screen appears, so a rejected send returns
			// without needing to hide it.
			if (!this.validaCamposLocal())
			{
				return;
			}
			ConfigurationManager.telaLoading(true);
			// The send runs on the thread pool; the continuation passes its ResultadoReq to
			// callback_EnviaProgramacao.
			System.Threading.Tasks.Task.Run(() => ConfigurationManager.ramalEmergenciaEnviaProgramacao()).ContinueWith(delegate(System.Threading.Tasks.Task<ResultadoReq> antecedent)
			{
				this.callback_EnviaProgramacao(antecedent.Result);
			});
		}

		public void SalvaProgramacaoExec()
		{
			if (!this.validaCamposLocal())
			{
				return;
			}
			// Saving is synchronous on the calling thread; the view is reloaded only on OK.
			switch (ConfigurationManager.ramalEmergenciaSalvaProgramacao())
			{
				case ResultadoReq.OK:
					{
						Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
						{
							Title = "Sucesso",
							ImageUrl = null,
							Message = "Programação de Ramal de Emergência salva."
						});
						this.Update();
						break;
					}

				case ResultadoReq.Error:
					{
						var msgButton = System.Windows.MessageBoxButton.OK;
						FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", msgButton, null);
						ConfigurationManager.mensagemErroClear();
						break;
					}
			}
		}

		/// <summary>
		/// Rebuilds the option lists and selections, then raises a notification with an empty name,
		/// which WPF treats as every property having changed.
		/// </summary>
		public void Update()
		{
			this.Construtor();
			base.RaisePropertyChanged(string.Empty);
		}

		/// <summary>
		/// Fills erros and returns true only when it ends up empty. Every rule applies only when
		/// the calling side is of tipo "ramal" (case-insensitive); any other caller type passes
		/// with no checks at all.
		/// </summary>
		public static bool validaCampos(SistemaModel sistema)
		{
			RamalEmergenciaViewModel.erros = new List<string>();
			if (sistema.ramal_realiza_chamada_emergencia.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
			{
				// Example: caller tipo "ramal" indice 3 and destination tipo "ramal" indice 3
				// produce this error. Here tipo is compared case-sensitively, unlike the check
				// above.
				if (sistema.ramal_realiza_chamada_emergencia.tipo == sistema.destino_chamada_emergencia.tipo && sistema.ramal_realiza_chamada_emergencia.indice == sistema.destino_chamada_emergencia.indice)
				{
					RamalEmergenciaViewModel.erros.Add("O Ramal que realiza a chamada de emergência" + Environment.NewLine + " não pode ser igual ao destino!");
				}
				if (ConfigurationManager.ramalEhPorteiro(sistema.ramal_realiza_chamada_emergencia))
				{
					// The caller is cast to RamalModel to read its nome; the [u][b] tags are kept
					// as part of the message text.
					RamalEmergenciaViewModel.erros.Add("O Ramal [u][b]" + ((RamalModel)sistema.ramal_realiza_chamada_emergencia).nome + "[/b][/u] não pode ser ramal que realiza a chamada de emergência" + Environment.NewLine + " por ser porteiro.");
				}
				if (ConfigurationManager.ramalEhAlarme(sistema.ramal_realiza_chamada_emergencia))
				{
					RamalEmergenciaViewModel.erros.Add("O Ramal [u][b]" + ((RamalModel)sistema.ramal_realiza_chamada_emergencia).nome + "[/b][/u] não pode ser ramal que realiza a chamada de emergência" + Environment.NewLine + " por ser zona de alarme.");
				}
				// The destination's porteiro and alarm checks also run only inside the "ramal"
				// branch, so they are skipped whenever the caller is not a ramal.
				if (ConfigurationManager.ramalEhPorteiro(sistema.destino_chamada_emergencia))
				{
					RamalEmergenciaViewModel.erros.Add("O Ramal [u][b]" + ((RamalModel)sistema.destino_chamada_emergencia).nome + "[/b][/u] não pode ser destino da chamada de emergência" + Environment.NewLine + " por ser porteiro.");
				}
				if (ConfigurationManager.ramalEhAlarme(sistema.destino_chamada_emergencia))
				{
					RamalEmergenciaViewModel.erros.Add("O Ramal [u][b]" + ((RamalModel)sistema.destino_chamada_emergencia).nome + "[/b][/u] não pode ser destino da chamada de emergência" + Environment.NewLine + " por ser zona de alarme.");
				}
			}
			if (RamalEmergenciaViewModel.erros.Count > 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		private bool validaCamposLocal()
		{
			// Must read erros straight after validaCampos, since that static list holds only the
			// most recent run's messages.
			if (!RamalEmergenciaViewModel.validaCampos(this.Sistema))
			{
				string msg = "";
				// Each error becomes its own line with a leading dash; two errors A and B yield
				// "-A", newline, "-B", newline.
				foreach (string erro in RamalEmergenciaViewModel.erros)
				{
					msg = msg + "-" + erro + Environment.NewLine;
				}
				var msgButton = System.Windows.MessageBoxButton.OK;
				FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(msg, "erro", msgButton, null);
				return false;
			}
			return true;
		}
	}
}

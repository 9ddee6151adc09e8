/*
 * Backs an editing screen for economy extensions, combining analog and DECT extensions from
 * ConfigurationManager into lists a view can bind to, plus two fixed minute lists for combo boxes.
 * Four relay commands let the user load the default settings, undo changes, save locally or send
 * to the central. The commands work on state held in ConfigurationManager, then call Update, which
 * rebuilds the lists through Construtor and notifies every binding. Sending runs on a background
 * task and its result is marshalled back to the UI thread before any dialog or notification is
 * shown.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ObroTia.ViewModel
{
	/// <summary>
	/// Pairs a numeric value with the text a combo box shows for it; tempoRamaisEconomicos is built
	/// from these.
	/// </summary>
	public class ComboDescObject
	{
		public int indice { get; set; }

		public string descricao { get; set; }

		public ComboDescObject(int indice, string desc)
		{
			this.indice = indice;
			this.descricao = desc;
		}
	}

	/// <summary>
	/// Pairs a numeric type code with display text, in the same shape as ComboDescObject.
	/// </summary>
	public class TiposDeTronco
	{
		public int tipo { get; set; }

		public string descricao { get; set; }

		public TiposDeTronco(int tipo, string desc)
		{
			this.tipo = tipo;
			this.descricao = desc;
		}
	}

	public class RamaisEconomicosViewModel : ViewModelBase
	{
		private string _dummy;

		private ObservableCollection<IdentidadeModel> _Ramais;

		private List<RamalModel> _ramal;

		private List<int> _TempoCombo;

		private List<ComboDescObject> _tempoRamaisEconomicos;

		public RelayCommand AbrirModalProgPadrao
		{
			get;
			private set;
		}

		public RelayCommand CancelaProgramacao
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
		/// Every write, even of the same value, calls Update and so reloads the extension lists
		/// from ConfigurationManager.
		/// </summary>
		public string dummy
		{
			get
			{
				return this._dummy;
			}
			set
			{
				this._dummy = value;
				this.Update();
			}
		}

		public ObservableCollection<IdentidadeModel> Ramais
		{
			get
			{
				return this._Ramais;
			}
			set
			{
				this._Ramais = value;
				base.RaisePropertyChanged("Ramais");
			}
		}

		public List<RamalModel> Ramal
		{
			get
			{
				return this._ramal;
			}
			set
			{
				this._ramal = value;
				base.RaisePropertyChanged("Ramal");
			}
		}

		/// <summary>
		/// This setter and the one for tempoRamaisEconomicos raise no change notification; both
		/// lists are filled only in the constructor.
		/// </summary>
		public List<int> TempoCombo
		{
			get
			{
				return this._TempoCombo;
			}
			set
			{
				this._TempoCombo = value;
			}
		}

		public List<ComboDescObject> tempoRamaisEconomicos
		{
			get
			{
				return this._tempoRamaisEconomicos;
			}
			set
			{
				this._tempoRamaisEconomicos = value;
			}
		}

		/// <summary>
		/// Commands are created before Construtor runs, and the two minute lists are filled after
		/// it; Construtor does not read them.
		/// </summary>
		public RamaisEconomicosViewModel() : base()
		{
			this.AbrirModalProgPadrao = new RelayCommand(() => this.AbrirModalProgPadraoExec(), () => true);
			this.CancelaProgramacao = new RelayCommand(() => this.CancelaProgramacaoExec(), () => true);
			this.SalvaProgramacao = new RelayCommand(() => this.SalvaProgramacaoExec(), () => true);
			this.EnviaProgramacao = new RelayCommand(() => this.EnviaProgramacaoExec(), () => true);
			this.Construtor();
			this.TempoCombo = new List<int>();
			// Holds 60 entries, the values 0 through 59.
			for (int i = 0; i < 60; i++)
			{
				this.TempoCombo.Add(i);
			}
			this.tempoRamaisEconomicos = new List<ComboDescObject>();
			// Holds 61 entries: value 0 shows "Desligado", and a value such as 5 shows "5".
			this.tempoRamaisEconomicos.Add(new ComboDescObject(0, "Desligado"));
			for (int j = 1; j <= 60; j++)
			{
				this.tempoRamaisEconomicos.Add(new ComboDescObject(j, j.ToString("0")));
			}
		}

		public void AbrirModalProgPadraoExec()
		{
			var msgButton = System.Windows.MessageBoxButton.OKCancel;
			if (FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", msgButton, null) == System.Windows.MessageBoxResult.OK)
			{
				// Called with true here; CancelaProgramacaoExec calls the same method with false.
				// Update then reloads the view from the resulting state.
				ConfigurationManager.ramaisEconomicosCarregaPadrao(true);
				this.Update();
				Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
				{
					Title = "Sucesso",
					ImageUrl = null,
					Message = "Programação padrão de Ramais Econômicos aplicada."
				});
			}
		}

		public void CancelaProgramacaoExec()
		{
			var msgButton = System.Windows.MessageBoxButton.OKCancel;
			if (FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", msgButton, null) == System.Windows.MessageBoxResult.OK)
			{
				ConfigurationManager.ramaisEconomicosCarregaPadrao(false);
				this.Update();
				Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
				{
					Title = "Sucesso",
					ImageUrl = null,
					Message = "Programação de Ramais Econômicos desfeita."
				});
			}
		}

		private void callback_EnviaProgramacao(ResultadoReq resultado)
		{
			// The continuation that calls this runs off the UI thread, so the work is marshalled
			// onto the dispatcher before touching the loading screen, dialogs or notifications.
			// The loading screen is hidden for every result; results other than OK and Error only
			// hide it.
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
								Message = "Programação de Ramais Econômicos enviada para a central."
							});
							break;
						}

					case ResultadoReq.Error:
						{
							var msgButton = System.Windows.MessageBoxButton.OK;
							FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", msgButton, null);
							// The stored error text is cleared once shown, so a later failure does
							// not display it again.
							ConfigurationManager.mensagemErroClear();
							break;
						}
				}
			}));
		}

		public void Construtor()
		{
			Logger.Log("Construindo VM");
			// Rebuilds from scratch on every call: analog extensions first, then DECT. Ramais is
			// replaced with a new collection copied from Ramal rather than edited in place.
			this.Ramal = new List<RamalModel>();
			this.Ramal.AddRange(ConfigurationManager.ramaisAnalogicos);
			this.Ramal.AddRange(ConfigurationManager.ramaisDect);
			this.Ramais = new ObservableCollection<IdentidadeModel>(this.Ramal);
		}

		public void EnviaProgramacaoExec()
		{
			ConfigurationManager.telaLoading(true);
			// The send runs on the thread pool while the loading screen is up; the continuation
			// passes the ResultadoReq to callback_EnviaProgramacao.
			System.Threading.Tasks.Task.Run(() => ConfigurationManager.ramaisEconomicosEnviaProgramacao()).ContinueWith(delegate(System.Threading.Tasks.Task<ResultadoReq> antecedent)
			{
				this.callback_EnviaProgramacao(antecedent.Result);
			});
		}

		public void SalvaProgramacaoExec()
		{
			// Unlike sending, saving runs synchronously on the calling thread, and the view is
			// reloaded only when the result is OK.
			switch (ConfigurationManager.ramaisEconomicosSalvaProgramacao())
			{
				case ResultadoReq.OK:
					{
						Utils.growlNotifications.AddNotification(new GrowlNotifications.Notification
						{
							Title = "Sucesso",
							ImageUrl = null,
							Message = "Programação de Ramais Econômicos salva."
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

		public void Update()
		{
			this.Construtor();
			// An empty property name tells WPF bindings that all properties changed, which also
			// refreshes the lists whose setters raise nothing.
			base.RaisePropertyChanged(string.Empty);
		}
	}
}

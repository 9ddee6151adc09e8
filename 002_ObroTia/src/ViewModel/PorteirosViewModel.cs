/*
 * Backs the screen that programs the first two doormen (porteiros). Construtor reads the
 * porteiros, routes and FXS ports from ConfigurationManager and fills the combo lists for type,
 * physical position and answerer. The two position setters keep each doorman's position list free
 * of the other's choice and write the choice back into the model. The save and send commands first
 * run validaCampos; saving is synchronous, while sending runs on a background task whose result is
 * marshalled back to the UI thread. Update re-runs Construtor and then notifies every property.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ObroTia.ViewModel
{
	public class PorteirosViewModel : ViewModelBase, IDataErrorInfo
	{
		/// <summary>
		/// Shared by all instances and replaced on every validaCampos call; validaCamposLocal reads
		/// it right after the call, so nothing else should validate in between.
		/// </summary>
		public static List<string> erros;

		/// <summary>
		/// Snapshot copied in Construtor; the selecionadoPos setters iterate it, so Construtor must
		/// assign it before those setters run, which it does by setting them last.
		/// </summary>
		private List<FXSModel> fxs;

		private List<PorteiroModel> _Porteiros;
		private List<ComboDescObject> _PosicoesFisicas;

		private ObservableCollection<ComboDescObject> _TiposPorteiro1Opcoes;
		private List<ComboDescObject> _TiposPorteiro2Opcoes;

		private ObservableCollection<ComboDescObject> _PosicaoFisicaPorteiro1Opcoes;
		private ObservableCollection<ComboDescObject> _PosicaoFisicaPorteiro2Opcoes;
		/// <summary>
		/// Holds a single entry: the index of the last FXS port, labelled "CN34".
		/// </summary>
		private List<ComboDescObject> _PosicaoFisicaPorteiro1OpcoesInterface;

		private List<IdentidadeModel> _atendedorPorteiro1Opcoes;
		private List<IdentidadeModel> _atendedorPorteiro2Opcoes;

		private List<ComboDescObject> _tempoComando;
		private List<ComboDescObject> _tempoEspera;

		private List<ComboDescObject> _AtendedoresAtivosOpcoes;

		private bool _IsTooltipIP700Enabled;

		private List<RotaModel> _rotas;

		/// <summary>
		/// Values match PorteiroModel.tipo_porteiro and the indice of the type combo entries.
		/// </summary>
		private enum TipoPorteiro
		{
			DESABILITADO = 0,
			CORPORATIVO = 1,
			INTERFACE = 2
		}

		/// <summary>
		/// The collections are created before Construtor runs because Construtor clears and refills
		/// them instead of creating them; all four commands are always executable.
		/// </summary>
		public PorteirosViewModel()
		{
			this.AbrirProgPadraoModal = new RelayCommand
				(() => AbrirProgPadraoModalExec(),
				() => true
			);

			this.AbreCancelaProgramacaoModal = new RelayCommand
				(() => AbreCancelaProgramacaoModalExec(),
				() => true
			);

			this.SalvaProgramacao = new RelayCommand
				(() => SalvaProgramacaoExec(),
				() => true
			);

			this.EnviaProgramacao = new RelayCommand
				(() => EnviaProgramacaoExec(),
				() => true
			);

			PosicaoFisicaPorteiro1Opcoes = new ObservableCollection<ComboDescObject>();
			PosicaoFisicaPorteiro2Opcoes = new ObservableCollection<ComboDescObject>();

			// Enumerable.Last throws InvalidOperationException when ConfigurationManager.fxs is
			// empty.
			FXSModel fxsModel = ConfigurationManager.fxs.Last<FXSModel>();
			
			PosicaoFisicaPorteiro1OpcoesInterface = new List<ComboDescObject>();
			PosicaoFisicaPorteiro1OpcoesInterface.Add(new ComboDescObject(fxsModel.indice, "CN34"));

			TiposPorteiro1Opcoes = new ObservableCollection<ComboDescObject>();
			TiposPorteiro1Opcoes.Add(new ComboDescObject((int)TipoPorteiro.DESABILITADO, "Desabilitado"));
			TiposPorteiro1Opcoes.Add(new ComboDescObject((int)TipoPorteiro.CORPORATIVO, "Corporativo"));
			TiposPorteiro1Opcoes.Add(new ComboDescObject((int)TipoPorteiro.INTERFACE, "Interface"));

			// Doorman 2 gets no Interface option, so only doorman 1 can be of that type.
			TiposPorteiro2Opcoes = new List<ComboDescObject>();
			TiposPorteiro2Opcoes.Add(new ComboDescObject((int)TipoPorteiro.DESABILITADO, "Desabilitado"));
			TiposPorteiro2Opcoes.Add(new ComboDescObject((int)TipoPorteiro.CORPORATIVO, "Corporativo"));

			AtendedoresAtivosOpcoes = new List<ComboDescObject>();
			AtendedoresAtivosOpcoes.Add(new ComboDescObject(0, "Desabilitado"));
			AtendedoresAtivosOpcoes.Add(new ComboDescObject(1, "Interno"));
			AtendedoresAtivosOpcoes.Add(new ComboDescObject(2, "Externo"));

			tempoComando = new List<ComboDescObject>();

			// Five entries, values 1 to 5, labelled "1" to "5".
			for (int i = 1; i <= 5; i++)
			{
				tempoComando.Add(new ComboDescObject(i, i.ToString("0")));
			}

			tempoEspera = new List<ComboDescObject>();

			// 76 entries, values 15 to 90 inclusive.
			for (int i = 15; i <= 90; i++)
			{
				tempoEspera.Add(new ComboDescObject(i, i.ToString("00")));
			}

			Construtor();
		}

		public RelayCommand AbrirProgPadraoModal { get; private set; }

		public void AbrirProgPadraoModalExec()
		{
			// On OK the configuration is reloaded with true and Update rebuilds every list from
			// it; Cancel changes nothing.
			if (ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
			{
				ConfigurationManager.porteiroCarregaPadrao(true);
				Update();

				Utils.growlNotifications.AddNotification(new Notification()
				{
					Title = "Sucesso",
					ImageUrl = null,
					Message = "Programação padrão de Porteiros aplicada."
				});
			}
		}

		public RelayCommand AbreCancelaProgramacaoModal { get; private set; }

		public void AbreCancelaProgramacaoModalExec()
		{
			if (ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
			{
				// Same flow as applying defaults, but porteiroCarregaPadrao receives false.
				ConfigurationManager.porteiroCarregaPadrao(false);
				Update();

				Utils.growlNotifications.AddNotification(new Notification()
				{
					Title = "Sucesso",
					ImageUrl = null,
					Message = "Programação de Porteiros desfeita."
				});
			}
		}

		/// <summary>
		/// Requires at least two entries in porteiros and gathers every failing rule instead of
		/// stopping at the first. Example: both doormen Corporativo at position 5 adds the
		/// same-position message; if both are at -1 that rule is skipped, but each enabled doorman
		/// with pos -1 adds its own invalid-position message. The pos arguments are checked
		/// separately from the models' posicaoFisica.
		/// </summary>
		public static bool validaCampos(List<PorteiroModel> porteiros, int pos1, int pos2)
		{
			erros = new List<string>();

			if (porteiros[0].tipo_porteiro != (int)TipoPorteiro.DESABILITADO && porteiros[1].tipo_porteiro != (int)TipoPorteiro.DESABILITADO
				&& porteiros[0].posicaoFisica == porteiros[1].posicaoFisica
				&& porteiros[0].posicaoFisica != -1)
			{
				erros.Add("Os porteiros não podem ter a mesma posição física!");
			}

			if (pos1 == -1 && porteiros[0].tipo_porteiro != (int)TipoPorteiro.DESABILITADO)
			{
				erros.Add("O porteiro [b][u]1[/u][/b] está com a posição inválida!");
			}

			if (pos2 == -1 && porteiros[1].tipo_porteiro != (int)TipoPorteiro.DESABILITADO)
			{
				erros.Add("O porteiro [b][u]2[/u][/b] está com a posição inválida!");
			}

			foreach(var porteiro in porteiros)
			{
				// The RamalModel cast for the name is made only after ramalEhPorteiro or
				// ramalEhAlarme reports a match; indice+1 gives the 1-based doorman number shown
				// to the user.
				if (ConfigurationManager.ramalEhPorteiro(porteiro.destino_atendedor_interno))
					erros.Add("O Ramal [b][u]" + ((RamalModel)porteiro.destino_atendedor_interno).nome + "[/u][/b] não pode ser programado como atendedor do porteiro [b][u]" + (porteiro.indice+1).ToString() + "[/u][/b] por ser porteiro.");

				if (ConfigurationManager.ramalEhAlarme(porteiro.destino_atendedor_interno))
					erros.Add("O Ramal [b][u]" + ((RamalModel)porteiro.destino_atendedor_interno).nome + "[/u][/b] não pode ser programado como atendedor do porteiro [b][u]" + (porteiro.indice + 1).ToString() + "[/u][/b] por ser alarme.");
			}

			if (erros.Count > 0)
				return false;

			return true;
		}

		/// <summary>
		/// Joins all messages into one dialog, one per line, each prefixed with "-".
		/// </summary>
		private bool validaCamposLocal()
		{
			if (validaCampos(Porteiros, selecionadoPos1, selecionadoPos2))
				return true;
			else
			{
				string str = "";
				foreach (var erro in erros)
				{
					str += "-" + erro + Environment.NewLine;
				}
				FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(str, "erro", MessageBoxButton.OK);
				return false;
			}
		}

		public RelayCommand EnviaProgramacao { get; private set; }

		/// <summary>
		/// Validation and the loading screen run on the UI thread; only porteirosEnviaProgramacao
		/// runs on the thread pool, and the continuation gets its result.
		/// </summary>
		public void EnviaProgramacaoExec()
		{
			if (!validaCamposLocal())
				return;

			ConfigurationManager.telaLoading(true);

			Task.Run(
			() =>
			{
				return ConfigurationManager.porteirosEnviaProgramacao();
			}
			).ContinueWith((antecedent) =>
				callback_EnviaProgramacao(antecedent.Result));
		}

		/// <summary>
		/// Runs on the continuation thread, so all UI work goes through the dispatcher. The loading
		/// screen is hidden for every outcome; ResultadoReq values other than OK and Error only
		/// hide it. The error text is cleared after being shown so it is not repeated later.
		/// </summary>
		private void callback_EnviaProgramacao(ResultadoReq resultado)
		{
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
							Message = "Programação de Porteiros enviada para a central."
						});
						break;

					case ResultadoReq.Error:
						ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
						ConfigurationManager.mensagemErroClear();
						break;
				}
			});
		}

		public RelayCommand SalvaProgramacao { get; private set; }

		/// <summary>
		/// Runs on the caller's thread. Update is called only on OK, so a failed save keeps the
		/// user's edits on screen.
		/// </summary>
		public void SalvaProgramacaoExec()
		{
			if (!validaCamposLocal())
				return;

			switch(ConfigurationManager.porteiroSalvaProgramacao())
			{
				case ResultadoReq.OK:

					Utils.growlNotifications.AddNotification(new Notification()
					{
						Title = "Sucesso",
						ImageUrl = null,
						Message = "Programação de Porteiros salva."
					});

					Update();
					break;

				case ResultadoReq.Error:
					ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
					ConfigurationManager.mensagemErroClear();
					break;
			}
		}

		public void Update()
		{
			Construtor();
			// An empty property name tells WPF that every property changed; most setters here
			// raise nothing, so without this the bound lists would not refresh.
			RaisePropertyChanged(string.Empty);
		}

		/// <summary>
		/// Each list is built in a fixed order: the invalid entry, analog extensions, DECT
		/// extensions, extension groups, then general ring. If a doorman's current answerer is an
		/// extension that is not in its list, it is inserted at the position getIndexToInsertRamais
		/// returns so the combo can still show the stored value.
		/// </summary>
		private void AtualizaAtendedores()
		{
			atendedorPorteiro1Opcoes = new List<IdentidadeModel>();

			atendedorPorteiro1Opcoes.Add(ConfigurationManager.invalidoIdentidade);
			atendedorPorteiro1Opcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
			atendedorPorteiro1Opcoes.AddRange(ConfigurationManager.ramaisDect);
			atendedorPorteiro1Opcoes.AddRange(ConfigurationManager.grupoRamal);
			atendedorPorteiro1Opcoes.Add(ConfigurationManager.ToqueGeralPorteiroIdentidade);

			if (!ConfigurationManager.identidadeNaLista(Porteiros[0].destino_atendedor_interno,
				new List<IdentidadeModel>(atendedorPorteiro1Opcoes))
				&& Porteiros[0].destino_atendedor_interno.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
			{
				atendedorPorteiro1Opcoes.Insert(Utils.getIndexToInsertRamais(atendedorPorteiro1Opcoes,
					Porteiros[0].destino_atendedor_interno.indice), Porteiros[0].destino_atendedor_interno);
			}

			atendedorPorteiro2Opcoes = new List<IdentidadeModel>();

			atendedorPorteiro2Opcoes.Add(ConfigurationManager.invalidoIdentidade);
			atendedorPorteiro2Opcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
			atendedorPorteiro2Opcoes.AddRange(ConfigurationManager.ramaisDect);
			atendedorPorteiro2Opcoes.AddRange(ConfigurationManager.grupoRamal);
			atendedorPorteiro2Opcoes.Add(ConfigurationManager.ToqueGeralPorteiroIdentidade);

			if (!ConfigurationManager.identidadeNaLista(Porteiros[1].destino_atendedor_interno,
				new List<IdentidadeModel>(atendedorPorteiro2Opcoes))
				&& Porteiros[1].destino_atendedor_interno.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
			{
				atendedorPorteiro2Opcoes.Insert(Utils.getIndexToInsertRamais(atendedorPorteiro2Opcoes,
					Porteiros[1].destino_atendedor_interno.indice), Porteiros[1].destino_atendedor_interno);
			}
		}

		/// <summary>
		/// True unless objeto.tipo is exactly "ramal" or "porteiro"; this comparison is
		/// case-sensitive, unlike the "ramal" check in AtualizaAtendedores.
		/// </summary>
		private bool notElegiblePorteiro(FXSModel item)
		{
			var tipo = item.objeto.tipo;

			if (tipo != "ramal" && tipo != "porteiro")
				return true;

			return false;
		}

		private void Construtor()
		{
			// Reloads the models, rebuilds the position and type lists, then resolves answerers
			// and applies the stored positions; the two position setters run last and rebuild the
			// lists again.
			Logger.Log("Construindo VM");

			Porteiros = ConfigurationManager.porteiros;
			Rotas = ConfigurationManager.rotas;

			IsTooltipIP700Enabled = ConfigurationManager.IsModulare();

			FXSModel fxsModel = ConfigurationManager.fxs.Last<FXSModel>();

			PosicaoFisicaPorteiro1OpcoesInterface.Clear();
			PosicaoFisicaPorteiro1OpcoesInterface.Add(new ComboDescObject(fxsModel.indice, "CN34"));

			// These ObservableCollections are bound to the view, so they are changed on the
			// dispatcher thread.
			Application.Current.Dispatcher.Invoke(() =>
			{
				PosicaoFisicaPorteiro1Opcoes.Clear();
				PosicaoFisicaPorteiro1Opcoes.Add(new ComboDescObject(-1, "Inválido"));

				PosicaoFisicaPorteiro2Opcoes.Clear();
				PosicaoFisicaPorteiro2Opcoes.Add(new ComboDescObject(-1, "Inválido"));

				fxs = new List<FXSModel>(ConfigurationManager.fxs);

				// The first four FXS entries are never offered, and the option value is the list
				// index i, not fxs[i].indice. Example: eight ports with entries 4 to 7 eligible
				// yields -1, 4, 5, 6, 7 in both lists.
				for (int i = 4; i < fxs.Count; i++)
				{
					if (notElegiblePorteiro(fxs[i]))
						continue;

					PosicaoFisicaPorteiro1Opcoes.Add(new ComboDescObject(i, i.ToString()));
					PosicaoFisicaPorteiro2Opcoes.Add(new ComboDescObject(i, i.ToString()));
				}

				// On Modulare, Interface is offered only while position 11 is in doorman 1's
				// position list; each branch checks first, so the entry is neither duplicated nor
				// removed twice.
				if (ConfigurationManager.IsModulare())
				{
					if (PosicaoFisicaPorteiro1Opcoes.Where(x => x.indice == 11).Count() == 0)
					{
						if (TiposPorteiro1Opcoes.Where(x => x.indice == (int)TipoPorteiro.INTERFACE).Count() != 0)
							TiposPorteiro1Opcoes.Remove(TiposPorteiro1Opcoes.Where(x => x.indice == (int)TipoPorteiro.INTERFACE).First());
					}
					else
					{
						if (TiposPorteiro1Opcoes.Where(x => x.indice == (int)TipoPorteiro.INTERFACE).Count() == 0)
							TiposPorteiro1Opcoes.Add(new ComboDescObject((int)TipoPorteiro.INTERFACE, "Interface"));
					}
				}
			});

			AtualizaAtendedores();

			foreach (var porteiro in Porteiros)
			{
				// Each answerer is replaced by the object getIdentidadeObjeto returns for it; this
				// runs after AtualizaAtendedores has already checked the previous objects.
				porteiro.destino_atendedor_interno =
				ConfigurationManager.getIdentidadeObjeto(porteiro.destino_atendedor_interno);
			}

			// Setting pos1 rebuilds doorman 2's list without pos1, and setting pos2 rebuilds
			// doorman 1's list without pos2, so after this each list excludes the other's
			// position.
			selecionadoPos1 = Porteiros[0].posicaoFisica;
			selecionadoPos2 = Porteiros[1].posicaoFisica;
		}

		public List<PorteiroModel> Porteiros
		{
			get { return _Porteiros; }
			set
			{
				_Porteiros = value;
				RaisePropertyChanged("Porteiros");
			}
		}

		public List<ComboDescObject> PosicoesFisicas
		{
			get { return _PosicoesFisicas; }
			set { _PosicoesFisicas = value; }
		}

		/// <summary>
		/// Like most properties below, this setter raises no change event; the view relies on the
		/// collection's own events or on Update's notification for all properties.
		/// </summary>
		public ObservableCollection<ComboDescObject> TiposPorteiro1Opcoes
		{
			get { return _TiposPorteiro1Opcoes; }
			set { _TiposPorteiro1Opcoes = value; }
		}

		public List<ComboDescObject> TiposPorteiro2Opcoes
		{
			get { return _TiposPorteiro2Opcoes; }
			set { _TiposPorteiro2Opcoes = value; }
		}

		public ObservableCollection<ComboDescObject> PosicaoFisicaPorteiro1Opcoes
		{
			get { return _PosicaoFisicaPorteiro1Opcoes; }
			set { _PosicaoFisicaPorteiro1Opcoes = value; }
		}

		public ObservableCollection<ComboDescObject> PosicaoFisicaPorteiro2Opcoes
		{
			get { return _PosicaoFisicaPorteiro2Opcoes; }
			set { _PosicaoFisicaPorteiro2Opcoes = value; }
		}

		public List<ComboDescObject> PosicaoFisicaPorteiro1OpcoesInterface
		{
			get { return _PosicaoFisicaPorteiro1OpcoesInterface; }
			set { _PosicaoFisicaPorteiro1OpcoesInterface = value; }
		}

		public List<IdentidadeModel> atendedorPorteiro1Opcoes
		{
			get { return _atendedorPorteiro1Opcoes; }
			set { _atendedorPorteiro1Opcoes = value; }
		}

		public List<IdentidadeModel> atendedorPorteiro2Opcoes
		{
			get { return _atendedorPorteiro2Opcoes; }
			set { _atendedorPorteiro2Opcoes = value; }
		}

		public List<ComboDescObject> tempoComando
		{
			get { return _tempoComando; }
			set { _tempoComando = value; }
		}

		public List<ComboDescObject> tempoEspera
		{
			get { return _tempoEspera; }
			set { _tempoEspera = value; }
		}

		public List<ComboDescObject> AtendedoresAtivosOpcoes
		{
			get { return _AtendedoresAtivosOpcoes; }
			set { _AtendedoresAtivosOpcoes = value; }
		}

		public bool IsTooltipIP700Enabled
		{
			get { return _IsTooltipIP700Enabled; }
			set
			{
				_IsTooltipIP700Enabled = value;
				RaisePropertyChanged("IsTooltipIP700Enabled");
			}

		}

		public List<RotaModel> Rotas
		{
			get { return _rotas; }
			set { _rotas = value; }
		}

		private string _dummy;
		/// <summary>
		/// Takes string commands from the view: "atualiza" runs a full Update, "atualiza_pos1"
		/// rebuilds the single CN34 entry, and any other value is only stored.
		/// </summary>
		public string dummy
		{
			get { return _dummy; }
			set
			{
				_dummy = value;

				switch (_dummy)
				{
					case "atualiza":
						Update();
						break;
					case "atualiza_pos1":
						FXSModel fxsModel = ConfigurationManager.fxs.Last<FXSModel>();

						PosicaoFisicaPorteiro1OpcoesInterface.Clear();
						PosicaoFisicaPorteiro1OpcoesInterface.Add(new ComboDescObject(fxsModel.indice, "CN34"));
						break;
					case "atualiza_pos2":
						break;
				}
			}
		}

		private int _selecionadoPos1;
		/// <summary>
		/// Rebuilds doorman 2's positions without this value, stores it in
		/// Porteiros[0].posicaoFisica and refreshes the answerers. Example: with ports 4 to 7
		/// eligible, setting 5 leaves -1, 4, 6, 7; setting -1 excludes nothing, since i starts at
		/// 4.
		/// </summary>
		public int selecionadoPos1
		{
			get { return _selecionadoPos1; }
			set
			{
				_selecionadoPos1 = value;

				Application.Current.Dispatcher.Invoke(() =>
				{
					PosicaoFisicaPorteiro2Opcoes.Clear();
					PosicaoFisicaPorteiro2Opcoes.Add(new ComboDescObject(-1, "Inválido"));

					for (int i = 4; i < fxs.Count; i++)
					{
						if (notElegiblePorteiro(fxs[i]))
							continue;

						if (selecionadoPos1 == i)
							continue;

						PosicaoFisicaPorteiro2Opcoes.Add(new ComboDescObject(i, i.ToString()));
					}

					Porteiros[0].posicaoFisica = selecionadoPos1;
					AtualizaAtendedores();
				});

				RaisePropertyChanged(string.Empty);
			}
		}

		private int _selecionadoPos2;
		/// <summary>
		/// Mirrors selecionadoPos1: rebuilds doorman 1's positions without this value and stores it
		/// in Porteiros[1].posicaoFisica.
		/// </summary>
		public int selecionadoPos2
		{
			get { return _selecionadoPos2; }
			set
			{
				_selecionadoPos2 = value;

				Application.Current.Dispatcher.Invoke(() =>
				{
					PosicaoFisicaPorteiro1Opcoes.Clear();
					PosicaoFisicaPorteiro1Opcoes.Add(new ComboDescObject(-1, "Inválido"));

					for (int i = 4; i < fxs.Count; i++)
					{
						if (notElegiblePorteiro(fxs[i]))
						{
							continue;
						}

						if (selecionadoPos2 == i)
							continue;

						PosicaoFisicaPorteiro1Opcoes.Add(new ComboDescObject(i, i.ToString()));
					}

					Porteiros[1].posicaoFisica = selecionadoPos2;
					AtualizaAtendedores();
				});

				RaisePropertyChanged(string.Empty);
			}
		}

		#region IDataErrorInfo Members
		/// <summary>
		/// No object-level error; validation is per property only.
		/// </summary>
		string IDataErrorInfo.Error
		{
			get { return null; }
		}

		/// <summary>
		/// Reports an error for a position property only when that doorman's type is not
		/// Desabilitado and its position is -1; every other name returns null.
		/// </summary>
		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				string result = null;

				if (columnName == "selecionadoPos1")
				{
					if ((Porteiros[0].tipo_porteiro != (int)TipoPorteiro.DESABILITADO) && (this.selecionadoPos1 == -1))
						return "Posição física inválida.";
				}

				if (columnName == "selecionadoPos2")
				{
					if ((Porteiros[1].tipo_porteiro != (int)TipoPorteiro.DESABILITADO) && (this.selecionadoPos2 == -1))
						return "Posição física inválida.";
				}

				return result;
			}
		}

		#endregion
	}
}

/*
 * Makes MvvmLight's SimpleIoc the container behind CommonServiceLocator and registers the
 * application's view model types. Each one is exposed as a read-only property that resolves it
 * from ServiceLocator.Current. SimpleIoc returns one shared default instance per registered type,
 * so every property read and every Update call reach the same object, and state changed through
 * one binding is visible through the others. The static Update asks most of these view models to
 * refresh. It does nothing until a locator has been constructed, because only the constructor
 * registers the types and sets isInitialized.
 */
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using ObroTia.Resources;

namespace ObroTia.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Static so that the static Update can tell whether any locator has finished its
        /// constructor. It is set only after every Register call has completed, so Update never
        /// resolves a type that was not registered.
        /// </summary>
        private static bool isInitialized;
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // The provider must be set before any property getter or Update uses
            // ServiceLocator.Current. The lambda returns SimpleIoc.Default, so the locator and the
            // container share the same registrations.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // Register only records the type. SimpleIoc creates each instance on its first
            // GetInstance, so view model constructors, such as ValidacaoViewModel's logging one,
            // run on first access and not here.
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<AgendaParticularViewModel>();
            SimpleIoc.Default.Register<CodigoParticularViewModel>();
            SimpleIoc.Default.Register<DespertadorViewModel>();
            SimpleIoc.Default.Register<GrupoCSViewModel>();
            SimpleIoc.Default.Register<GrupoRamalViewModel>();
            SimpleIoc.Default.Register<PlanoNumeracaoViewModel>();
            SimpleIoc.Default.Register<RamaisEconomicosViewModel>();
            SimpleIoc.Default.Register<RotasEspeciaisViewModel>();
            SimpleIoc.Default.Register<TITeclasViewModel>();
            SimpleIoc.Default.Register<ProgramacaoRamalViewModel>();
            SimpleIoc.Default.Register<AcessoExternoRamalViewModel>();
            SimpleIoc.Default.Register<AgendaGeralViewModel>();
            SimpleIoc.Default.Register<ArquivoViewModel>();
            // ValidacaoViewModel is registered and exposed as CValidacao but is left out of
            // Update. Its error list changes only when its atualiza property is set.
            SimpleIoc.Default.Register<ValidacaoViewModel>();
            SimpleIoc.Default.Register<ProgramacaoTroncoViewModel>();
            SimpleIoc.Default.Register<RotasViewModel>();
            SimpleIoc.Default.Register<TemporizacoesTroncoViewModel>();
            SimpleIoc.Default.Register<FidelidadeOperadoraViewModel>();
            SimpleIoc.Default.Register<TabelaPrefixosViewModel>();
            SimpleIoc.Default.Register<CadenciaPersonalizadaViewModel>();
            SimpleIoc.Default.Register<PorteirosViewModel>();
            SimpleIoc.Default.Register<ITAViewModel>();
            SimpleIoc.Default.Register<DISAViewModel>();
            SimpleIoc.Default.Register<BilhetagemViewModel>();
            SimpleIoc.Default.Register<AlarmeViewModel>();
            SimpleIoc.Default.Register<ConversorAudioViewModel>();
            SimpleIoc.Default.Register<RamalEmergenciaViewModel>();
            SimpleIoc.Default.Register<ProgDiversasSistemaViewModel>();
            SimpleIoc.Default.Register<CalendarioViewModel>();
            SimpleIoc.Default.Register<SenhaViewModel>();
            SimpleIoc.Default.Register<PlacasInstaladasViewModel>();
            SimpleIoc.Default.Register<LogCentralViewModel>();
            SimpleIoc.Default.Register<BilhetesViewModel>();
            SimpleIoc.Default.Register<AgendaViewModel>();

			// Assigned last, so an exception from any Register above leaves isInitialized false
			// and Update keeps returning early.
			isInitialized = true;
        }

        /// <summary>
        /// Each getter resolves on every read instead of caching the result in a field; with
        /// SimpleIoc's default instance this still gives the same object each time. Bindings refer
        /// to these property names, so renaming one changes the path a binding must use.
        /// </summary>
        public MainViewModel Main
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        public AgendaParticularViewModel AgendaParticular
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AgendaParticularViewModel>();
            }
        }

        public CodigoParticularViewModel CodigoParticular
        {
            get
            {
                return ServiceLocator.Current.GetInstance<CodigoParticularViewModel>();
            }
        }

        public DespertadorViewModel Despertador
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DespertadorViewModel>();
            }
        }

        public GrupoCSViewModel GrupoCS
        {
            get
            {
                return ServiceLocator.Current.GetInstance<GrupoCSViewModel>();
            }
        }

        /// <summary>
        /// From here on, property names carry a C prefix that the first four lack; the getters work
        /// the same way.
        /// </summary>
        public GrupoRamalViewModel CGrupoRamal
        {
            get
            {
                return ServiceLocator.Current.GetInstance<GrupoRamalViewModel>();
            }
        }

        public PlanoNumeracaoViewModel CPlanoNumeracao
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PlanoNumeracaoViewModel>();
            }
        }

        public RamaisEconomicosViewModel CRamaisEconomicos
        {
            get
            {
                return ServiceLocator.Current.GetInstance<RamaisEconomicosViewModel>();
            }
        }

        public RotasEspeciaisViewModel CRotasEspeciais
        {
            get
            {
                return ServiceLocator.Current.GetInstance<RotasEspeciaisViewModel>();
            }
        }

        public TITeclasViewModel CTITeclas
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TITeclasViewModel>();
            }
        }

        public ProgramacaoRamalViewModel CProgramacaoRamal
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ProgramacaoRamalViewModel>();
            }
        }

        public AcessoExternoRamalViewModel CAcessoExternoRamal
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AcessoExternoRamalViewModel>();
            }
        }

        public ArquivoViewModel CArquivo
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ArquivoViewModel>();
            }
        }

        /// <summary>
        /// Returns the shared ValidacaoViewModel whose atualiza setter fills ListaErros.
        /// </summary>
        public ValidacaoViewModel CValidacao
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ValidacaoViewModel>();
            }
        }

        public AgendaGeralViewModel CAgendaGeral
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AgendaGeralViewModel>();
            }
        }

        public ProgramacaoTroncoViewModel CProgramacaoTronco
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ProgramacaoTroncoViewModel>();
            }
        }
        
        public RotasViewModel CRotas
        {
            get
            {
                return ServiceLocator.Current.GetInstance<RotasViewModel>();
            }
        }

        public TemporizacoesTroncoViewModel CTemporizacoesTronco
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TemporizacoesTroncoViewModel>();
            }
        }

        public FidelidadeOperadoraViewModel CFidelidadeOperadora
        {
            get
            {
                return ServiceLocator.Current.GetInstance<FidelidadeOperadoraViewModel>();
            }
        }

        public TabelaPrefixosViewModel CTabelaPrefixos
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TabelaPrefixosViewModel>();
            }
        }

        public CadenciaPersonalizadaViewModel CCadenciaPersonalizada
        {
            get
            {
                return ServiceLocator.Current.GetInstance<CadenciaPersonalizadaViewModel>();
            }
        }

        public PorteirosViewModel CPorteiros
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PorteirosViewModel>();
            }
        }

        public ITAViewModel CITA
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ITAViewModel>();
            }
        }

        public DISAViewModel CDISA
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DISAViewModel>();
            }
        }

        public BilhetagemViewModel CBilhetagem
        {
            get
            {
                return ServiceLocator.Current.GetInstance<BilhetagemViewModel>();
            }
        }

        public AlarmeViewModel CAlarme
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AlarmeViewModel>();
            }
        }

        /// <summary>
        /// The property name CConversor differs from the type name ConversorAudioViewModel.
        /// </summary>
        public ConversorAudioViewModel CConversor
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ConversorAudioViewModel>();
            }
        }

        public RamalEmergenciaViewModel CRamalEmergencia
        {
            get
            {
                return ServiceLocator.Current.GetInstance<RamalEmergenciaViewModel>();
            }
        }

        public ProgDiversasSistemaViewModel CProgDiversasSistema
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ProgDiversasSistemaViewModel>();
            }
        }

        public CalendarioViewModel CCalendario
        {
            get
            {
                return ServiceLocator.Current.GetInstance<CalendarioViewModel>();
            }
        }

        public SenhaViewModel CSenha
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SenhaViewModel>();
            }
        }

        public PlacasInstaladasViewModel CPlacasInstaladas
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PlacasInstaladasViewModel>();
            }
        }

        public LogCentralViewModel CLogCentral
        {
            get
            {
                return ServiceLocator.Current.GetInstance<LogCentralViewModel>();
            }
        }

        public BilhetesViewModel CBilhetes
        {
            get
            {
                return ServiceLocator.Current.GetInstance<BilhetesViewModel>();
            }
        }

        /// <summary>
        /// CAgendaContatos resolves AgendaViewModel, a different type from AgendaGeralViewModel and
        /// AgendaParticularViewModel above. Search by type when tracing what binds to it.
        /// </summary>
        public AgendaViewModel CAgendaContatos
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AgendaViewModel>();
            }
        }

        /// <summary>
        /// Returns at once if no ViewModelLocator has been constructed. Otherwise it resolves each
        /// listed view model, creating any that do not exist yet, and calls its Update in the order
        /// shown, starting with ProgramacaoRamal. These are registered but not refreshed here:
        /// MainViewModel, ArquivoViewModel, ValidacaoViewModel, ConversorAudioViewModel,
        /// LogCentralViewModel, BilhetesViewModel and AgendaViewModel. An exception from one Update
        /// is not caught, so the view models after it in the list are not refreshed.
        /// </summary>
        public static void Update()
        {
            if (!isInitialized)
                return;

            Logger.Log("Atualizando VMs");

            // ProgramacaoRamalViewModel is refreshed first, before the other extension-related
            // view models.
            ServiceLocator.Current.GetInstance<ProgramacaoRamalViewModel>().Update();
            ServiceLocator.Current.GetInstance<AgendaParticularViewModel>().Update();
            ServiceLocator.Current.GetInstance<CodigoParticularViewModel>().Update();
            ServiceLocator.Current.GetInstance<DespertadorViewModel>().Update();
            ServiceLocator.Current.GetInstance<GrupoCSViewModel>().Update();
            ServiceLocator.Current.GetInstance<GrupoRamalViewModel>().Update();
            ServiceLocator.Current.GetInstance<PlanoNumeracaoViewModel>().Update();
            ServiceLocator.Current.GetInstance<RamaisEconomicosViewModel>().Update();
            ServiceLocator.Current.GetInstance<RotasEspeciaisViewModel>().Update();
            // The only call in the list that passes an argument, true, to Update.
            ServiceLocator.Current.GetInstance<TITeclasViewModel>().Update(true);
            ServiceLocator.Current.GetInstance<AcessoExternoRamalViewModel>().Update();
            ServiceLocator.Current.GetInstance<AgendaGeralViewModel>().Update();
            ServiceLocator.Current.GetInstance<ProgramacaoTroncoViewModel>().Update();
            ServiceLocator.Current.GetInstance<RotasViewModel>().Update();
            ServiceLocator.Current.GetInstance<TemporizacoesTroncoViewModel>().Update();
            ServiceLocator.Current.GetInstance<FidelidadeOperadoraViewModel>().Update();
            ServiceLocator.Current.GetInstance<TabelaPrefixosViewModel>().Update();
            ServiceLocator.Current.GetInstance<CadenciaPersonalizadaViewModel>().Update();
            ServiceLocator.Current.GetInstance<PorteirosViewModel>().Update();
            ServiceLocator.Current.GetInstance<ITAViewModel>().Update();
            ServiceLocator.Current.GetInstance<DISAViewModel>().Update();
            ServiceLocator.Current.GetInstance<BilhetagemViewModel>().Update();
            ServiceLocator.Current.GetInstance<AlarmeViewModel>().Update();
            ServiceLocator.Current.GetInstance<RamalEmergenciaViewModel>().Update();
            ServiceLocator.Current.GetInstance<ProgDiversasSistemaViewModel>().Update();
            ServiceLocator.Current.GetInstance<CalendarioViewModel>().Update();
            ServiceLocator.Current.GetInstance<SenhaViewModel>().Update();
            // Last in the list, so an exception in any earlier Update leaves PlacasInstaladas
            // without a refresh.
            ServiceLocator.Current.GetInstance<PlacasInstaladasViewModel>().Update();
        }
    }
}

using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using Callazo;
using Callazo.Componentes;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObroTia.Model;
using ObroTia.Pages;
using ObroTia.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using USBShared;

namespace ObroTia.Resources
{
    public static partial class ConfigurationManager
    {
        /// <summary>
        /// Folder under the user's Personal special folder; it ends in a backslash so a file name
        /// can be appended directly.
        /// </summary>
        public static string path_arquivo_log = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Callazo\\Conecta+Modulare+\\";
        /// <summary>
        /// Tipo strings that double as JSON section names and as IdentidadeModel.tipo values;
        /// getIdentidadeObjeto switches on the fxs, dect and porteiro ones, and getJSONField and
        /// getJSONFieldPadrao use them as section keys.
        /// </summary>
        public const string ID_TIPO_RAMAL_ANALOGICO = "fxs";
        public const string ID_TIPO_RAMAL_DECT = "dect";
        public const string ID_TIPO_INVALIDO = "invalido";
        public const string ID_TIPO_PORTEIRO = "porteiro";
        /// <summary>
        /// Row count that tabelaPrefixosPreencheVazios pads the prefix table to before it is sent
        /// or written.
        /// </summary>
        public const int MAX_PREFIXOS_COUNT = 30;
        public const int MAX_PREFIXOS_AUXILIARES_COUNT = 18;
        /// <summary>
        /// Values of modelo_central; ConstroiObjetos sets it from the firmware model, and
        /// getJSONFieldPadrao reads it to choose which embedded default document to parse.
        /// </summary>
        public const int MODULARE = 0;
        public const int CONECTA = 1;

        public static bool CENTRAL_CONECTADA = false;

        public static string central_conectada = "";
        /// <summary>
        /// File name only, without folder, of the open programming file; while it is empty,
        /// SalvarArquivoProgramacaoLocal asks for a path through the save dialog.
        /// nomeArquivoAbertoCompleto holds the full path that is actually written.
        /// </summary>
        public static string nomeArquivoAberto = "";
        public static string nomeArquivoAbertoCompleto = "";
        public static bool menuVisivel = false;
        public static bool menuVisivelEhLateral = false;
        /// <summary>
        /// Starts as MODULARE, so defaults requested before the first ConstroiObjetos come from the
        /// modulare resource.
        /// </summary>
        public static int modelo_central = MODULARE;

        public static string pathJsonFile;
        /// <summary>
        /// Each section below has up to four copies: the plain name is the working copy the screens
        /// edit, Original is the state last read or saved and is what the file is written from,
        /// Padrao holds the defaults of the model in use, and Backup mirrors Original so a failed
        /// save can put Original back. ConstroiObjetos deserializes working, Original and Backup
        /// separately from the same text, so they share no objects.
        /// </summary>
        public static List<RamalModel> ramais;
        public static List<RamalModel> ramaisOriginal;
        public static List<RamalModel> ramaisPadrao;
        public static List<RamalModel> ramaisBackup;
        public static List<FXSModel> fxs;
        public static List<FXSModel> fxsOriginal;
        public static List<FXSModel> fxsPadrao;
        public static List<FXSModel> fxsBackup;
        public static List<DECTModel> dect;
        public static List<DECTModel> dectOriginal;
        public static List<DECTModel> dectPadrao;
        public static List<DECTModel> dectBackup;
        public static List<TroncoModel> troncos;
        public static List<TroncoModel> troncosOriginal;
        public static List<TroncoModel> troncosPadrao;
        public static List<TroncoModel> troncosBackup;
        public static List<GrupoCSModel> grupoCS;
        public static List<GrupoCSModel> grupoCSOriginal;
        public static List<GrupoCSModel> grupoCSPadrao;
        public static List<GrupoCSModel> grupoCSBackup;
        public static List<GrupoRamalModel> grupoRamal;
        public static List<GrupoRamalModel> grupoRamalOriginal;
        public static List<GrupoRamalModel> grupoRamalPadrao;
        public static List<GrupoRamalModel> grupoRamalBackup;
        public static List<RotaModel> rotas;
        public static List<RotaModel> rotasOriginal;
        public static List<RotaModel> rotasPadrao;
        public static List<RotaModel> rotasBackup;
        public static List<TIModel> ti;
        public static List<TIModel> tiOriginal;
        public static List<TIModel> tiPadrao;
        public static List<TIModel> tiBackup;
        public static List<PorteiroModel> porteiros;
        public static List<PorteiroModel> porteirosOriginal;
        public static List<PorteiroModel> porteirosPadrao;
        public static List<PorteiroModel> porteirosBackup;
        public static List<CodigoParticularModel> codigoParticular;
        public static List<CodigoParticularModel> codigoParticularOriginal;
        public static List<CodigoParticularModel> codigoParticularPadrao;
        public static List<CodigoParticularModel> codigoParticularBackup;
        public static List<AgendaGeralModel> agendaGeral;
        public static List<AgendaGeralModel> agendaGeralOriginal;
        public static List<AgendaGeralModel> agendaGeralPadrao;
        public static List<AgendaGeralModel> agendaGeralBackup;
        /// <summary>
        /// A single object, taken from element 0 of the JSON array under "sistema"; serialization
        /// wraps it back into a one-element array.
        /// </summary>
        public static SistemaModel sistema;
        public static SistemaModel sistemaOriginal;
        public static SistemaModel sistemaPadrao;
        public static SistemaModel sistemaBackup;
        public static PlacasInstaladasModel placasInstaladas;
        /// <summary>
        /// Built from the "informacoes" object; only its calendario has an Original copy, which
        /// desfazValuesCalendario uses to undo clock edits.
        /// </summary>
        public static InformacoesModel informacoes;
        public static InformacoesModel informacoesOriginal;
        /// <summary>
        /// Kept across reloads; ConstroiObjetos only replaces its expression, and getJSONSerialized
        /// writes that expression back into sistema.cadencia_desligamento_personalizada1.
        /// </summary>
        public static CadenciaPersonalizadaModel cadenciaPersonalizada;
        /// <summary>
        /// ObservableCollection fields are refilled through Clear and Add by
        /// copyValuesTabelaPrefixos, so the collection instance stays the same while its rows are
        /// rebuilt.
        /// </summary>
        public static ObservableCollection<PrefixoModel> tabelaPrefixos;
        public static ObservableCollection<PrefixoModel> tabelaPrefixosOriginal;
        public static ObservableCollection<PrefixoModel> tabelaPrefixosPadrao;
        public static ObservableCollection<PrefixoModel> tabelaPrefixosBackup;
        public static List<FidelidadeOperadoraModel> fidelidadeOperadora;
        public static List<FidelidadeOperadoraModel> fidelidadeOperadoraOriginal;
        public static List<FidelidadeOperadoraModel> fidelidadeOperadoraPadrao;
        public static List<FidelidadeOperadoraModel> fidelidadeOperadoraBackup;
        public static List<FeriadoModel> feriados;
        public static List<FeriadoModel> feriadosOriginal;
        public static List<FeriadoModel> feriadosPadrao;
        public static List<FeriadoModel> feriadosBackup;
        public static List<NoturnoAutomaticoModel> noturno_automatico;
        public static List<NoturnoAutomaticoModel> noturno_automaticoOriginal;
        public static List<NoturnoAutomaticoModel> noturno_automaticoPadrao;
        public static List<NoturnoAutomaticoModel> noturno_automaticoBackup;
        public static List<AtuacaoExternaAutomaticaModel> atuacao_externa_automatica;
        public static List<AtuacaoExternaAutomaticaModel> atuacao_externa_automaticaOriginal;
        public static List<AtuacaoExternaAutomaticaModel> atuacao_externa_automaticaPadrao;
        public static List<AtuacaoExternaAutomaticaModel> atuacao_externa_automaticaBackup;
        /// <summary>
        /// Flat agenda list in the central's shape, where dono -1 marks a general entry and any
        /// other value is the position of the owning ramal; constroiAgendaGeral and
        /// constroiAgendaParticular split it, and constroiAgendaFirmware rebuilds it before
        /// serializing.
        /// </summary>
        public static List<AgendaModel> agendasFirmware;
        public static List<AgendaModel> agendasFirmwarePadrao;

        /// <summary>
        /// Created once and refilled in place by getAllRamaisAnalogico, so references held
        /// elsewhere keep seeing the current contents. It holds the same RamalModel objects as
        /// ramais, in fxs port order.
        /// </summary>
        public static List<RamalModel> ramaisAnalogicos = new List<RamalModel>();
        /// <summary>
        /// Refilled in place by getAllRamaisDect; as an ObservableCollection it raises change
        /// notifications for its Clear and Add calls.
        /// </summary>
        public static ObservableCollection<RamalModel> ramaisDect = new ObservableCollection<RamalModel>();

        /// <summary>
        /// Fallback returned by getIdentidadeObjeto for a null id, an unknown tipo or an index past
        /// the end of its list.
        /// </summary>
        public static IdentidadeModel invalidoIdentidade = new InvalidoModel();
        /// <summary>
        /// Fixed identities for functions that have no list of their own; the tipo strings and
        /// numbers passed here match the case labels and indices under which getIdentidadeObjeto
        /// returns them, e.g. "grupo_ramal" with 5 for ToqueGeralIdentidade and 6 for
        /// ToqueGeralPorteiroIdentidade.
        /// </summary>
        public static IdentidadeModel HabToqueGeralIdentidade = new VariableModel("habilita_toque_geral", "Hab. Toque Geral", 0);
        public static IdentidadeModel HabCadeadoIdentidade = new VariableModel("cadeado", "Cadeado", 0);
        public static IdentidadeModel BabyphoneIdentidade = new VariableModel("babyphone", "Monitoração de Ambiente", 0);
        public static IdentidadeModel ChefeSecretaria1Identidade = new VariableModel("chefe_secretaria", "Chefe-Secretária 1", 0);
        public static IdentidadeModel ChefeSecretaria2Identidade = new VariableModel("chefe_secretaria", "Chefe-Secretária 2", 1);
        public static IdentidadeModel InterfoneCS1Identidade = new VariableModel("interfone_chefe_secretaria", "Interfone Chefe-Secretária 1", 0);
        public static IdentidadeModel InterfoneCS2Identidade = new VariableModel("interfone_chefe_secretaria", "Interfone Chefe-Secretária 2", 1);
        public static IdentidadeModel ToqueGeralIdentidade = new VariableModel("grupo_ramal", "Toque Geral", 5);
        public static IdentidadeModel ToqueGeralPorteiroIdentidade = new VariableModel("grupo_ramal", "Toque Geral Porteiro", 6);
        public static IdentidadeModel ItaIdentidade = new VariableModel("ita", "Atuação Externa", 0);
        public static IdentidadeModel SigameExternoIdentidade = new VariableModel("rota", "Externo", 0);
        /// <summary>
        /// Shared by CarregaJSONPadrao and LeArquivoPadrao for reading embedded resources;
        /// disposing the StreamReader also closes the stream it wraps.
        /// </summary>
        private static Assembly _assembly;
        private static Stream _stream;
        private static StreamReader _sr;
        /// <summary>
        /// Raw text of the document currently loaded; getJSONField parses it again on every call,
        /// so it must hold the document the sections are to be built from before ConstroiObjetos
        /// runs.
        /// </summary>
        public static string _conteudoArquivoJson;
        /// <summary>
        /// Previous value of _conteudoArquivoJson, kept by LeArquivoJSON so it can rebuild from the
        /// last document when new content fails.
        /// </summary>
        public static string _conteudoArquivoJsonBackup;
        /// <summary>
        /// Default documents for each model, read from the embedded resources once and kept for the
        /// life of the process.
        /// </summary>
        private static string _conteudoArquivoJsonModulare;
        private static string _conteudoArquivoJsonConecta;

        /// <summary>
        /// Connection used for direct requests through EnviaComando (reads of sistema, firmware and
        /// the whole programming); sends go through the static ConexaoUSB.EnviaProgramacao instead.
        /// </summary>
        public static ConexaoUSB conexao;

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so _timer_Tick changes the
        /// calendar object off the UI thread.
        /// </summary>
        public static System.Timers.Timer _timer = new System.Timers.Timer();
        /// <summary>
        /// Short and detailed error texts; mostraMensagemErro sets both before opening the error
        /// window, and SalvarArquivoProgramacaoLocal sets the short one from a failed write.
        /// </summary>
        public static string mensagemErro = "";
        public static string mensagemErroDetalhado = "";

        //Funções de utilidade geral (JSON e arquivos)
        private static void CarregaJSONPadrao()
        {
            // Loads each default document only while its cache field is still null, so the
            // repeated calls from ConstroiObjetos and construtorValoresPadrao read the resources
            // once. A resource name that is not in the assembly makes GetManifestResourceStream
            // return null, and the StreamReader constructor then throws.
            _assembly = Assembly.GetExecutingAssembly();
            if (_conteudoArquivoJsonModulare == null)
            {
                _stream = _assembly.GetManifestResourceStream("ObroTia.Resources.programacao_padrao_modulare.json");
                _sr = new System.IO.StreamReader(_stream);
                _conteudoArquivoJsonModulare = _sr.ReadToEnd();
                _sr.Dispose();
            }
            if (_conteudoArquivoJsonConecta == null)
            {
                _stream = _assembly.GetManifestResourceStream("ObroTia.Resources.programacao_padrao_conecta.json");
                _sr = new System.IO.StreamReader(_stream);
                _conteudoArquivoJsonConecta = _sr.ReadToEnd();
                _sr.Dispose();
            }
        }
        /// <summary>
        /// Loads a document from an embedded resource given by its full manifest name and builds
        /// every section from it. Unlike LeArquivoJSON it keeps no previous content: an exception
        /// is only logged, so the static state may be left partly rebuilt.
        /// </summary>
        public static void LeArquivoPadrao(string arquivo)
        {
            try
            {
                Logger.Log("Lendo arquivo padrão " + arquivo);
                _assembly = Assembly.GetExecutingAssembly();
                _stream = _assembly.GetManifestResourceStream(arquivo);
                _sr = new System.IO.StreamReader(_stream);
                _conteudoArquivoJson = _sr.ReadToEnd();
                _sr.Dispose();

                // Order matters: ConstroiObjetos sets modelo_central, which
                // construtorValoresPadrao reads to pick the defaults, and the agenda builders need
                // agendasFirmware and the three ramais lists filled in first.
                ConstroiObjetos();
                construtorValoresPadrao();
                constroiAgendaParticular();
                constroiAgendaGeral();

            }
            catch (System.Exception ex)
            {
                Logger.Log(ex.ToString());
            }
        }
        /// <summary>
        /// Extension method that returns an empty string when JToken.Parse accepts the text and the
        /// full exception text otherwise. Only JsonReaderException is caught, so other exceptions
        /// reach the caller.
        /// </summary>
        public static String ValidateJSON(this string s)
        {
            try
            {
                Logger.Log("Validando JSON");
                // Parsing into a JToken accepts any JSON value, so text such as "[1,2]" or "3"
                // also counts as valid, not only an object.
                JToken.Parse(s);
                return "";
            }
            catch (JsonReaderException ex)
            {
                Logger.Log(ex.ToString());
                return ex.ToString();
            }
        }
        /// <summary>
        /// Replaces the loaded document with conteudo and rebuilds every section, returning OK; on
        /// any failure it shows the parse or build error, rebuilds from the previous document and
        /// returns Error.
        /// </summary>
        public static ResultadoReq LeArquivoJSON(string conteudo)
        {
            try
            {
                Logger.Log("Lendo JSON");
                // Saved before anything is built, because ConstroiObjetos overwrites the static
                // sections one by one and a failure part-way needs a whole document to rebuild
                // from.
                _conteudoArquivoJsonBackup = _conteudoArquivoJson;
                _conteudoArquivoJson = conteudo;
                ConstroiObjetos();
                construtorValoresPadrao();
                constroiAgendaGeral();
                constroiAgendaParticular();
            }
            catch (System.Exception ex)
            {
                Logger.Log(ex.ToString());
                // ValidateJSON gives an empty string when the text parses, so in that case the
                // message carries only the build exception.
                string resultadoValidador = ValidateJSON(conteudo);
                mostraMensagemErro("Erro na leitura das programações!", resultadoValidador + "\r\n\r\n" + ex.ToString());
                // volta ao conteúdo anterior uma vez só: se ele também falhar, não tenta de novo o que acabou de falhar
                _conteudoArquivoJson = _conteudoArquivoJsonBackup;
                // Trace: previous text P, new text X fails. The fields become backup P and current
                // P, and since P differs from X the method is called with P. Inside that call
                // backup and current are both P; if P fails too, the test compares P with P, so
                // the recursion stops after one retry and Error is returned.
                if (_conteudoArquivoJsonBackup != null && _conteudoArquivoJsonBackup != conteudo)
                    LeArquivoJSON(_conteudoArquivoJsonBackup);
                // Error is returned even when the retry with the previous document succeeded, so
                // callers learn that their content was not taken.
                return ResultadoReq.Error;
            }
            return ResultadoReq.OK;
        }

        //Construtor de Objetos


        public static void construtorValoresPadrao()
        {
            // Fills every Padrao field from the default document of the current modelo_central, so
            // it has to run after ConstroiObjetos has set that field; CarregaJSONPadrao is called
            // first so the cached texts exist for getJSONFieldPadrao.
            Logger.Log("Construindo objetos padrão");
            CarregaJSONPadrao();

            porteirosPadrao = new List<PorteiroModel>();
            porteirosPadrao = JsonConvert.DeserializeObject<List<PorteiroModel>>(getJSONFieldPadrao(ID_TIPO_PORTEIRO));
            ramaisPadrao = new List<RamalModel>();
            ramaisPadrao = JsonConvert.DeserializeObject<List<RamalModel>>(getJSONFieldPadrao("ramal"));
            fxsPadrao = new List<FXSModel>();
            fxsPadrao = JsonConvert.DeserializeObject<List<FXSModel>>(getJSONFieldPadrao(ID_TIPO_RAMAL_ANALOGICO));
            dectPadrao = new List<DECTModel>();
            dectPadrao = JsonConvert.DeserializeObject<List<DECTModel>>(getJSONFieldPadrao(ID_TIPO_RAMAL_DECT));
            troncosPadrao = new List<TroncoModel>();
            troncosPadrao = JsonConvert.DeserializeObject<List<TroncoModel>>(getJSONFieldPadrao("juntor"));
            grupoRamalPadrao = new List<GrupoRamalModel>();
            grupoRamalPadrao = JsonConvert.DeserializeObject<List<GrupoRamalModel>>(getJSONFieldPadrao("grupo_ramal"));
            grupoCSPadrao = new List<GrupoCSModel>();
            grupoCSPadrao = JsonConvert.DeserializeObject<List<GrupoCSModel>>(getJSONFieldPadrao("chefe_secretaria"));
            codigoParticularPadrao = new List<CodigoParticularModel>();
            codigoParticularPadrao = JsonConvert.DeserializeObject<List<CodigoParticularModel>>(getJSONFieldPadrao("codigo_particular"));
            rotasPadrao = new List<RotaModel>();
            rotasPadrao = JsonConvert.DeserializeObject<List<RotaModel>>(getJSONFieldPadrao("rotas"));
            tiPadrao = new List<TIModel>();
            tiPadrao = JsonConvert.DeserializeObject<List<TIModel>>(getJSONFieldPadrao("ti"));
            // Only element 0 of the sistema array is kept, matching how sistema itself is loaded.
            sistemaPadrao = JsonConvert.DeserializeObject<List<SistemaModel>>(getJSONFieldPadrao("sistema"))[0];
            tabelaPrefixosPadrao = JsonConvert.DeserializeObject<ObservableCollection<PrefixoModel>>(getJSONFieldPadrao("prefixos"));
            fidelidadeOperadoraPadrao = JsonConvert.DeserializeObject<List<FidelidadeOperadoraModel>>(getJSONFieldPadrao("horarios_operadora"));
            feriadosPadrao = new List<FeriadoModel>();
            feriadosPadrao = JsonConvert.DeserializeObject<List<FeriadoModel>>(getJSONFieldPadrao("feriado"));
            noturno_automaticoPadrao = new List<NoturnoAutomaticoModel>();
            noturno_automaticoPadrao = JsonConvert.DeserializeObject<List<NoturnoAutomaticoModel>>(getJSONFieldPadrao("noturno_automatico"));
            atuacao_externa_automaticaPadrao = new List<AtuacaoExternaAutomaticaModel>();
            atuacao_externa_automaticaPadrao = JsonConvert.DeserializeObject<List<AtuacaoExternaAutomaticaModel>>(getJSONFieldPadrao("atuacao_externa_automatica"));
            agendasFirmwarePadrao = new List<AgendaModel>();
            agendasFirmwarePadrao = JsonConvert.DeserializeObject<List<AgendaModel>>(getJSONFieldPadrao("agenda"));
            // The agenda defaults are built last because they read agendasFirmwarePadrao and
            // attach entries to the ramaisPadrao objects deserialized above.
            constroiAgendaParticularPadrao();
            constroiAgendaGeralPadrao();

        }

        public static void ConstroiObjetos()
        {
            try
            {
                // Deserializes every section of _conteudoArquivoJson into the working, Original
                // and Backup fields, then derives the per-port lists and positions. Any exception
                // is logged and rethrown, so LeArquivoJSON can restore the previous document.
                Logger.Log("Construindo objetos");
                CarregaJSONPadrao();
                informacoes = new InformacoesModel();
                informacoesOriginal = new InformacoesModel();
                // getJSONField returns an empty string when "informacoes" or its calendario is
                // absent, and then both calendars start from CalendarioModel(null, null, null)
                // instead of being deserialized.
                string calendario = getJSONField("calendario", "informacoes");
                informacoes.calendario = string.IsNullOrEmpty(calendario) ? new CalendarioModel(null, null, null) : JsonConvert.DeserializeObject<CalendarioModel>(calendario);
                informacoesOriginal.calendario = string.IsNullOrEmpty(calendario) ? new CalendarioModel(null, null, null) : JsonConvert.DeserializeObject<CalendarioModel>(calendario);
                calendario = getJSONField("firmware", "informacoes");
                // firmware and placas are deserialized only into informacoes; informacoesOriginal
                // gets just the calendar.
                informacoes.firmware = JsonConvert.DeserializeObject<FirmwareModel>(calendario);
                calendario = getJSONField("placas", "informacoes");
                informacoes.placas = JsonConvert.DeserializeObject<PlacasInstaladasModel>(calendario);

                ramais = new List<RamalModel>();
                ramaisOriginal = new List<RamalModel>();
                string strRamais = getJSONField("ramal", "programacao");
                // The same text is deserialized three times so that working, Original and Backup
                // are separate object graphs and an edit in one never shows in the others.
                ramais = JsonConvert.DeserializeObject<List<RamalModel>>(strRamais);
                ramaisOriginal = JsonConvert.DeserializeObject<List<RamalModel>>(strRamais);
                ramaisBackup = JsonConvert.DeserializeObject<List<RamalModel>>(strRamais);

                fxs = new List<FXSModel>();
                fxsOriginal = new List<FXSModel>();
                string strFxs = getJSONField(ID_TIPO_RAMAL_ANALOGICO, "programacao");
                fxs = JsonConvert.DeserializeObject<List<FXSModel>>(strFxs);
                fxsOriginal = JsonConvert.DeserializeObject<List<FXSModel>>(strFxs);
                fxsBackup = JsonConvert.DeserializeObject<List<FXSModel>>(strFxs);

                dect = new List<DECTModel>();
                dectOriginal = new List<DECTModel>();
                string strDect = getJSONField(ID_TIPO_RAMAL_DECT, "programacao");
                dect = JsonConvert.DeserializeObject<List<DECTModel>>(strDect);
                dectOriginal = JsonConvert.DeserializeObject<List<DECTModel>>(strDect);
                dectBackup = JsonConvert.DeserializeObject<List<DECTModel>>(strDect);

                troncos = new List<TroncoModel>();
                string strTroncos = getJSONField("juntor", "programacao");
                troncos = JsonConvert.DeserializeObject<List<TroncoModel>>(strTroncos);
                troncosOriginal = JsonConvert.DeserializeObject<List<TroncoModel>>(strTroncos);
                troncosBackup = JsonConvert.DeserializeObject<List<TroncoModel>>(strTroncos);

                grupoRamal = new List<GrupoRamalModel>();
                grupoRamalOriginal = new List<GrupoRamalModel>();
                string strGrupoRamal = getJSONField("grupo_ramal", "programacao");
                grupoRamal = JsonConvert.DeserializeObject<List<GrupoRamalModel>>(strGrupoRamal);
                grupoRamalOriginal = JsonConvert.DeserializeObject<List<GrupoRamalModel>>(strGrupoRamal);
                grupoRamalBackup = JsonConvert.DeserializeObject<List<GrupoRamalModel>>(strGrupoRamal);

                grupoCS = new List<GrupoCSModel>();
                grupoCSOriginal = new List<GrupoCSModel>();
                string strGrupoCS = getJSONField("chefe_secretaria", "programacao");
                grupoCS = JsonConvert.DeserializeObject<List<GrupoCSModel>>(strGrupoCS);
                grupoCSOriginal = JsonConvert.DeserializeObject<List<GrupoCSModel>>(strGrupoCS);
                grupoCSBackup = JsonConvert.DeserializeObject<List<GrupoCSModel>>(strGrupoCS);

                codigoParticular = new List<CodigoParticularModel>();
                codigoParticularOriginal = new List<CodigoParticularModel>();
                string strCodigoParticular = getJSONField("codigo_particular", "programacao");
                codigoParticular = JsonConvert.DeserializeObject<List<CodigoParticularModel>>(strCodigoParticular);
                codigoParticularOriginal = JsonConvert.DeserializeObject<List<CodigoParticularModel>>(strCodigoParticular);
                codigoParticularBackup = JsonConvert.DeserializeObject<List<CodigoParticularModel>>(strCodigoParticular);

                ti = new List<TIModel>();
                tiOriginal = new List<TIModel>();
                string strTi = getJSONField("ti", "programacao");
                ti = JsonConvert.DeserializeObject<List<TIModel>>(strTi);
                tiOriginal = JsonConvert.DeserializeObject<List<TIModel>>(strTi);
                tiBackup = JsonConvert.DeserializeObject<List<TIModel>>(strTi);

                porteiros = new List<PorteiroModel>();
                porteirosOriginal = new List<PorteiroModel>();
                string strPorteiros = getJSONField(ID_TIPO_PORTEIRO, "programacao");
                porteiros = JsonConvert.DeserializeObject<List<PorteiroModel>>(strPorteiros);
                porteirosOriginal = JsonConvert.DeserializeObject<List<PorteiroModel>>(strPorteiros);
                porteirosBackup = JsonConvert.DeserializeObject<List<PorteiroModel>>(strPorteiros);

                rotas = new List<RotaModel>();
                rotasOriginal = new List<RotaModel>();
                string strRotas = getJSONField("rotas", "programacao");
                rotas = JsonConvert.DeserializeObject<List<RotaModel>>(strRotas);
                rotasOriginal = JsonConvert.DeserializeObject<List<RotaModel>>(strRotas);
                rotasBackup = JsonConvert.DeserializeObject<List<RotaModel>>(strRotas);

                string strSistema = getJSONField("sistema", "programacao");
                // Each deserialization yields a new list, so element 0 of each is a separate
                // SistemaModel.
                sistema = JsonConvert.DeserializeObject<List<SistemaModel>>(strSistema)[0];
                sistemaOriginal = JsonConvert.DeserializeObject<List<SistemaModel>>(strSistema)[0];
                sistemaBackup = JsonConvert.DeserializeObject<List<SistemaModel>>(strSistema)[0];

                // The existing CadenciaPersonalizadaModel is reused when present, so anything
                // holding it keeps the same instance; only its expression is refreshed from
                // sistema, which therefore has to be loaded first.
                if (cadenciaPersonalizada == null)
                {
                    cadenciaPersonalizada = new CadenciaPersonalizadaModel();

                }
                cadenciaPersonalizada.expression = sistema.cadencia_desligamento_personalizada1;

                string strPrefixos = getJSONField("prefixos", "programacao");
                tabelaPrefixos = JsonConvert.DeserializeObject<ObservableCollection<PrefixoModel>>(strPrefixos);
                tabelaPrefixosOriginal = JsonConvert.DeserializeObject<ObservableCollection<PrefixoModel>>(strPrefixos);
                tabelaPrefixosBackup = JsonConvert.DeserializeObject<ObservableCollection<PrefixoModel>>(strPrefixos);
                // The deserialized tables go through
                // TabelaPrefixosModel.RemoveVaziosAtualizaIndices and are wrapped in new
                // collections; tabelaPrefixosPreencheVazios pads them back to MAX_PREFIXOS_COUNT
                // rows when they are sent or written.
                tabelaPrefixos = new ObservableCollection<PrefixoModel>(TabelaPrefixosModel.RemoveVaziosAtualizaIndices(tabelaPrefixos.ToList()));
                tabelaPrefixosOriginal = new ObservableCollection<PrefixoModel>(TabelaPrefixosModel.RemoveVaziosAtualizaIndices(tabelaPrefixosOriginal.ToList()));
                tabelaPrefixosBackup = new ObservableCollection<PrefixoModel>(TabelaPrefixosModel.RemoveVaziosAtualizaIndices(tabelaPrefixosBackup.ToList()));

                string strFidelidadeOperadora = getJSONField("horarios_operadora", "programacao");
                fidelidadeOperadora = JsonConvert.DeserializeObject<List<FidelidadeOperadoraModel>>(strFidelidadeOperadora);
                fidelidadeOperadoraOriginal = JsonConvert.DeserializeObject<List<FidelidadeOperadoraModel>>(strFidelidadeOperadora);
                fidelidadeOperadoraBackup = JsonConvert.DeserializeObject<List<FidelidadeOperadoraModel>>(strFidelidadeOperadora);

                feriados = new List<FeriadoModel>();
                string strFeriados = getJSONField("feriado", "programacao");
                feriados = JsonConvert.DeserializeObject<List<FeriadoModel>>(strFeriados);
                feriadosOriginal = JsonConvert.DeserializeObject<List<FeriadoModel>>(strFeriados);
                feriadosBackup = JsonConvert.DeserializeObject<List<FeriadoModel>>(strFeriados);

                noturno_automatico = new List<NoturnoAutomaticoModel>();
                string strNoturnoAutomatico = getJSONField("noturno_automatico", "programacao");
                noturno_automatico = JsonConvert.DeserializeObject<List<NoturnoAutomaticoModel>>(strNoturnoAutomatico);
                noturno_automaticoOriginal = JsonConvert.DeserializeObject<List<NoturnoAutomaticoModel>>(strNoturnoAutomatico);
                noturno_automaticoBackup = JsonConvert.DeserializeObject<List<NoturnoAutomaticoModel>>(strNoturnoAutomatico);


                atuacao_externa_automatica = new List<AtuacaoExternaAutomaticaModel>();
                string strAtuacaoExternaAutomatica = getJSONField("atuacao_externa_automatica", "programacao");
                atuacao_externa_automatica = JsonConvert.DeserializeObject<List<AtuacaoExternaAutomaticaModel>>(strAtuacaoExternaAutomatica);
                atuacao_externa_automaticaOriginal = JsonConvert.DeserializeObject<List<AtuacaoExternaAutomaticaModel>>(strAtuacaoExternaAutomatica);
                atuacao_externa_automaticaBackup = JsonConvert.DeserializeObject<List<AtuacaoExternaAutomaticaModel>>(strAtuacaoExternaAutomatica);

                agendasFirmware = new List<AgendaModel>();
                string strAgenda = getJSONField("agenda", "programacao");
                // The agenda has a single copy here; constroiAgendaGeral and
                // constroiAgendaParticular, run after this method, build the working, Original and
                // Backup agenda objects from it.
                agendasFirmware = JsonConvert.DeserializeObject<List<AgendaModel>>(strAgenda);

                // These need ramais, fxs and dect loaded above: they fill ramaisAnalogicos and
                // ramaisDect and set each listed ramal's posicao from its port.
                getAllRamaisAnalogico();
                getAllRamaisDect();

                // Port positions come from fxs, and these write into porteiros, porteirosOriginal
                // and the three sistema copies, all of which exist by this point.
                porteiro_AtualizaPosicaoFisica();
                alarme_AtualizaPosicaoFisica();
                // Set last, once informacoes.firmware is known; IsConecta compares the model
                // string exactly, so any value other than "conecta" selects MODULARE.
                modelo_central = IsConecta() ? CONECTA : MODULARE;
            }
            catch (System.Exception ex)
            {
                Logger.Log(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Starts a one-second tick that advances informacoes.calendario locally between reads from
        /// the central. Each call subscribes _timer_Tick again, so it needs to be called once: a
        /// second call would make each tick add two seconds.
        /// </summary>
        public static void inicializaTimerCalendario()
        {
            _timer.Interval = 1000;
            _timer.Elapsed += new ElapsedEventHandler(_timer_Tick);
            _timer.Enabled = true;
        }

        /// <summary>
        /// Adds one second to the calendar held in informacoes, doing nothing while no document is
        /// loaded or the loaded one has no calendar.
        /// </summary>
        private static void _timer_Tick(object sender, System.EventArgs e)
        {
            if (informacoes == null)
                return;
            if (informacoes.calendario == null)
                return;
            // Carry chain: 12:34:59 becomes 12:35:00, 12:59:59 becomes 13:00:00 and 23:59:59
            // becomes 00:00:00. Only hour, minute and second change here; dia, mes and ano are
            // left as they are.
            if (informacoes.calendario.segundo == 59)
            {
                informacoes.calendario.segundo = 0;
                if (informacoes.calendario.minuto == 59)
                {
                    informacoes.calendario.minuto = 0;
                    if (informacoes.calendario.horaInt == 23)
                    {
                        informacoes.calendario.horaInt = 0;
                    }
                    else
                    {
                        informacoes.calendario.horaInt++;
                    }
                }
                else
                {
                    informacoes.calendario.minuto++;
                }
            }
            else
            {
                informacoes.calendario.segundo++;
            }
            // Rebuilt with two digits per part, e.g. hour 7, minute 5, second 9 gives "07:05:09".
            informacoes.calendario.horaFormatada = informacoes.calendario.horaInt.ToString("00") + ":" + informacoes.calendario.minuto.ToString("00") + ":" + informacoes.calendario.segundo.ToString("00");
        }


        public static void ForcaAtualizacaoObjetos()
        {
            ViewModelLocator.Update();
        }

        // funções auxiliares

        public static List<RamalModel> getAllRamais()
        {
            // Returns a new list holding the same RamalModel objects, minus those whose tipo_ramal
            // is "porteiro"; edits to the returned items still reach ramais.
            List<RamalModel> ramaisList = new List<RamalModel>();
            for (int i = 0; i < ramais.Count; i++)
            {
                if (ramais[i].tipo_ramal != ID_TIPO_PORTEIRO)
                    ramaisList.Add(ramais[i]);
            }
            return ramaisList;
        }

        public static List<TroncoModel> getAllTroncos()
        {
            // Returns the live working list, not a copy, so callers edit troncos directly.
            return troncos;
        }

        //Pega informação do campo field dentro do object pai

        public static string getJSONField(string field, string pai)
        {
            // Parses the whole document, walks its tokens in document order and takes the value of
            // the first property named pai at any depth, then returns the JSON text of its child
            // field. If pai or field is missing, the resulting null dereference is caught and
            // logged together with field/pai, and an empty string is returned.
            string resultado = "";
            try
            {
                resultado = JObject.Parse(_conteudoArquivoJson).Descendants()
                            .Where(t => t.Type == JTokenType.Property && ((JProperty)t).Name == pai)
                            .Select(p => ((JProperty)p).Value).FirstOrDefault()[field].ToString();
            }
            catch (System.Exception e)
            {
                Logger.Log(e.ToString() + " " + field + "/" + pai);
            }
            return resultado;
        }

        private static string getJSONFieldPadrao(string field)
        {
            // Same lookup on the cached default text of the model in modelo_central, always under
            // "programacao". If that cache is still null, JObject.Parse throws and the method logs
            // and returns an empty string, which is why construtorValoresPadrao calls
            // CarregaJSONPadrao first.
            string resultado = "";
            string conteudo = "";
            try
            {
                if (modelo_central == MODULARE)
                    conteudo = _conteudoArquivoJsonModulare;
                else
                    conteudo = _conteudoArquivoJsonConecta;
                resultado = JObject.Parse(conteudo).Descendants()
                            .Where(t => t.Type == JTokenType.Property && ((JProperty)t).Name == "programacao")
                            .Select(p => ((JProperty)p).Value).FirstOrDefault()[field].ToString();
            }
            catch (System.Exception e)
            {
                Logger.Log(e.ToString());
            }
            return resultado;
        }

        public static List<GrupoRamalModel> getAllGrupoRamal()
        {
            // Live working list, like getAllTroncos.
            return grupoRamal;
        }

        //converte lista de ramais para ramaisAnalogicos
        public static List<RamalModel> getAllRamaisAnalogico()
        {
            // Rebuilds ramaisAnalogicos from the fxs ports whose objeto.tipo is "ramal" in any
            // letter case, storing the port position in each ramal's posicao. Example: fxs[0]
            // points to ramal 3, fxs[1] to porteiro 0, fxs[2] to ramal 1; the result is
            // [ramais[3], ramais[1]] with posicao 0 and 2. The copy is shallow, so the object
            // added is the same one whose posicao was just set.
            List<RamalModel> initialList = new List<RamalModel>(ramais);
            // Cleared and refilled rather than reassigned, so code holding the list keeps seeing
            // current contents.
            ramaisAnalogicos.Clear();
            for (int i = 0; i < fxs.Count; i++)
            {
                if (fxs[i].objeto.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                {
                    ramais[fxs[i].objeto.indice].posicao = i;
                    ramaisAnalogicos.Add(initialList[fxs[i].objeto.indice]);
                }
            }
            return ramaisAnalogicos;
        }

        public static ObservableCollection<RamalModel> getAllRamaisDect()
        {
            // Same scan over dect, except posicao is the port position plus one: the first dect
            // port gives posicao 1, while the first fxs port gives 0.
            ramaisDect.Clear();
            for (int i = 0; i < dect.Count; i++)
            {
                if (dect[i].objeto.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                {
                    ramais[dect[i].objeto.indice].posicao = i + 1;
                    ramaisDect.Add(ramais[dect[i].objeto.indice]);
                }
            }
            return ramaisDect;
        }

        public static List<RotaModel> getAllRotas()
        {
            // Live working list, like getAllTroncos.
            return rotas;
        }

        public static IdentidadeModel getIdentidadeObjeto(IdentidadeModel id)
        {
            // Turns a tipo/indice reference into the live object it names, so a caller gets the
            // current ramal, group, rota, juntor or porteiro rather than a bare reference. The
            // tipo is lowered before matching, and an index past the end of its list gives
            // invalidoIdentidade.
            if (id == null)
            {
                return invalidoIdentidade;
            }

            switch (id.tipo.ToLower())
            {
                case "ramal":
                    return id.indice < ramais.Count ? (IdentidadeModel)ramais[id.indice] : invalidoIdentidade;
                case ID_TIPO_RAMAL_ANALOGICO:
                    // For fxs and dect the index counts positions in ramaisAnalogicos or
                    // ramaisDect, not in ramais or in the port lists.
                    return id.indice < ramaisAnalogicos.Count ? (IdentidadeModel)ramaisAnalogicos[id.indice] : invalidoIdentidade;
                case ID_TIPO_RAMAL_DECT:
                    return id.indice < ramaisDect.Count ? (IdentidadeModel)ramaisDect[id.indice] : invalidoIdentidade;
                case "grupo":
                    return id.indice < grupoRamal.Count ? (IdentidadeModel)grupoRamal[id.indice] : invalidoIdentidade;
                case "rota":
                    return id.indice < rotas.Count ? (IdentidadeModel)rotas[id.indice] : invalidoIdentidade;
                case "juntor":
                    return id.indice < troncos.Count ? (IdentidadeModel)troncos[id.indice] : invalidoIdentidade;
                case "grupo_ramal":
                    // Indices 6 and 5 are checked before the list, so {grupo_ramal, 5} yields
                    // ToqueGeralIdentidade and {grupo_ramal, 6} yields
                    // ToqueGeralPorteiroIdentidade whatever grupoRamal holds; {grupo_ramal, 2}
                    // yields grupoRamal[2] when it exists.
                    if (id.indice == 6)
                        return ToqueGeralPorteiroIdentidade;
                    if (id.indice == 5)
                        return ToqueGeralIdentidade;
                    return id.indice < grupoRamal.Count ? (IdentidadeModel)grupoRamal[id.indice] : invalidoIdentidade;
                case "chefe_secretaria":
                    // Any index other than 0 maps to the second identity, e.g. 1 or 7 both give
                    // ChefeSecretaria2Identidade; the same holds for the interfone case below.
                    return (id.indice == 0) ? ChefeSecretaria1Identidade : ChefeSecretaria2Identidade;
                case "interfone_chefe_secretaria":
                    return (id.indice == 0) ? InterfoneCS1Identidade : InterfoneCS2Identidade;
                case "habilita_toque_geral":
                    return HabToqueGeralIdentidade;
                case "cadeado":
                    return HabCadeadoIdentidade;
                case "babyphone":
                    return BabyphoneIdentidade;
                case ID_TIPO_PORTEIRO:
                    return id.indice < porteiros.Count ? (IdentidadeModel)porteiros[id.indice] : invalidoIdentidade;
                case "ita":
                    return ItaIdentidade;
                default:
                    return invalidoIdentidade;
            }

        }

        /// <summary>
        /// Copies every section into its Original counterpart, from the working copy when
        /// recuperaBackup is false or from Backup when true. It uses the same per-section copy
        /// helpers as the save methods, so only the fields those helpers copy are carried over.
        /// </summary>
        public static void copiaObjetosParaOriginal(bool recuperaBackup)
        {
            copyValuesAgendaGeral(agendaGeralOriginal, recuperaBackup ? agendaGeralBackup : agendaGeral);
            // ramaisOriginal and ramaisBackup are indexed by the positions of ramais, so the three
            // lists need the same length, as they have when ConstroiObjetos builds them together.
            for (int i = 0; i < ramais.Count; i++)
            {
                copyValuesAgendaParticular(ramaisOriginal[i], recuperaBackup ? ramaisBackup[i] : ramais[i]);
                // All flag groups are true, so every field group copyValuesRamais handles is
                // copied.
                copyValuesRamais(ramaisOriginal[i], recuperaBackup ? ramaisBackup[i] : ramais[i], new List<bool>() { true, true, true, true, true, true });
            }
            copyValuesDespertador(ramaisOriginal, recuperaBackup ? ramaisBackup : ramais);
            copyValuesGrupoRamais(grupoRamalOriginal, recuperaBackup ? grupoRamalBackup : grupoRamal);
            copyValuesGrupoCS(grupoCSOriginal, recuperaBackup ? grupoCSBackup : grupoCS);
            for (int i = 0; i < ti.Count; i++)
            {
                copyValuesTeclasTI(tiOriginal[i], recuperaBackup ? tiBackup[i] : ti[i]);
            }

            copyValuesRamaisEconomicos(ramaisOriginal, recuperaBackup ? ramaisBackup : ramais);
            copyValuesCodigoParticular(codigoParticularOriginal, recuperaBackup ? codigoParticularBackup : codigoParticular);
            copyValuesRamalEmergencia(sistemaOriginal, recuperaBackup ? sistemaBackup : sistema);
            copyValuesPlanoNumeracao(ramaisOriginal, recuperaBackup ? ramaisBackup : ramais);
            copyValuesRotasEspeciais(ramaisOriginal, recuperaBackup ? ramaisBackup : ramais);
            copyValuesTemporizacoesTronco(sistemaOriginal, recuperaBackup ? sistemaBackup : sistema);
            copyValuesRotas(rotasOriginal, recuperaBackup ? rotasBackup : rotas);
            for (int i = 0; i < troncos.Count; i++)
            {
                copyValuesTronco(troncosOriginal[i], recuperaBackup ? troncosBackup[i] : troncos[i], new List<bool>() { true, true, true, true });
            }
            copyValuesTabelaPrefixos(tabelaPrefixosOriginal, recuperaBackup ? tabelaPrefixosBackup : tabelaPrefixos);
            copyValuesFidelidadeOperadora(fidelidadeOperadoraOriginal, recuperaBackup ? fidelidadeOperadoraBackup : fidelidadeOperadora);
            copyValuesCadenciaPersonalizada(sistemaOriginal, recuperaBackup ? sistemaBackup : sistema);
            copyValuesSenha(sistemaOriginal, recuperaBackup ? sistemaBackup : sistema);
            copyValuesProgDiversasSistema(sistemaOriginal, recuperaBackup ? sistemaBackup : sistema);
            copyValuesCalendarioProgramacao(sistemaOriginal, recuperaBackup ? sistemaBackup : sistema);
            copyValuesFeriados(feriadosOriginal, recuperaBackup ? feriadosBackup : feriados);
            copyValuesNoturnoAutomatico(noturno_automaticoOriginal, recuperaBackup ? noturno_automaticoBackup : noturno_automatico);
            copyValuesDISA(sistemaOriginal, recuperaBackup ? sistemaBackup : sistema);
            copyValuesBilhetagem(sistemaOriginal, recuperaBackup ? sistemaBackup : sistema);
            copyValuesITA(sistemaOriginal, recuperaBackup ? sistemaBackup : sistema);
            copyValuesPorteiro(porteirosOriginal, recuperaBackup ? porteirosBackup : porteiros);
        }
       

        //Retorna em JSON os objetos válidos

        public static string getJSONSerialized()
        {
            // Builds the "programacao" object from the working copy, as sent by
            // programacaoEnviaProgramacoes. Before serializing it normalizes state: the operator
            // tables are formatted, agendasFirmware is rebuilt from the working agendas, the
            // custom cadence goes into sistema, and the self-copies refresh reference fields. Any
            // exception is logged and the text built so far is returned, possibly empty.
            string programacao = "";
            try
            {
                // Both entries 0 and 1 are formatted, so fidelidadeOperadora needs at least two
                // entries.
                fidelidadeOperadora[0].FormataTabelas();
                fidelidadeOperadora[1].FormataTabelas();
                constroiAgendaFirmware(ramais, agendaGeral);
                sistema.cadencia_desligamento_personalizada1 = cadenciaPersonalizada.expression;
                for (int i = 0; i < ramais.Count; i++)
                {
                    // Copying each object onto itself replaces every Identidade field with a new
                    // Identidade holding only tipo and indice and gives the rota especial settings
                    // freshly cloned objects, so whatever object had been assigned to those fields
                    // is not the one that gets serialized.
                    copyValuesRamais(ramais[i], ramais[i], new List<bool>() { true, true, true, true, true});
                }
                for (int i = 0; i < troncos.Count; i++)
                {
                    copyValuesTronco(troncos[i], troncos[i], new List<bool>() { true, true, true, true});
                }
                copyValuesGrupoRamais(grupoRamal, grupoRamal);
                copyValuesGrupoCS(grupoCS, grupoCS);
                for (int i = 0; i < ti.Count; i++)
                {
                    copyValuesTeclasTI(ti[i], ti[i]);
                }
                copyValuesPorteiro(porteiros, porteiros);
                // Alarm settings are normalized here too, though their section has no
                // working/Original pair of lists: they live inside sistema.
                copyValuesAlarme(sistema, sistema);
                copyValuesRamalEmergencia(sistema, sistema);
                copyValuesITA(sistema, sistema);
                // Assembled by string concatenation; each serialized section is valid JSON on its
                // own, ReferenceLoopHandling.Ignore skips properties that would loop back to an
                // object already being written, and sistema is wrapped in brackets to restore the
                // one-element array it was read from.
                programacao = "{";
                programacao += "\"ramal\":" + JsonConvert.SerializeObject(ramais, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"fxs\":" + JsonConvert.SerializeObject(fxs, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"dect\":" + JsonConvert.SerializeObject(dect, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"juntor\":" + JsonConvert.SerializeObject(troncos, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"grupo_ramal\":" + JsonConvert.SerializeObject(grupoRamal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"chefe_secretaria\":" + JsonConvert.SerializeObject(grupoCS, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"codigo_particular\":" + JsonConvert.SerializeObject(codigoParticular, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"ti\":" + JsonConvert.SerializeObject(ti, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"porteiro\":" + JsonConvert.SerializeObject(porteiros, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"sistema\":[" + JsonConvert.SerializeObject(sistema, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
                programacao += "\"horarios_operadora\":" + JsonConvert.SerializeObject(fidelidadeOperadora, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"feriado\":" + JsonConvert.SerializeObject(feriados, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"noturno_automatico\":" + JsonConvert.SerializeObject(noturno_automatico, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"atuacao_externa_automatica\":" + JsonConvert.SerializeObject(atuacao_externa_automatica, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"agenda\":" + JsonConvert.SerializeObject(agendasFirmware, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                // Prefixes go out padded to MAX_PREFIXOS_COUNT rows; ToList copies only the
                // collection, so the renumbering of indice also changes the row objects in
                // tabelaPrefixos.
                programacao += "\"prefixos\":" + JsonConvert.SerializeObject(tabelaPrefixosPreencheVazios(tabelaPrefixos.ToList()), Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "";
                programacao += "}";

            }
            catch (System.Exception e)
            {
                Logger.Log(e.ToString());
            }
            return programacao;
        }

        /// <summary>
        /// Builds the whole file document, "informacoes" plus "programacao", from the Original
        /// copies; this is what the save methods write. With atualizavetores true it first copies
        /// working into Original, otherwise it relies on the caller having copied its own section.
        /// </summary>
        public static string getJSONSerializedOriginal(bool atualizavetores)
        {
            string programacao = "";
            try
            {
                if (atualizavetores)
                {
                    copiaObjetosParaOriginal(false);
                }
                
                fidelidadeOperadoraOriginal[0].FormataTabelas();
                fidelidadeOperadoraOriginal[1].FormataTabelas();
                // agendasFirmware is rebuilt here from the Original agendas, so after a save the
                // shared flat list reflects Original rather than the working agendas.
                constroiAgendaFirmware(ramaisOriginal, agendaGeralOriginal);
                programacao += "{\"informacoes\":";
                programacao += JsonConvert.SerializeObject(informacoes, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "";
                programacao += ",";
                programacao += "\"programacao\":{";
                programacao += "\"ramal\":" + JsonConvert.SerializeObject(ramaisOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                // fxs and dect have no Original copy, so the working port lists are written.
                programacao += "\"fxs\":" + JsonConvert.SerializeObject(fxs, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"dect\":" + JsonConvert.SerializeObject(dect, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"juntor\":" + JsonConvert.SerializeObject(troncosOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"grupo_ramal\":" + JsonConvert.SerializeObject(grupoRamalOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"chefe_secretaria\":" + JsonConvert.SerializeObject(grupoCSOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"codigo_particular\":" + JsonConvert.SerializeObject(codigoParticularOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"ti\":" + JsonConvert.SerializeObject(tiOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"rotas\":" + JsonConvert.SerializeObject(rotasOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"porteiro\":" + JsonConvert.SerializeObject(porteirosOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"sistema\":[" + JsonConvert.SerializeObject(sistemaOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
                programacao += "\"horarios_operadora\":" + JsonConvert.SerializeObject(fidelidadeOperadoraOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"feriado\":" + JsonConvert.SerializeObject(feriadosOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
                programacao += "\"noturno_automatico\":" + JsonConvert.SerializeObject(noturno_automaticoOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore}) + ",";
                programacao += "\"atuacao_externa_automatica\":" + JsonConvert.SerializeObject(atuacao_externa_automaticaOriginal, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore}) + ",";
                programacao += "\"agenda\":" + JsonConvert.SerializeObject(agendasFirmware, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore}) + ",";
                programacao += "\"prefixos\":" + JsonConvert.SerializeObject(tabelaPrefixosPreencheVazios(tabelaPrefixosOriginal.ToList()), Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore}) + "";
                programacao += "}}";
                
            }
            catch (System.Exception e)
            {
                Logger.Log(e.ToString());
            }
            return programacao;
        }

        public static bool programacaoAlterou()
        {
            // Reports whether any section of the working copy differs from Original, checking
            // sections in a fixed order and stopping at the first difference. Each loop indexes
            // both lists with the same positions, so the lists compared need the same length.
            bool hasChanged = false;

            for (int i = 0; i < ramais.Count; i++)
            {
                // A ramal counts as changed when any of the six RamalModel comparison helpers
                // reports a difference from the Original at the same position.
                if (RamalModel.ProgramacaoRamalAlterada(ramais[i], ramaisOriginal[i]) ||
                    RamalModel.ProgramacaoAgendaAlterada(ramais[i], ramaisOriginal[i]) ||
                    RamalModel.ProgramacaoDespertadorAlterada(ramais[i], ramaisOriginal[i]) ||
                    RamalModel.ProgramacaoPlanoNumeracaoAlterada(ramais[i], ramaisOriginal[i]) ||
                    RamalModel.ProgramacaoRamalEconomicoAlterada(ramais[i], ramaisOriginal[i]) ||
                    RamalModel.ProgramacaoRotasEspeciaisAlterada(ramais[i], ramaisOriginal[i]))
                {
                    hasChanged = true;
                    break;
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < grupoRamalOriginal.Count; i++)
                {
                    if (!grupoRamalOriginal[i].EqualsObj(grupoRamal[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < grupoCSOriginal.Count; i++)
                {
                    if (!grupoCSOriginal[i].EqualsObj(grupoCS[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < codigoParticular.Count; i++)
                {
                    if (!codigoParticularOriginal[i].EqualsObj(codigoParticular[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < agendaGeral.Count; i++)
                {
                    if (!agendaGeralOriginal[i].EqualsObj(agendaGeral[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < ti.Count; i++)
                {
                    if (!tiOriginal[i].EqualsObj(ti[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < troncos.Count; i++)
                {
                    if (!troncosOriginal[i].EqualsObj(troncos[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < rotas.Count; i++)
                {
                    if (!rotasOriginal[i].EqualsObj(rotas[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < porteiros.Count; i++)
                {
                    if (!porteirosOriginal[i].EqualsObj(porteiros[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            if (!hasChanged)
            {
                // sistema is compared as a whole through EqualsObj; the checks after it look at
                // values edited outside sistema.
                hasChanged = !sistema.EqualsObj(sistemaOriginal);
            }
            if (!hasChanged)
            {
                // The custom cadence is edited through cadenciaPersonalizada.expression, so a
                // difference from sistema's stored string counts as a change even when sistema
                // itself compares equal.
                hasChanged = sistema.cadencia_desligamento_personalizada1 != cadenciaPersonalizada.expression;
            }
            if (!hasChanged)
            {
                hasChanged = !fidelidadeOperadora[0].EqualsObj(fidelidadeOperadoraOriginal[0]) ||
                !fidelidadeOperadora[1].EqualsObj(fidelidadeOperadoraOriginal[1]) ||
                sistema.fidelidade_operadora != sistemaOriginal.fidelidade_operadora;
            }
            if (!hasChanged)
            {
                // A different row count is a change on its own; only with equal counts are rows
                // compared one by one, first with EqualsObj and then, below, with EqualsObjRamal.
                hasChanged = !(tabelaPrefixos.Count == tabelaPrefixosOriginal.Count);
                if (!hasChanged)
                {
                    for (int i = 0; i < tabelaPrefixos.Count; i++)
                    {
                        if (!tabelaPrefixosOriginal[i].EqualsObj(tabelaPrefixos[i]))
                        {
                            hasChanged = true;
                            break;
                        }
                    }
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < tabelaPrefixos.Count; i++)
                {
                    if (!tabelaPrefixosOriginal[i].EqualsObjRamal(tabelaPrefixos[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            if (!hasChanged)
            {
                for (int i = 0; i < feriados.Count; i++)
                {
                    if (!feriadosOriginal[i].EqualsObj(feriados[i]))
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }
            return hasChanged;
        }

        //Funções de Salva Programação

        // Os trechos com janelas ficam em métodos próprios: quem não os chama não depende da interface.
        private static void executaNaTela(System.Action acao)
        {
            // Dispatcher.Invoke runs the action on the UI thread and waits for it to finish, so a
            // value the action assigns, like resultado in SenhaEnviaProgramacao, is already set
            // when this returns.
            System.Windows.Application.Current.Dispatcher.Invoke(acao);
        }

        private static ResultadoReq SalvarArquivoProgramacaoComo()
        {
            // Asks for a path with the save dialog, proposing the current file name, and writes
            // the Original document there. It returns Cancel when the dialog is dismissed; on OK
            // it updates two labels of the main window and both file-name fields, so later saves
            // go straight to that path. It opens a dialog, so it has to run on the UI thread.
            SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.FileName = ConfigurationManager.nomeArquivoAberto;
            dialog.Filter = "Arquivo de Programação Modulare/Conecta Mais (*.json)|*.json";
            dialog.FilterIndex = 1;
            bool? resultado = dialog.ShowDialog();
            if (resultado == true)
            {
                TextBlock lblModeloCentral = Utils.FindChild<TextBlock>(System.Windows.Application.Current.MainWindow, "lblModeloCentral");
                TextBlock lblCaminhoArquivo = Utils.FindChild<TextBlock>(System.Windows.Application.Current.MainWindow, "lblCaminhoArquivo");
                using (StreamWriter outputFile = new StreamWriter(dialog.FileName))
                {
                    // The labels and names are updated only after Write returns, so a write
                    // exception leaves them as they were and travels up to
                    // SalvarArquivoProgramacaoLocal.
                    outputFile.Write(ConfigurationManager.getJSONSerializedOriginal(false));
                    lblModeloCentral.Text = "Arquivo JSON";
                    lblCaminhoArquivo.Text = "|    " + dialog.FileName;
                    ConfigurationManager.nomeArquivoAberto = dialog.SafeFileName;
                    ConfigurationManager.nomeArquivoAbertoCompleto = dialog.FileName;
                    return ResultadoReq.OK;
                }
            }
            else
                return ResultadoReq.Cancel;

        }

        private static ResultadoReq SalvarArquivoProgramacaoLocal()
        {

            // Common exit of every SalvaProgramacao method: rewrites the open file, or falls back
            // to the save-as dialog when no file is open. Any exception, including one from the
            // dialog path, is logged, its message stored in mensagemErro, and Error returned; the
            // caller then rolls its section of Original back from Backup.
            try
            {
                // Tests the short name but writes the full path; SalvarArquivoProgramacaoComo sets
                // both together.
                if (ConfigurationManager.nomeArquivoAberto != "")
                {
                    using (StreamWriter outputFile = new StreamWriter(ConfigurationManager.nomeArquivoAbertoCompleto))
                    {
                        outputFile.Write(ConfigurationManager.getJSONSerializedOriginal(false));
                        return ResultadoReq.OK;
                    }
                }
                else
                    return SalvarArquivoProgramacaoComo();

            }
            catch (Exception e)
            {
                Logger.Log(e.ToString());
                mensagemErro = e.Message;
                return ResultadoReq.Error;
            }
        }

        public static void mensagemErroClear()
        {
            mensagemErro = "";
        }

        //Agenda Geral (Agenda de Números Restritos)

        private static void copyValuesAgendaGeral(List<AgendaGeralModel> destino, List<AgendaGeralModel> origem)
        {
            // Copies categoria, nome, numero and rota position by position into the existing
            // destination objects; the loop runs over the source count, so destino must hold at
            // least as many entries, and the objects themselves are not replaced.
            for (int i = 0; i < origem.Count; i++)
            {
                destino[i].categoria = origem[i].categoria;
                destino[i].nome = origem[i].nome;
                destino[i].numero = origem[i].numero;
                destino[i].rota = origem[i].rota;
            }
        }

        public static void agendaGeralCarregaPadrao(bool padrao)
        {
            // padrao true takes the defaults, false the last saved state; either way unsaved edits
            // in the working agenda are overwritten.
            List<AgendaGeralModel> listaOrigem = new List<AgendaGeralModel>();
            listaOrigem = padrao ? agendaGeralPadrao : agendaGeralOriginal;
            copyValuesAgendaGeral(agendaGeral, listaOrigem);
        }

        public static ResultadoReq agendaGeralEnviaProgramacao()
        {
            
            // Sends only the general agenda to "programacao/agenda": each contact becomes an
            // AgendaModel with owner -1 that keeps the firmware index constroiAgendaGeral read it
            // with.
            string programacao;
            int programacoes = 0;
            List<AgendaModel> agendaEnviar = new List<AgendaModel>();

            foreach (AgendaGeralModel contato in ConfigurationManager.agendaGeral)
            {
                agendaEnviar.Add(new AgendaModel(contato.indiceAgendaFw, -1, contato.rota, contato.categoria, contato.numero, contato.nome));
                programacoes++;
            }
            programacao = JsonConvert.SerializeObject(agendaEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            // The result of ConexaoUSB.EnviaProgramacao is returned as is; no local copy is
            // changed by a send.
            return ConexaoUSB.EnviaProgramacao("programacao/agenda", programacao);
        }

        public static ResultadoReq agendaGeralSalvaProgramacao()
        {
            // The save pattern shared by every SalvaProgramacao method: working is copied into
            // Original, the file is written from Original, and on failure Original is restored
            // from Backup, which still holds the last saved values. Only after a successful write
            // is Backup moved forward to match Original, so Backup trails the last successful
            // write.
            copyValuesAgendaGeral(agendaGeralOriginal, agendaGeral);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesAgendaGeral(agendaGeralOriginal, agendaGeralBackup);
                return resultado;
            }
            copyValuesAgendaGeral(agendaGeralBackup, agendaGeralOriginal);
            return resultado;
        }

        //Agenda Particular

        private static void copyValuesAgendaParticular(RamalModel destino, RamalModel origem)
        {
            // Copies numero and rota slot by slot for one ramal, looping over the source's
            // entries; the destination ramal needs at least as many agendaParticular entries,
            // which holds when both were built by constroiAgendaParticular from the same agenda.
            for (int i = 0; i < origem.agendaParticular.Count; i++)
            {
                destino.agendaParticular[i].numero = origem.agendaParticular[i].numero;
                destino.agendaParticular[i].rota = origem.agendaParticular[i].rota;
            }
        }

        public static void agendaParticularCarregaPadrao(bool padrao, int indiceRamal)
        {
            // indiceRamal -1 means every ramal, otherwise one position in ramais; with padrao the
            // source is ramaisPadrao, whose particular agendas come from the default document.
            List<RamalModel> listaOrigem = new List<RamalModel>();
            listaOrigem = padrao ? ramaisPadrao : ramaisOriginal;
            if (indiceRamal == -1)
            {
                for (int i = 0; i < ramais.Count; i++)
                {
                    copyValuesAgendaParticular(ramais[i], listaOrigem[i]);
                }
            }
            else
            {
                copyValuesAgendaParticular(ramais[indiceRamal], listaOrigem[indiceRamal]);
            }
        }

        public static ResultadoReq agendaParticularEnviaProgramacao(int indiceRamal)
        {
            // Flattens particular agendas into AgendaModel entries with an empty name and false in
            // the position where general entries pass categoria, then posts them to
            // "programacao/agenda". For every ramal the owner comes from each ramal's indice
            // field; for a single ramal it is indiceRamal, the list position.
            List<AgendaModel> agendaParticularEnviar = new List<AgendaModel>();
            string programacao;
            if (indiceRamal == -1)
            {
                for (int i = 0; i < ramais.Count; i++)
                {
                    foreach (AgendaParticularModel contato in ramais[i].agendaParticular)
                    {
                        agendaParticularEnviar.Add(new AgendaModel(contato.indiceAgendaFw, ramais[i].indice, contato.rota, false, contato.numero,""));
                    }
                }
            }
            else
            {
                foreach (AgendaParticularModel contato in ramais[indiceRamal].agendaParticular)
                {
                    agendaParticularEnviar.Add(new AgendaModel(contato.indiceAgendaFw, indiceRamal, contato.rota, false, contato.numero,""));
                }
            }
            programacao = JsonConvert.SerializeObject(agendaParticularEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/agenda", programacao);
        }

        public static ResultadoReq agendaParticularSalvaProgramacao()
        {
            // The same save pattern applied to every ramal's particular agenda in turn.
            for (int i = 0; i < ramais.Count; i++)
            {
                copyValuesAgendaParticular(ramaisOriginal[i], ramais[i]);
            }
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                for (int i = 0; i < ramais.Count; i++)
                {
                    copyValuesAgendaParticular(ramaisOriginal[i], ramaisBackup[i]);
                }
                return resultado;
            }
            for (int i = 0; i < ramais.Count; i++)
            {
                copyValuesAgendaParticular(ramaisBackup[i], ramaisOriginal[i]);
            }
            return resultado;
        }

        //Programação Individual

        public static void copyValuesRamais(RamalModel destino, RamalModel origem,List<bool> itensPadrao)
        {
            //Programação dos Parâmetros Gerais
            if (itensPadrao[0]){
                // copyValuesRamais copies a ramal's fields in five groups chosen by itensPadrao[0]
                // to itensPadrao[4] (general, times, forwarding, rota especial, permissions), so
                // itensPadrao needs at least five entries. This first group covers the general
                // parameters.
                destino.senha = origem.senha;
                destino.permite_acesso_agenda_restrita = origem.permite_acesso_agenda_restrita;
                destino.ramal_com_protecao_de_dados = origem.ramal_com_protecao_de_dados;
                // permite_acoplamento_direto moves only when both source and destination have
                // indice 0 or 1; any other ramal keeps its own value. E.g. copying from ramal 1 to
                // ramal 0 copies it, from ramal 1 to ramal 4 does not.
                if ((origem.indice == 0) || (origem.indice == 1))
                {
                    if ((destino.indice == 0) || (destino.indice == 1))
                    {
                        destino.permite_acoplamento_direto = origem.permite_acoplamento_direto;
                    }
                }
                destino.nao_perturbe = origem.nao_perturbe;
                destino.recebe_entrante_direta = origem.recebe_entrante_direta;
                destino.recebe_toque_geral = origem.recebe_toque_geral;
                // Identidade fields get a new object with the same tipo and indice instead of the
                // source reference, so a later change to one ramal's target does not show in the
                // other.
                destino.destino_hotline = new Identidade(origem.destino_hotline.tipo, origem.destino_hotline.indice);
                destino.hotlineImediato = origem.hotlineImediato;
                destino.atenuacao_bina = origem.atenuacao_bina;
            }
            //Programação dos tempos
            if (itensPadrao[1])
            {
                // Timing group, including the two ramal economico times that
                // copyValuesRamaisEconomicos also copies.
                destino.tempo_retencao = origem.tempo_retencao;
                destino.tempo_flash = origem.tempo_flash;
                destino.tempo_rechamada_automatica_linha = origem.tempo_rechamada_automatica_linha;
                destino.tempo_rechamada_automatica = origem.tempo_rechamada_automatica;
                destino.tempo_ramal_economico_originada = origem.tempo_ramal_economico_originada;
                destino.tempo_ramal_economico_atendida = origem.tempo_ramal_economico_atendida;
            }
            //Programação dos desvios de chamada
            if (itensPadrao[2])
            {
                // Forwarding group; the three destinations become new Identidade objects for the
                // same reason as the hotline destination.
                destino.numero_toques_desvio_nao_atende = origem.numero_toques_desvio_nao_atende;
                destino.destino_desvio_nao_atende = new Identidade(origem.destino_desvio_nao_atende.tipo, origem.destino_desvio_nao_atende.indice);
                destino.destino_desvio_ocupado = new Identidade(origem.destino_desvio_ocupado.tipo, origem.destino_desvio_ocupado.indice);
                destino.destino_desvio_sempre = new Identidade(origem.destino_desvio_sempre.tipo, origem.destino_desvio_sempre.indice);
                destino.permiteDesvioLinhaLinha = origem.permiteDesvioLinhaLinha;
                destino.permiteDesvioRamalLinha = origem.permiteDesvioRamalLinha;
                destino.numero_externo_desvio_sempre = origem.numero_externo_desvio_sempre;
            }
            //Programação geral da rota especial
            if (itensPadrao[3])
            {
                // The four rota especial objects are cloned, so each copy of a ramal keeps its own
                // instances; the mask fields derived from them are not copied in this group.
                destino.categoriaAcessoRotaEspecial1 = (DiurnoNoturnoModel)origem.categoriaAcessoRotaEspecial1.Clone();
                destino.categoriaAcessoRotaEspecial2 = (DiurnoNoturnoModel)origem.categoriaAcessoRotaEspecial2.Clone();
                destino.categoriaAcessoRotaEspecial3 = (DiurnoNoturnoModel)origem.categoriaAcessoRotaEspecial3.Clone();
                destino.categoriaAcessoRotaEspecial4 = (DiurnoNoturnoModel)origem.categoriaAcessoRotaEspecial4.Clone();
                destino.rota_automatica_diurno = origem.rota_automatica_diurno;
                destino.rota_automatica_noturno = origem.rota_automatica_noturno;
                destino.permite_atender_externa_diurno = origem.permite_atender_externa_diurno;
                destino.permite_atender_externa_noturno = origem.permite_atender_externa_noturno;
                destino.semi_restrito_diurno = origem.semi_restrito_diurno;
                destino.semi_restrito_noturno = origem.semi_restrito_noturno;
            }
            //Programação geral de permissões
            if (itensPadrao[4])
            {
                // Permissions group; the first ten fields copy between any two ramais.
                destino.recebe_bina_diurno = origem.recebe_bina_diurno;
                destino.recebe_bina_noturno = origem.recebe_bina_noturno;
                destino.permite_acionamento_externo_diurno = origem.permite_acionamento_externo_diurno;
                destino.permite_acionamento_externo_noturno = origem.permite_acionamento_externo_noturno;
                destino.categoria_acesso_porteiro1_diurno = origem.categoria_acesso_porteiro1_diurno;
                destino.categoria_acesso_porteiro1_noturno = origem.categoria_acesso_porteiro1_noturno;
                destino.categoria_acesso_porteiro2_diurno = origem.categoria_acesso_porteiro2_diurno;
                destino.categoria_acesso_porteiro2_noturno = origem.categoria_acesso_porteiro2_noturno;
                destino.toque_diferenciado_diurno = origem.toque_diferenciado_diurno;
                destino.toque_diferenciado_noturno = origem.toque_diferenciado_noturno;

                // Intercalation and telemarketing settings move only between two ramais both found
                // in ramaisAnalogicos by tipo and indice, so ramaisAnalogicos must be current, as
                // getAllRamaisAnalogico leaves it after a load. The single & evaluates both
                // lookups but gives the same result as &&.
                bool destinoEhAnalogico = identidadeNaLista((IdentidadeModel)destino, new List<IdentidadeModel>(ramaisAnalogicos));
                bool origemEhAnalogico = identidadeNaLista((IdentidadeModel)origem, new List<IdentidadeModel>(ramaisAnalogicos));
                if (origemEhAnalogico & destinoEhAnalogico)
                {
                    destino.pode_intercalar_diurno = origem.pode_intercalar_diurno;
                    destino.pode_intercalar_noturno = origem.pode_intercalar_noturno;
                    destino.pode_ser_intercalado_diurno = origem.pode_ser_intercalado_diurno;
                    destino.pode_ser_intercalado_noturno = origem.pode_ser_intercalado_noturno;
                    destino.ramal_telemarketing = origem.ramal_telemarketing;
                }
            }

        }
        public static void ramalProgramacaoCarregaPadrao(bool padrao, int indiceRamal, List<bool> itensPadrao)
        {
            // Loads defaults or last saved values into one ramal (indiceRamal) or all of them
            // (-1), limited to the groups flagged in itensPadrao, so part of a ramal's settings
            // can be reset without touching the rest.
            List<RamalModel> listaOrigem = new List<RamalModel>();
            listaOrigem = padrao ? ramaisPadrao : ramaisOriginal;
            if (indiceRamal == -1)
            {
                for (int i = 0; i < ramais.Count; i++)
                {
                    copyValuesRamais(ramais[i], listaOrigem[i],itensPadrao);
                }
            }
            else
            {
                copyValuesRamais(ramais[indiceRamal], listaOrigem[indiceRamal],itensPadrao);
            }
        }

        public static ResultadoReq ramalProgramacaoEnviaProgramacao(int indiceRamal)
        {
            // Sends the ramal settings plus sistema's tamanho_senha_ramais in one "programacao"
            // document. The masks are recomputed first so categoria_rota_especial_diurno and
            // _noturno match the four rota especial objects.
            rotasEspeciaisSetaMascara(ramais);
            var ramalEnviar = new List<object>();
            foreach (RamalModel ramal in ramais)
            {
                // An anonymous object limits the payload to these fields; the four Identidade
                // fields are sent as new objects holding tipo and indice only.
                var programacaoObject = new
                {
                    indice = ramal.indice,
                    hotline_com_retardo = ramal.hotline_com_retardo,
                    nao_perturbe = ramal.nao_perturbe,
                    permite_acoplamento_direto = ramal.permite_acoplamento_direto,
                    permite_atender_externa_diurno = ramal.permite_atender_externa_diurno,
                    permite_atender_externa_noturno = ramal.permite_atender_externa_noturno,
                    semi_restrito_diurno = ramal.semi_restrito_diurno,
                    semi_restrito_noturno = ramal.semi_restrito_noturno,
                    pode_intercalar_diurno = ramal.pode_intercalar_diurno,
                    pode_intercalar_noturno = ramal.pode_intercalar_noturno,
                    pode_ser_intercalado_diurno = ramal.pode_ser_intercalado_diurno,
                    pode_ser_intercalado_noturno = ramal.pode_ser_intercalado_noturno,
                    ramal_telemarketing = ramal.ramal_telemarketing,
                    toque_diferenciado_diurno = ramal.toque_diferenciado_diurno,
                    toque_diferenciado_noturno = ramal.toque_diferenciado_noturno,
                    recebe_entrante_direta = ramal.recebe_entrante_direta,
                    recebe_toque_geral = ramal.recebe_toque_geral,
                    atenuacao_bina = ramal.atenuacao_bina,
                    permite_acionamento_externo_diurno = ramal.permite_acionamento_externo_diurno,
                    permite_acionamento_externo_noturno = ramal.permite_acionamento_externo_noturno,
                    recebe_bina_diurno = ramal.recebe_bina_diurno,
                    recebe_bina_noturno = ramal.recebe_bina_noturno,
                    permite_acesso_agenda_restrita = ramal.permite_acesso_agenda_restrita,
                    ramal_com_protecao_de_dados = ramal.ramal_com_protecao_de_dados,
                    tempo_retencao = ramal.tempo_retencao,
                    tempo_rechamada_automatica = ramal.tempo_rechamada_automatica,
                    tempo_rechamada_automatica_linha = ramal.tempo_rechamada_automatica_linha,
                    numero_toques_desvio_nao_atende = ramal.numero_toques_desvio_nao_atende,
                    categoria_rota_especial_diurno = ramal.categoria_rota_especial_diurno,
                    categoria_rota_especial_noturno = ramal.categoria_rota_especial_noturno,
                    rota_automatica_diurno = ramal.rota_automatica_diurno,
                    rota_automatica_noturno = ramal.rota_automatica_noturno,
                    tempo_ramal_economico_originada = ramal.tempo_ramal_economico_originada,
                    tempo_ramal_economico_atendida = ramal.tempo_ramal_economico_atendida,
                    categoria_sigame_externo = ramal.categoria_sigame_externo,
                    hora_despertador = ramal.hora_despertador,
                    minuto_despertador = ramal.minuto_despertador,
                    tempo_flash = ramal.tempo_flash,
                    categoria_acesso_porteiro_diurno = ramal.categoria_acesso_porteiro_diurno,
                    categoria_acesso_porteiro_noturno = ramal.categoria_acesso_porteiro_noturno,
                    senha = ramal.senha,
                    numero_externo_desvio_sempre = ramal.numero_externo_desvio_sempre,
                    destino_desvio_ocupado = new Identidade(ramal.destino_desvio_ocupado.tipo, ramal.destino_desvio_ocupado.indice),
                    destino_desvio_nao_atende = new Identidade(ramal.destino_desvio_nao_atende.tipo, ramal.destino_desvio_nao_atende.indice),
                    destino_hotline = new Identidade(ramal.destino_hotline.tipo, ramal.destino_hotline.indice),
                    destino_desvio_sempre = new Identidade(ramal.destino_desvio_sempre.tipo, ramal.destino_desvio_sempre.indice),
                };
                ramalEnviar.Add(programacaoObject);
            }
            // The sistema part is a one-element array whose indice 0 names the element, carrying
            // only the password length.
            var tamanho_senha = new
            {
                indice = 0,
                tamanho_senha_ramais = sistema.tamanho_senha_ramais,
            };
            string programacao;

            if (indiceRamal == -1)
            {
                programacao = "{\"sistema\":[" + JsonConvert.SerializeObject(tamanho_senha, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
                programacao += "\"ramal\":" + JsonConvert.SerializeObject(ramalEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                programacao += "}";
            }
            else
            {
                programacao = "{\"sistema\":[" + JsonConvert.SerializeObject(tamanho_senha, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
                // For a single ramal the object is picked by list position and wrapped in brackets
                // so the payload is still an array: indiceRamal 2 gives "ramal":[ the third
                // ramal's object ].
                programacao += "\"ramal\":[" + JsonConvert.SerializeObject(ramalEnviar[indiceRamal], Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                programacao += "]}";
            }
            return ConexaoUSB.EnviaProgramacao("programacao", programacao);
        }
        
        public static ResultadoReq ramalProgramacaoSalvaProgramacao()
        {
            // The masks are recomputed in the working copy first; copyValuesRamais copies the four
            // rota especial objects but not the mask fields, and all five groups are used in every
            // step of the save pattern.
            rotasEspeciaisSetaMascara(ramais);
            List<bool> itensPadrao = new List<bool> { true, true, true, true, true };
            for (int i = 0; i < ramais.Count; i++)
            {
                copyValuesRamais(ramaisOriginal[i], ramais[i], itensPadrao);
            }
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                for (int i = 0; i < ramais.Count; i++)
                {
                    copyValuesRamais(ramaisOriginal[i], ramaisBackup[i], itensPadrao);
                }
                return resultado;
            }
            for (int i = 0; i < ramais.Count; i++)
            {
                copyValuesRamais(ramaisBackup[i], ramaisOriginal[i], itensPadrao);
            }
            return resultado;
        }

        //Acesso Externo por ramal

        private static void copyValuesAcessoExternoRamal(ObservableCollection<PrefixoModel> destino, ObservableCollection<PrefixoModel> origem)
        {
            // Access per ramal is held in the prefix table, so this forwards to
            // copyValuesTabelaPrefixos.
            copyValuesTabelaPrefixos(destino, origem);
        }

        public static void acessoExternoRamalCarregaPadrao(bool padrao)
        {
            // Source choice as in the other CarregaPadrao methods: defaults when padrao, last
            // saved table otherwise.
            ObservableCollection<PrefixoModel> listaOrigem = padrao ? tabelaPrefixosPadrao : tabelaPrefixosOriginal;
            copyValuesAcessoExternoRamal(tabelaPrefixos, listaOrigem);
        }

        public static ResultadoReq acessoExternoRamalEnviaProgramacao()
        {
            // The whole prefix table is sent, not only the rows of one ramal.
            return tabelaPrefixosEnviaProgramacao();
        }

        public static ResultadoReq acessoExternoRamalSalvaProgramacao()
        {
            // Save pattern over the prefix table, the same data tabelaPrefixosSalvaProgramacao
            // saves.
            copyValuesAcessoExternoRamal(tabelaPrefixosOriginal, tabelaPrefixos);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesAcessoExternoRamal(tabelaPrefixosOriginal, tabelaPrefixosBackup);
                return resultado;
            }
            copyValuesAcessoExternoRamal(tabelaPrefixosBackup, tabelaPrefixosOriginal);
            return resultado;
        }

        //Despertador

        private static void copyValuesDespertador(List<RamalModel> destino, List<RamalModel> origem)
        {
            // Copies the five despertador fields per position, looping over destino, so origem
            // must be at least as long.
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].hora_despertador = origem[i].hora_despertador;
                destino[i].minuto_despertador = origem[i].minuto_despertador;
                destino[i].tipo_despertador = origem[i].tipo_despertador;
                destino[i].hora_ultimo_disparo = origem[i].hora_ultimo_disparo;
                destino[i].minuto_ultimo_disparo = origem[i].minuto_ultimo_disparo;
            }
        }

        /// <summary>
        /// The despertador time lives in sistema rather than in each ramal, so it is copied
        /// separately.
        /// </summary>
        private static void copyValueTempoDespertador(SistemaModel destino,SistemaModel origem)
        {
            destino.tempo_despertador = origem.tempo_despertador;
        }

        public static void despertadorCarregaPadrao(bool padrao)
        {
            // Resets both the per-ramal despertador fields and sistema.tempo_despertador from the
            // same source choice.
            List<RamalModel> listaOrigem = new List<RamalModel>();
            listaOrigem = padrao ? ramaisPadrao : ramaisOriginal;
            copyValuesDespertador(ramais, listaOrigem);
            SistemaModel origemSistema = padrao ? sistemaPadrao : sistemaOriginal;
            copyValueTempoDespertador(sistema, origemSistema);
        }

        public static ResultadoReq despertadorEnviaProgramacao()
        {
            // Posts sistema.tempo_despertador as element indice 0 together with every ramal's
            // despertador fields in a single "programacao" document.
            SistemaModel sistemaEnviar = sistema;
            var tempoDespertador = new
            {
                indice = 0,
                tempo_despertador = sistemaEnviar.tempo_despertador,
            };
            string programacao = "{\"sistema\":[" + JsonConvert.SerializeObject(tempoDespertador, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
            var listaDespertador = new List<object>();
            foreach (RamalModel ramal in ramais)
            {
                var despertador = new
                {
                    indice = ramal.indice,
                    hora_despertador = ramal.hora_despertador,
                    minuto_despertador = ramal.minuto_despertador,
                    tipo_despertador = ramal.tipo_despertador,
                    hora_ultimo_disparo = ramal.hora_ultimo_disparo,
                    minuto_ultimo_disparo = ramal.minuto_ultimo_disparo,
                };
                listaDespertador.Add(despertador);
            }
            programacao += "\"ramal\":" + JsonConvert.SerializeObject(listaDespertador, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            programacao += "}";
            return ConexaoUSB.EnviaProgramacao("programacao", programacao);
        }

        public static ResultadoReq despertadorSalvaProgramacao()
        {
            // Save pattern with two parts, the ramal fields and sistema's time, rolled back or
            // moved forward together.
            copyValuesDespertador(ramaisOriginal, ramais);
            copyValueTempoDespertador(sistemaOriginal,sistema);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesDespertador(ramaisOriginal, ramaisBackup);
                copyValueTempoDespertador(sistemaOriginal, sistemaBackup);
                return resultado;
            }
            copyValuesDespertador(ramaisBackup, ramaisOriginal);
            copyValueTempoDespertador(sistemaBackup, sistemaOriginal);
            return resultado;
        }

        //Programação dos Grupos de Ramais

        private static void copyValuesGrupoRamais(List<GrupoRamalModel> destino, List<GrupoRamalModel> origem)
        {
            // Copies tipo, tipo_grupo, tempo_desvio and seven member references per group, each
            // member as a new Identidade; every group needs at least seven entries in ramais on
            // both sides.
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].tipo = origem[i].tipo;
                destino[i].tipo_grupo = origem[i].tipo_grupo;
                destino[i].tempo_desvio = origem[i].tempo_desvio;
                destino[i].ramais[0] = new Identidade(origem[i].ramais[0].tipo, origem[i].ramais[0].indice);
                destino[i].ramais[1] = new Identidade(origem[i].ramais[1].tipo, origem[i].ramais[1].indice);
                destino[i].ramais[2] = new Identidade(origem[i].ramais[2].tipo, origem[i].ramais[2].indice);
                destino[i].ramais[3] = new Identidade(origem[i].ramais[3].tipo, origem[i].ramais[3].indice);
                destino[i].ramais[4] = new Identidade(origem[i].ramais[4].tipo, origem[i].ramais[4].indice);
                destino[i].ramais[5] = new Identidade(origem[i].ramais[5].tipo, origem[i].ramais[5].indice);
                destino[i].ramais[6] = new Identidade(origem[i].ramais[6].tipo, origem[i].ramais[6].indice);

            }
        }

        public static void grupoRamaisCarregaPadrao(bool padrao)
        {
            // Source choice between the default groups and the last saved ones.
            List<GrupoRamalModel> listaOrigem = new List<GrupoRamalModel>();
            listaOrigem = padrao ? grupoRamalPadrao : grupoRamalOriginal;
            copyValuesGrupoRamais(grupoRamal, listaOrigem);
        }

        public static ResultadoReq grupoRamaisEnviaProgramacao()
        {

            // listaOrigem is grupoRamal itself, so this copies the list onto itself: it only swaps
            // each member for a fresh Identidade with the same tipo and indice before the whole
            // list is serialized to "programacao/grupo_ramal".
            List<GrupoRamalModel> listaEnviar = new List<GrupoRamalModel>();
            List<GrupoRamalModel> listaOrigem = grupoRamal;
            copyValuesGrupoRamais(listaOrigem, grupoRamal);
            
            string programacao = JsonConvert.SerializeObject(listaOrigem, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            
            return ConexaoUSB.EnviaProgramacao("programacao/grupo_ramal", programacao);
        }

        public static ResultadoReq grupoRamaisSalvaProgramacao()
        {
            // Save pattern over the group list.
            copyValuesGrupoRamais(grupoRamalOriginal, grupoRamal);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesGrupoRamais(grupoRamalOriginal, grupoRamalBackup);
                return resultado;
            }
            copyValuesGrupoRamais(grupoRamalBackup, grupoRamalOriginal);
            return resultado;
        }

        //Chefe Secretaria

        private static void copyValuesGrupoCS (List<GrupoCSModel> destino, List<GrupoCSModel> origem)
        {
            // Copies the four references of each chefe_secretaria entry as new Identidade objects.
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].chefe1 = new Identidade(origem[i].chefe1.tipo, origem[i].chefe1.indice);
                destino[i].chefe2 = new Identidade(origem[i].chefe2.tipo, origem[i].chefe2.indice);
                destino[i].secretaria1 = new Identidade(origem[i].secretaria1.tipo, origem[i].secretaria1.indice);
                destino[i].secretaria2 = new Identidade(origem[i].secretaria2.tipo, origem[i].secretaria2.indice);
            }
        }

        public static void grupoCSCarregaPadrao (bool padrao)
        {
            List<GrupoCSModel> listaOrigem = new List<GrupoCSModel>();
            listaOrigem = padrao ? grupoCSPadrao : grupoCSOriginal;
            copyValuesGrupoCS(grupoCS, listaOrigem);
        }

        public static ResultadoReq grupoCSEnviaProgramacao ()
        {
            // Self-copy as for the groups, then the whole list goes to
            // "programacao/chefe_secretaria".
            List<GrupoCSModel> listaEnviar = new List<GrupoCSModel>();
            List<GrupoCSModel> listaOrigem = grupoCS;
            copyValuesGrupoCS(listaOrigem, grupoCS);
            string programacao = JsonConvert.SerializeObject(listaOrigem, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/chefe_secretaria", programacao);
        }

        public static ResultadoReq grupoCSSalvaProgramacao ()
        {
            // Save pattern over the chefe_secretaria list.
            copyValuesGrupoCS(grupoCSOriginal, grupoCS);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesGrupoCS(grupoCSOriginal, grupoCSBackup);
                return resultado;
            }
            copyValuesGrupoCS(grupoCSBackup, grupoCSOriginal);
            return resultado;
        }

        //Teclas da TI
        private static void copyValuesTeclasTI(TIModel destino, TIModel origem)
        {

            // Copies modelo, the ramal reference and each key's funcao; the loop runs over
            // destino's keys, so origem needs at least as many.
            destino.modelo = origem.modelo;
            destino.ramal = new Identidade(origem.ramal.tipo, origem.ramal.indice);
            for (int i = 0; i < destino.teclas.Count; i++)
            {
                destino.teclas[i].funcao = new Identidade(origem.teclas[i].funcao.tipo, origem.teclas[i].funcao.indice);
            }
        }

        public static void teclasTICarregaPadrao(bool padrao, int indiceTI)
        {
            // indiceTI -1 resets every entry, any other value only the one at that position.
            List<TIModel> listaOrigem = new List<TIModel>();
            listaOrigem = padrao ? tiPadrao : tiOriginal;
            if (indiceTI == -1)
            {
                for (int i = 0; i < ti.Count; i++)
                {
                    copyValuesTeclasTI(ti[i], listaOrigem[i]);
                }
            }
            else
            {
                copyValuesTeclasTI(ti[indiceTI], listaOrigem[indiceTI]);
            }
        }

        public static ResultadoReq teclasTIEnviaProgramacao(int indice)
        {
            // After the self-copy, indice -1 sends the whole list to "programacao/ti"; any other
            // value sends that element to "programacao/ti/" plus the index, e.g. 2 gives
            // "programacao/ti/2".
            List<TIModel> listaEnviar = new List<TIModel>();
            List<TIModel> listaOrigem = ti;
            for (int i = 0; i < listaOrigem.Count; i++)
            {
                copyValuesTeclasTI(listaOrigem[i], ti[i]);
            }
            string programacao;
            string caminho;
            if (indice == -1)
            {
                programacao = JsonConvert.SerializeObject(listaOrigem, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                caminho = "programacao/ti";
            }
            else
            {
                programacao = JsonConvert.SerializeObject(listaOrigem[indice], Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                caminho = "programacao/ti/" + indice;
            }
            return ConexaoUSB.EnviaProgramacao(caminho, programacao);
        }

        public static ResultadoReq teclasTISalvaProgramacao()
        {
            // Save pattern run element by element over ti, tiOriginal and tiBackup.
            for (int i = 0; i < ti.Count; i++)
            {
                copyValuesTeclasTI(tiOriginal[i], ti[i]);
            }
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                for (int i = 0; i < ti.Count; i++)
                {
                    copyValuesTeclasTI(tiOriginal[i], tiBackup[i]);
                }
                return resultado;
            }
            for (int i = 0; i < ti.Count; i++)
            {
                copyValuesTeclasTI(tiBackup[i], tiOriginal[i]);
            }
            return resultado;

        }

        //Ramais Econômicos

        private static void copyValuesRamaisEconomicos(List<RamalModel> destino, List<RamalModel> origem)
        {
            // Only the two ramal economico times are copied, looping over destino.
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].tempo_ramal_economico_originada = origem[i].tempo_ramal_economico_originada;
                destino[i].tempo_ramal_economico_atendida = origem[i].tempo_ramal_economico_atendida;
            }
        }

        public static void ramaisEconomicosCarregaPadrao(bool padrao)
        {
            List<RamalModel> listaOrigem = new List<RamalModel>();
            listaOrigem = padrao ? ramaisPadrao : ramaisOriginal;
            copyValuesRamaisEconomicos(ramais, listaOrigem);
        }

        public static ResultadoReq ramaisEconomicosEnviaProgramacao()
        {

            // Posts each ramal's indice with the two times to "programacao/ramal"; other ramal
            // fields are left out of the payload.
            var ramalEnviar = new List<object>();
            foreach (RamalModel ramal in ramais)
            {
                var programacao = new
                {
                    indice = ramal.indice,
                    tempo_ramal_economico_originada = ramal.tempo_ramal_economico_originada,
                    tempo_ramal_economico_atendida = ramal.tempo_ramal_economico_atendida,
                };
                ramalEnviar.Add(programacao);
            }
            string programacaoEnviar = JsonConvert.SerializeObject(ramalEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/ramal", programacaoEnviar);
        }

        public static ResultadoReq ramaisEconomicosSalvaProgramacao()
        {
            // Save pattern limited to the two time fields of each ramal.
            copyValuesRamaisEconomicos(ramaisOriginal, ramais);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesRamaisEconomicos(ramaisOriginal, ramaisBackup);
                return resultado;
            }
            copyValuesRamaisEconomicos(ramaisBackup, ramaisOriginal);
            return resultado;
        }

        //Senhas de Codigos Particulares

        private static void copyValuesCodigoParticular(List<CodigoParticularModel> destino, List<CodigoParticularModel> origem)
        {
            // Copies the ramal reference as a new Identidade, plus senha and nome, per position.
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].ramal = new Identidade(origem[i].ramal.tipo, origem[i].ramal.indice);
                destino[i].senha = origem[i].senha;
                destino[i].nome = origem[i].nome;
            }
        }

        public static void codigoParticularCarregaPadrao(bool padrao)
        {
            List<CodigoParticularModel> listaOrigem = new List<CodigoParticularModel>();
            listaOrigem = padrao ? codigoParticularPadrao : codigoParticularOriginal;
            copyValuesCodigoParticular(codigoParticular, listaOrigem);
        }

        public static ResultadoReq codigoParticularEnviaProgramacao()
        {
            // Serializes the working list directly, without the self-copy several other sections
            // do before sending.
            string strEnviar = JsonConvert.SerializeObject(codigoParticular, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/codigo_particular", strEnviar);
        }

        public static ResultadoReq codigoParticularSalvaProgramacao()
        {
            // Save pattern over the codigo_particular list.
            copyValuesCodigoParticular(codigoParticularOriginal, codigoParticular);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesCodigoParticular(codigoParticularOriginal, codigoParticularBackup);
                return resultado;
            }
            copyValuesCodigoParticular(codigoParticularBackup, codigoParticularOriginal);
            return resultado;
        }

        //Ramal Emergencia

        private static void copyValuesRamalEmergencia(SistemaModel destino, SistemaModel origem)
        {
            // Copies the calling ramal, the destination and the external number; the two
            // references become new Identidade objects.
            destino.ramal_realiza_chamada_emergencia = new Identidade(origem.ramal_realiza_chamada_emergencia.tipo, origem.ramal_realiza_chamada_emergencia.indice);
            destino.destino_chamada_emergencia = new Identidade(origem.destino_chamada_emergencia.tipo, origem.destino_chamada_emergencia.indice);
            destino.numero_externo_chamada_emergencia = origem.numero_externo_chamada_emergencia;
        }

        public static void ramalEmergenciaCarregaPadrao(bool padrao)
        {
            SistemaModel listaOrigem = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesRamalEmergencia(sistema, listaOrigem);
        }

        public static ResultadoReq ramalEmergenciaEnviaProgramacao()
        {
            // sistemaEnviar is the same object as sistema, so the copy refreshes its reference
            // fields in place before the three fields and indice 0 are posted to
            // "programacao/sistema/0".
            SistemaModel sistemaEnviar = sistema;
            copyValuesRamalEmergencia(sistemaEnviar, sistema);
            var ramalEnviar = new
            {
                indice = 0,
                ramal_realiza_chamada_emergencia = sistemaEnviar.ramal_realiza_chamada_emergencia,
                destino_chamada_emergencia = sistemaEnviar.destino_chamada_emergencia,
                numero_externo_chamada_emergencia = sistemaEnviar.numero_externo_chamada_emergencia
            };
            string programacaoEnviar = JsonConvert.SerializeObject(ramalEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/sistema/0", programacaoEnviar);
        }

        public static ResultadoReq ramalEmergenciaSalvaProgramacao()
        {
            // Save pattern limited to the three emergency fields of sistema.
            copyValuesRamalEmergencia(sistemaOriginal, sistema);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesRamalEmergencia(sistemaOriginal, sistemaBackup);
                return resultado;
            }
            copyValuesRamalEmergencia(sistemaBackup, sistemaOriginal);
            return resultado;
        }

        //Plano de Numeração - I.e nomes dos ramais

        private static void copyValuesPlanoNumeracao(List<RamalModel> destino, List<RamalModel> origem)
        {
            // Copies both nome and nomeString; only nome is sent by
            // planoNumeracaoEnviaProgramacao.
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].nome = origem[i].nome;
                destino[i].nomeString = origem[i].nomeString;
            }
        }

        public static void planoNumeracaoCarregaPadrao(bool padrao)
        {
            List<RamalModel> listaOrigem = new List<RamalModel>();
            listaOrigem = padrao ? ramaisPadrao : ramaisOriginal;
            copyValuesPlanoNumeracao(ramais, listaOrigem);
        }

        public static ResultadoReq planoNumeracaoEnviaProgramacao()
        {

            // Posts each ramal's indice and nome to "programacao/ramal".
            var ramalEnviar = new List<object>();
            foreach (RamalModel ramal in ramais)
            {
                var programacao = new
                {
                    indice = ramal.indice,
                    nome = ramal.nome,
                };
                ramalEnviar.Add(programacao);
            }
            string programacaoEnviar = JsonConvert.SerializeObject(ramalEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/ramal", programacaoEnviar);


        }

        public static ResultadoReq planoNumeracaoSalvaProgramacao()
        {
            // Save pattern over the two name fields of each ramal.
            copyValuesPlanoNumeracao(ramaisOriginal, ramais);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesPlanoNumeracao(ramaisOriginal, ramaisBackup);
                return resultado;
            }
            copyValuesPlanoNumeracao(ramaisBackup, ramaisOriginal);
            return resultado;
        }

        //Programação dos Rotas Especiais

        private static void copyValuesRotasEspeciais(List<RamalModel> destino, List<RamalModel> origem)
        {
            for (int i = 0; i < destino.Count; i++)
            {
                // Clones the four rota especial objects and copies the two mask fields computed
                // from them.
                destino[i].categoriaAcessoRotaEspecial1 = (DiurnoNoturnoModel)origem[i].categoriaAcessoRotaEspecial1.Clone();
                destino[i].categoriaAcessoRotaEspecial2 = (DiurnoNoturnoModel)origem[i].categoriaAcessoRotaEspecial2.Clone();
                destino[i].categoriaAcessoRotaEspecial3 = (DiurnoNoturnoModel)origem[i].categoriaAcessoRotaEspecial3.Clone();
                destino[i].categoriaAcessoRotaEspecial4 = (DiurnoNoturnoModel)origem[i].categoriaAcessoRotaEspecial4.Clone();
                destino[i].categoria_rota_especial_diurno = origem[i].categoria_rota_especial_diurno;
                destino[i].categoria_rota_especial_noturno = origem[i].categoria_rota_especial_noturno;
            }
        }

        public static void rotasEspeciaisCarregaPadrao(bool padrao)
        {
            List<RamalModel> listaOrigem = new List<RamalModel>();
            listaOrigem = padrao ? ramaisPadrao : ramaisOriginal;
            copyValuesRotasEspeciais(ramais, listaOrigem);
        }

        private static void rotasEspeciaisSetaMascara(List<RamalModel> destino)
        {
            // Packs the four rota especial objects into bit masks, bit 0 for the first through bit
            // 3 for the fourth, so each mask is 0 to 15. Example: diurno set on 1 and 3 gives 0x01
            // | 0x04 = 5; noturno set on 2 and 4 gives 0x02 | 0x08 = 10.
            foreach (var ramal in destino)
            {
                ramal.categoria_rota_especial_diurno = (ramal.categoriaAcessoRotaEspecial1.diurno ? 0x01 : 0x00) |
                                                      (ramal.categoriaAcessoRotaEspecial2.diurno ? 0x02 : 0x00) |
                                                      (ramal.categoriaAcessoRotaEspecial3.diurno ? 0x04 : 0x00) |
                                                      (ramal.categoriaAcessoRotaEspecial4.diurno ? 0x08 : 0x00);
                ramal.categoria_rota_especial_noturno = (ramal.categoriaAcessoRotaEspecial1.noturno ? 0x01 : 0x00) |
                                                      (ramal.categoriaAcessoRotaEspecial2.noturno ? 0x02 : 0x00) |
                                                      (ramal.categoriaAcessoRotaEspecial3.noturno ? 0x04 : 0x00) |
                                                      (ramal.categoriaAcessoRotaEspecial4.noturno ? 0x08 : 0x00);
            }
        }

        public static ResultadoReq rotasEspeciaisEnviaProgramacao()
        {
            // Recomputes the masks, then posts each ramal's indice and both masks to
            // "programacao/ramal".
            rotasEspeciaisSetaMascara(ramais);

            var ramalEnviar = new List<object>();
            foreach (RamalModel ramal in ramais)
            {
                var programacao = new
                {
                    indice = ramal.indice,
                    categoria_rota_especial_diurno = ramal.categoria_rota_especial_diurno,
                    categoria_rota_especial_noturno = ramal.categoria_rota_especial_noturno,
                };
                ramalEnviar.Add(programacao);
            }
            string programacaoEnviar = JsonConvert.SerializeObject(ramalEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/ramal", programacaoEnviar);
        }

        public static ResultadoReq rotasEspeciaisSalvaProgramacao()
        {
            // The masks are recomputed first, so the mask fields copied into Original match the
            // current rota especial objects.
            rotasEspeciaisSetaMascara(ramais);
            copyValuesRotasEspeciais(ramaisOriginal, ramais);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesRotasEspeciais(ramaisOriginal, ramaisBackup);
                return resultado;
            }
            copyValuesRotasEspeciais(ramaisBackup, ramaisOriginal);
            return resultado;
        }

        //Programação dos tempos - Identificação de Chamadas e Rechamadas do tronco
        private static void copyValuesTemporizacoesTronco(SistemaModel destino, SistemaModel Origem)
        {
            // Copies four sistema fields: rechamada rings, retry count, line flash time and time
            // between retries.
            destino.numero_toques_rechamada = Origem.numero_toques_rechamada;
            destino.numero_tentativas_rechamada_numero_externo = Origem.numero_tentativas_rechamada_numero_externo;
            destino.tempo_flash_linha = Origem.tempo_flash_linha;
            destino.tempo_entre_tentativas_rechamada_numero_externo = Origem.tempo_entre_tentativas_rechamada_numero_externo;
        }

        public static void temporizacoesTroncoCarregaPadrao(bool padrao)
        {
            SistemaModel listaOrigem = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesTemporizacoesTronco(sistema, listaOrigem);
        }

        public static ResultadoReq temporizacoesTroncoEnviaProgramacao()
        {
            // Posts numero_tentativas_rechamada_numero_externo,
            // tempo_entre_tentativas_rechamada_numero_externo and tempo_flash_linha with indice 0
            // to "programacao/sistema/0".
            SistemaModel sistemaEnviar = sistema;
            var tempo = new
            {
                indice = 0,
                numero_tentativas_rechamada_numero_externo = sistemaEnviar.numero_tentativas_rechamada_numero_externo,
                tempo_entre_tentativas_rechamada_numero_externo = sistemaEnviar.tempo_entre_tentativas_rechamada_numero_externo,
                tempo_flash_linha = sistemaEnviar.tempo_flash_linha
            };
            string programacao = JsonConvert.SerializeObject(tempo, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            string caminho = "programacao/sistema/0";
            return ConexaoUSB.EnviaProgramacao(caminho, programacao);
        }

        public static ResultadoReq temporizacoesTroncoSalvaProgramacao()
        {
            // Save pattern over the four timing fields of sistema.
            copyValuesTemporizacoesTronco(sistemaOriginal, sistema);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesTemporizacoesTronco(sistemaOriginal, sistemaBackup);
                return resultado;
            }
            copyValuesTemporizacoesTronco(sistemaBackup, sistemaOriginal);
            return resultado;

        }

        //Tabela de Rotas

        private static void copyValuesRotas(List<RotaModel> destino, List<RotaModel> origem)
        {
            // Only nome is copied; the loop runs over origem, so destino must be at least as long.
            for (int i = 0; i < origem.Count; i++)
            {
                destino[i].nome = origem[i].nome;
            }
        }

        public static void rotasCarregaPadrao(bool padrao)
        {
            List<RotaModel> listaOrigem = new List<RotaModel>();
            listaOrigem = padrao ? rotasPadrao : rotasOriginal;
            copyValuesRotas(rotas, listaOrigem);
        }

        public static ResultadoReq rotasSalvaProgramacao()
        {
            // Save pattern over the rota names.
            copyValuesRotas(rotasOriginal, rotas);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesRotas(rotasOriginal, rotasBackup);
                return resultado;
            }
            copyValuesRotas(rotasBackup, rotasOriginal);
            return resultado;
        }

        //Programação dos Troncos
        public static void copyValuesTronco(TroncoModel destino, TroncoModel origem ,List<bool> itensPadrao)
        {
            // Four groups chosen by itensPadrao[0] to itensPadrao[3], so the list needs at least
            // four entries; the three answering references become new Identidade objects.
            if (itensPadrao[0]) //Parâmetros gerais
            {
                destino.atendedor_diurno = new Identidade(origem.atendedor_diurno.tipo, origem.atendedor_diurno.indice);
                destino.atendedor_noturno = new Identidade(origem.atendedor_noturno.tipo, origem.atendedor_noturno.indice);
                destino.atendedor_transbordo = new Identidade(origem.atendedor_transbordo.tipo, origem.atendedor_transbordo.indice);
                destino.tempo_transbordo = origem.tempo_transbordo;
                destino.transbordo_noturno = origem.transbordo_noturno;
                destino.tipo_ida_linha = origem.tipo_ida_linha;
                destino.atendimento_automatico = origem.atendimento_automatico;
                destino.bloqueioDDC = origem.bloqueioDDC;
                destino.ignorarPrimeiroToque = origem.ignorarPrimeiroToque;
            }
            if (itensPadrao[1]) //Parâmetros gerais 2
            {
                destino.rota = origem.rota;
                destino.sinalizacao_progresso_chamada = origem.sinalizacao_progresso_chamada;
                destino.inicioBilhetagem = origem.inicioBilhetagem;
                destino.sinalizacao = origem.sinalizacao;
                destino.tempo_tom_de_disco = origem.tempo_tom_de_disco;
                destino.seNaoDiscado = origem.seNaoDiscado;
                destino.numero_digitos_locais = origem.numero_digitos_locais;
                destino.analisa_tabela_prefixos = origem.analisa_tabela_prefixos;
            }
            if (itensPadrao[2]) //Características do Tronco / R2
            {
                destino.tipo_linha = origem.tipo_linha;
            }
            if (itensPadrao[3]) //DISA
            {
                destino.desligar_com_deteccao_de_tom = origem.desligar_com_deteccao_de_tom;
                destino.usar_dtmf_disa = origem.usar_dtmf_disa;
            }
        }

        public static void troncoProgramacaoCarregaPadrao(bool padrao,int indiceTronco, List<bool> itensPadrao)
        {
            // indiceTronco -1 resets every juntor, otherwise only the one at that position,
            // limited to the flagged groups.
            List<TroncoModel> listaOrigem = new List<TroncoModel>();
            listaOrigem = padrao ? troncosPadrao : troncosOriginal;
            if (indiceTronco == -1)
            {
                for (int i = 0; i < troncos.Count; i++)
                {
                    copyValuesTronco(troncos[i], listaOrigem[i],itensPadrao);
                }
            }
            else
            {
                copyValuesTronco(troncos[indiceTronco], listaOrigem[indiceTronco],itensPadrao);
            }
        }

        public static ResultadoReq troncoProgramacaoEnviaProgramacao(int indiceTronco)
        {
            // Self-copies all four groups, then indiceTronco -1 sends the whole list to
            // "programacao/juntor" and any other value sends that juntor to "programacao/juntor/"
            // plus the index.
            List<bool> itensPadrao = new List<bool> { true, true, true, true };
            List<TroncoModel> listaEnviar = new List<TroncoModel>();
            List<TroncoModel> listaOrigem = troncos;
            for (int i = 0; i < troncos.Count; i++)
            {
                copyValuesTronco(listaOrigem[i], troncos[i],itensPadrao);
            }
            string programacao;
            string caminho;
            if (indiceTronco == -1)
            {
                programacao = JsonConvert.SerializeObject(listaOrigem, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                caminho = "programacao/juntor";
            }
            else
            {
                programacao = JsonConvert.SerializeObject(troncos[indiceTronco], Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                caminho = "programacao/juntor/" + indiceTronco;
            }
            return ConexaoUSB.EnviaProgramacao(caminho, programacao);
        }

        public static ResultadoReq troncoProgramacaoSalvaProgramacao()
        {
            // Save pattern with all four groups at each step.
            List<bool> itensPadrao = new List<bool> { true, true, true, true };
            for (int i = 0; i < troncos.Count; i++)
            {
                copyValuesTronco(troncosOriginal[i], troncos[i], itensPadrao);
            }
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                for (int i = 0; i < troncos.Count; i++)
                {
                    copyValuesTronco(troncosOriginal[i], troncosBackup[i], itensPadrao);
                }
                return resultado;
            }

            for (int i = 0; i < troncos.Count; i++)
            {
                copyValuesTronco(troncosBackup[i], troncosOriginal[i], itensPadrao);
            }
            return resultado;
        }



        //Programação dos prefixos
        private static void copyValuesTabelaPrefixos(ObservableCollection<PrefixoModel> destino, ObservableCollection<PrefixoModel> origem)
        {
            // Empties destino and rebuilds it with new PrefixoModel rows and new ramais lists, so
            // no row or list is shared with origem. destino and origem must be different
            // collections: with the same one, Clear would empty the source before anything is
            // copied.
            destino.Clear();
            for (int i = 0; i < origem.Count; i++)
            {
                destino.Add(new PrefixoModel());
                destino[i].tipo = origem[i].tipo;
                destino[i].padrao = origem[i].padrao;
                destino[i].expressao = origem[i].expressao;
                destino[i].indice = origem[i].indice;
                destino[i].indice_rota = origem[i].indice_rota;
                destino[i].tabela_horarios = origem[i].tabela_horarios;
                destino[i].categoria = origem[i].categoria;
                destino[i].ramais_diurno = new List<int>();
                for (int j = 0; j < origem[i].ramais_diurno.Count; j++)
                {
                    destino[i].ramais_diurno.Add(origem[i].ramais_diurno[j]);
                }
                destino[i].ramais_noturno = new List<int>();
                for (int j = 0; j < origem[i].ramais_noturno.Count; j++)
                {
                    destino[i].ramais_noturno.Add(origem[i].ramais_noturno[j]);
                }
                destino[i].ramais_cadeado = new List<int>();
                for (int j = 0; j < origem[i].ramais_cadeado.Count; j++)
                {
                    destino[i].ramais_cadeado.Add(origem[i].ramais_cadeado[j]);
                }
            }
        }

        public static void tabelaPrefixosCarregaPadrao(bool padrao)
        {
            // Source choice between the default table and the last saved one.
            ObservableCollection<PrefixoModel> listaOrigem = padrao ? tabelaPrefixosPadrao : tabelaPrefixosOriginal;
            copyValuesTabelaPrefixos(tabelaPrefixos, listaOrigem);
        }

        private static List<PrefixoModel> tabelaPrefixosPreencheVazios(List<PrefixoModel> prefixoEnviar)
        {
            // Renumbers rows 0, 1, 2 and so on and appends blank rows until MAX_PREFIXOS_COUNT is
            // reached. Example: 4 rows keep their objects with indice 0 to 3, and 26 blanks with
            // indice 4 to 29, empty expressao and tipo and a single -1 in each ramais list are
            // added. With more than 30 rows, those past 29 are neither renumbered nor removed. It
            // changes the list it receives and the rows in it.
            for (int i = 0; i < MAX_PREFIXOS_COUNT; i++)
            {
                if (i < prefixoEnviar.Count())
                {
                    prefixoEnviar[i].indice = i;
                }
                else
                {
                    PrefixoModel novoPrefixo = new PrefixoModel();
                    novoPrefixo.indice = i;
                    novoPrefixo.expressao = "";
                    novoPrefixo.tipo = "";
                    novoPrefixo.ramais_diurno = new List<int>() { -1 };
                    novoPrefixo.ramais_noturno = new List<int>() { -1 };
                    novoPrefixo.ramais_cadeado = new List<int>() { -1 };
                    prefixoEnviar.Add(novoPrefixo);
                }
            }
            return prefixoEnviar;
        }

        public static ResultadoReq tabelaPrefixosEnviaProgramacao()
        {
            List<PrefixoModel> prefixoEnviar = new List<PrefixoModel>();
            // Pads a shallow copy of the working table and posts every row to
            // "programacao/prefixos".
            string programacao = JsonConvert.SerializeObject(tabelaPrefixosPreencheVazios(tabelaPrefixos.ToList()), Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/prefixos", programacao);
        }

        public static ResultadoReq tabelaPrefixosSalvaProgramacao()
        {
            // Save pattern over the prefix table; copyValuesTabelaPrefixos rebuilds each target
            // collection in place.
            copyValuesTabelaPrefixos(tabelaPrefixosOriginal, tabelaPrefixos);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesTabelaPrefixos(tabelaPrefixosOriginal, tabelaPrefixosBackup);
                return resultado;
            }
            copyValuesTabelaPrefixos(tabelaPrefixosBackup, tabelaPrefixosOriginal);
            return resultado;
        }

        //Horário da Operadora

        private static void copyValuesFidelidadeOperadora(List<FidelidadeOperadoraModel> destino, List<FidelidadeOperadoraModel> Origem)
        {

            // Copies each entry's tabela into a new list and rebuilds tabelaFormat from new
            // TabelaHorarioModel objects, so no list is shared between copies.
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].tabela = new List<int>(Origem[i].tabela);
                destino[i].tabelaFormat = new List<TabelaHorarioModel>();
                for (int j = 0; j < Origem[i].tabelaFormat.Count; j++)
                {
                    destino[i].tabelaFormat.Add(new TabelaHorarioModel(Origem[i].tabelaFormat[j].indice, Origem[i].tabelaFormat[j].valor));
                }
            }
        }

        public static void fidelidadeOperadoraCarregaPadrao(bool padrao)
        {
            // Also resets sistema.fidelidade_operadora from the matching sistema copy.
            List<FidelidadeOperadoraModel> listaOrigem = padrao ? fidelidadeOperadoraPadrao : fidelidadeOperadoraOriginal;
            copyValuesFidelidadeOperadora(fidelidadeOperadora, listaOrigem);
            sistema.fidelidade_operadora = padrao ? sistemaPadrao.fidelidade_operadora : sistemaOriginal.fidelidade_operadora;
        }

        public static ResultadoReq fidelidadeOperadoraEnviaProgramacao()
        {
            // FormataTabelas runs on entries 0 and 1 before serializing, then sistema's
            // fidelidade_operadora and the whole horarios_operadora list go out in one
            // "programacao" document.
            SistemaModel sistemaEnviar = sistema;
            var sisNovo = new
            {
                indice = 0,
                fidelidade_operadora = sistemaEnviar.fidelidade_operadora,
            };
            fidelidadeOperadora[0].FormataTabelas();
            fidelidadeOperadora[1].FormataTabelas();
            string programacao = "{\"sistema\":[" + JsonConvert.SerializeObject(sisNovo, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
            programacao += "\"horarios_operadora\":" + JsonConvert.SerializeObject(fidelidadeOperadora, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            programacao += "}";
            return ConexaoUSB.EnviaProgramacao("programacao", programacao);
        }

        public static ResultadoReq fidelidadeOperadoraSalvaProgramacao()
        {
            // Save pattern over the tables plus sistema.fidelidade_operadora; after a successful
            // write the working tables are also rebuilt from Original, which gives them fresh list
            // objects.
            copyValuesFidelidadeOperadora(fidelidadeOperadoraOriginal, fidelidadeOperadora);
            sistemaOriginal.fidelidade_operadora = sistema.fidelidade_operadora;
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesFidelidadeOperadora(fidelidadeOperadoraOriginal, fidelidadeOperadoraBackup);
                sistemaOriginal.fidelidade_operadora = sistemaBackup.fidelidade_operadora;
                return resultado;
            }
            copyValuesFidelidadeOperadora(fidelidadeOperadoraBackup, fidelidadeOperadoraOriginal);
            sistemaBackup.fidelidade_operadora = sistemaOriginal.fidelidade_operadora;
            copyValuesFidelidadeOperadora(fidelidadeOperadora, fidelidadeOperadoraOriginal);
            return resultado;
        }

        //Cadencia Personalizada

        private static void copyValuesCadenciaPersonalizada(SistemaModel destino, SistemaModel Origem)
        {
            // Copies only the stored expression string.
            destino.cadencia_desligamento_personalizada1 = Origem.cadencia_desligamento_personalizada1;
        }

        public static void cadenciaPersonalizadaCarregaPadrao(bool padrao)
        {
            // Source choice between default and last saved sistema for the cadence string.
            SistemaModel listaOrigem = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesCadenciaPersonalizada(sistema, listaOrigem);
        }
        public static ResultadoReq cadenciaPersonalizadaEnviaProgramacao()
        {
            // The one-field body is built by string concatenation around the stored expression and
            // posted to "programacao/sistema/0".
            string pacoteEnviar = "{ \"cadencia_desligamento_personalizada1\": \"" + sistema.cadencia_desligamento_personalizada1 + "\" }";
            return ConexaoUSB.EnviaProgramacao("programacao/sistema/0", pacoteEnviar);
        }

        public static ResultadoReq cadenciaPersonalizadaSalvaProgramacao()
        {
            // Save pattern applied to this one sistema field.
            sistemaOriginal.cadencia_desligamento_personalizada1 = sistema.cadencia_desligamento_personalizada1;
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                sistemaOriginal.cadencia_desligamento_personalizada1 = sistemaBackup.cadencia_desligamento_personalizada1;
                return resultado;
            }
            sistemaBackup.cadencia_desligamento_personalizada1 = sistemaOriginal.cadencia_desligamento_personalizada1;
            return resultado;
        }

        //Senha do Sistema

        private static void copyValuesSenha(SistemaModel destino, SistemaModel Origem)
        {
            // tamanho_senha_ramais is copied unconditionally, but senha_geral only when the source
            // holds a non-empty value, so a source without a general password leaves the
            // destination's as it was.
            destino.tamanho_senha_ramais = Origem.tamanho_senha_ramais;
            if ((Origem.senha_geral != "") && (Origem.senha_geral != null))
            {
                destino.senha_geral = Origem.senha_geral;
            }
        }

        public static void SenhaCarregaPadrao(bool padrao)
        {
            // Source choice between default and last saved sistema for the password fields.
            SistemaModel listaOrigem = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesSenha(sistema, listaOrigem);
        }

        public static ResultadoReq SenhaEnviaProgramacao()
        {
            // Reads sistema from the central first to learn the length now in use. If it differs
            // from the local tamanho_senha_ramais, the user must confirm on the UI thread: on OK
            // every ramal's senha is cleared locally and sent empty together with sistema in one
            // "programacao" document, on Cancel nothing is sent. With the same length only sistema
            // goes to "programacao/sistema/0".
            SistemaModel sistemaEnviar = sistema;
            var objSistemaEnviar = new { indice = 0, tamanho_senha_ramais = sistemaEnviar.tamanho_senha_ramais, senha_geral = sistemaEnviar.senha_geral };
            ResultadoReq resultado = ResultadoReq.OK;
            string programacao;
            HTTPMessage http_response = new HTTPMessage();

            string cmdBuffer = conexao.EnviaComando(HTTPMessage.request_format("programacao/sistema"));
            // Any reply without "200 OK" ends the method with Error before anything is sent.
            if (!cmdBuffer.Contains("200 OK"))
                return ResultadoReq.Error;
            else
                http_response.response_format(cmdBuffer);
            List<SistemaModel> sisOriginal = JsonConvert.DeserializeObject<List<SistemaModel>>(http_response.body);
            // Compares element 0 of the sistema array returned by the central against the local
            // value.
            if (sisOriginal[0].tamanho_senha_ramais != sistema.tamanho_senha_ramais)
            {
                executaNaTela(delegate
                {
                    if ((ModernDialog.ShowMessage("Alterando o tamanho da senha dos ramais irá causar a reinicialização destes, deseja continuar?", "Alerta", MessageBoxButton.OKCancel)) != MessageBoxResult.OK)
                        resultado = ResultadoReq.Cancel;
                    else
                    {
                        // The sistema object goes in as a one-element array alongside the ramal
                        // list, so both changes reach the central in one request.
                        programacao = "{\"sistema\":[" + JsonConvert.SerializeObject(objSistemaEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
                        var ramalEnviar = new List<object>();
                        foreach (RamalModel ramal in ramais)
                        {
                            // The working senha is cleared as well, so the local copy matches what
                            // was just sent.
                            ramal.senha = "";
                            var programacaoObject = new
                            {
                                indice = ramal.indice,
                                senha = "",
                            };
                            ramalEnviar.Add(programacaoObject);
                        }
                        programacao += "\"ramal\":" + JsonConvert.SerializeObject(ramalEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                        programacao += "}";
                        // resultado is assigned inside the delegate; executaNaTela waits for the
                        // delegate, so the value is in place at the return below.
                        resultado = ConexaoUSB.EnviaProgramacao("programacao", programacao);
                    }
                });
            }
            else
            {
                programacao = JsonConvert.SerializeObject(objSistemaEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                resultado = ConexaoUSB.EnviaProgramacao("programacao/sistema/0", programacao);
            }
            return resultado;
        }

        public static ResultadoReq SenhaSalvaProgramacao()
        {
            // When the length changes, every ramal password is cleared in working, Original and
            // Backup before the usual save pattern runs on the sistema fields.
            if (sistemaOriginal.tamanho_senha_ramais != sistema.tamanho_senha_ramais)
            {
                for (int i = 0; i < ramais.Count; i++)
                {
                    ramais[i].senha = "";
                    ramaisOriginal[i].senha = "";
                    ramaisBackup[i].senha = "";
                }
            }
            copyValuesSenha(sistemaOriginal, sistema);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesSenha(sistemaOriginal, sistemaBackup);
                return resultado;
            }
            copyValuesSenha(sistemaBackup, sistemaOriginal);
            return resultado;
        }

        //Programações Diversas do Sistema

        private static void copyValuesProgDiversasSistema(SistemaModel destino, SistemaModel origem)
        {

            // Copies the assorted sistema flags, including numero_toques_rechamada, which
            // copyValuesTemporizacoesTronco also copies.
            destino.permite_conferencia = origem.permite_conferencia;
            destino.retorna_apos_transferencia = origem.retorna_apos_transferencia;
            destino.permite_cpa = origem.permite_cpa;
            destino.sinaliza_tom_ocupado_ramal_atendedor = origem.sinaliza_tom_ocupado_ramal_atendedor;
            destino.sinaliza_nao_atendidas = origem.sinaliza_nao_atendidas;
            destino.permite_transferencia_codigo_particular = origem.permite_transferencia_codigo_particular;
            destino.permite_captura_geral = origem.permite_captura_geral;
            destino.numero_toques_rechamada = origem.numero_toques_rechamada;
            destino.acao_burla_entrante = origem.acao_burla_entrante;
            destino.gera_tom_falso = origem.gera_tom_falso;
        }

        public static void progDiversasSistemaCarregaPadrao(bool padrao)
        {
            SistemaModel listaOrigem = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesProgDiversasSistema(sistema, listaOrigem);
        }

        public static ResultadoReq progDiversasSistemaEnviaProgramacao()
        {
            // Posts these fields with indice 0 to "programacao/sistema/0"; sistemaEnviar and
            // sistema are the same object.
            SistemaModel sistemaEnviar = sistema;
            var Novo = new
            {
                indice = 0,
                permite_conferencia = sistemaEnviar.permite_conferencia,
                retorna_apos_transferencia = sistemaEnviar.retorna_apos_transferencia,
                permite_cpa = sistemaEnviar.permite_cpa,
                sinaliza_tom_ocupado_ramal_atendedor = sistemaEnviar.sinaliza_tom_ocupado_ramal_atendedor,
                sinaliza_nao_atendidas = sistemaEnviar.sinaliza_nao_atendidas,
                permite_transferencia_codigo_particular = sistemaEnviar.permite_transferencia_codigo_particular,
                permite_captura_geral = sistemaEnviar.permite_captura_geral,
                numero_toques_rechamada = sistemaEnviar.numero_toques_rechamada,
                gera_tom_falso = sistema.gera_tom_falso,
                acao_burla_entrante = sistemaEnviar.acao_burla_entrante
            };
            string programacao = JsonConvert.SerializeObject(Novo, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/sistema/0", programacao);
        }

        public static ResultadoReq progDiversasSalvaProgramacao()
        {
            // Save pattern over the assorted sistema fields.
            copyValuesProgDiversasSistema(sistemaOriginal, sistema);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesProgDiversasSistema(sistemaOriginal, sistemaBackup);
                return resultado;
            }

            copyValuesProgDiversasSistema(sistemaBackup, sistemaOriginal);
            return resultado;
        }



        //Calendário e Progamações Diurnas/Noturnas

        private static void copyValuesFeriados(List<FeriadoModel> destino, List<FeriadoModel> origem)
        {
            // Copies dia, mes and the formatted date per position.
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].dia = origem[i].dia;
                destino[i].mes = origem[i].mes;
                destino[i].dataFormatada = origem[i].dataFormatada;
            }
        }
        /// <summary>
        /// Copies both the formatted hour and the minute-of-day value of each entry.
        /// </summary>
        private static void copyValuesNoturnoAutomatico(List<NoturnoAutomaticoModel> destino, List<NoturnoAutomaticoModel> origem)
        {
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].horaFormatada = origem[i].horaFormatada;
                destino[i].minuto_do_dia = origem[i].minuto_do_dia;
            }
        }
        /// <summary>
        /// Copies the sistema fields that belong to the calendar screen.
        /// </summary>
        private static void copyValuesCalendarioProgramacao(SistemaModel destino, SistemaModel Origem)
        {
            destino.categoria_noturno_automatico = Origem.categoria_noturno_automatico;
            destino.minuto_util_sabado = Origem.minuto_util_sabado;
            destino.minutoUtilSabadoFormatado = Origem.minutoUtilSabadoFormatado;
            destino.turno = Origem.turno;
        }

        /// <summary>
        /// Puts the clock fields of informacoes.calendario back to the values last loaded;
        /// progCalendarioCarregaPadrao calls it whatever padrao is, since the default documents
        /// carry no calendar.
        /// </summary>
        private static void desfazValuesCalendario()
        {
            informacoes.calendario.dia = informacoesOriginal.calendario.dia;
            informacoes.calendario.mes = informacoesOriginal.calendario.mes;
            informacoes.calendario.ano = informacoesOriginal.calendario.ano;
            informacoes.calendario.horaInt = informacoesOriginal.calendario.horaInt;
            informacoes.calendario.minuto = informacoesOriginal.calendario.minuto;
            informacoes.calendario.segundo = informacoesOriginal.calendario.segundo;
            informacoes.calendario.dia_da_semana = informacoesOriginal.calendario.dia_da_semana;
        }

        public static void progCalendarioCarregaPadrao(bool padrao)
        {
            desfazValuesCalendario();
            SistemaModel listaOrigemSistema = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesCalendarioProgramacao(sistema, listaOrigemSistema);
            List<FeriadoModel> listaOrigemFeriados = padrao ? feriadosPadrao : feriadosOriginal;
            copyValuesFeriados(feriados, listaOrigemFeriados);
            List<NoturnoAutomaticoModel> listaOrigemNoturno = padrao ? noturno_automaticoPadrao : noturno_automaticoOriginal;
            copyValuesNoturnoAutomatico(noturno_automatico, listaOrigemNoturno);
        }

        /// <summary>
        /// Sends the calendar-related sistema fields, feriado and noturno_automatico in one
        /// "programacao" document, then the clock through informacoesEnviaCalendario only if the
        /// first send returned OK.
        /// </summary>
        public static ResultadoReq progCalendarioEnviaProgramacao()
        {
            SistemaModel sistemaEnviar = sistema;
            var Novo = new
            {
                indice = 0,
                categoria_noturno_automatico = sistemaEnviar.categoria_noturno_automatico,
                minuto_util_sabado = sistemaEnviar.minuto_util_sabado,
                turno = sistemaEnviar.turno,
            };

            string programacao = "{\"sistema\":[" + JsonConvert.SerializeObject(Novo, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
            programacao += "\"feriado\":" + JsonConvert.SerializeObject(feriados, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
            programacao += "\"noturno_automatico\":" + JsonConvert.SerializeObject(noturno_automatico, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            programacao += "}";
            ResultadoReq resultado = ConexaoUSB.EnviaProgramacao("programacao", programacao);
            if (resultado == ResultadoReq.OK) resultado = informacoesEnviaCalendario();
            return resultado;

        }

        public static ResultadoReq progCalendarioSalvaProgramacao()
        {
            // Save pattern over three parts; after a successful write the sistema calendar fields
            // are also copied back from Original into the working sistema.
            copyValuesCalendarioProgramacao(sistemaOriginal, sistema);
            copyValuesFeriados(feriadosOriginal, feriados);
            copyValuesNoturnoAutomatico(noturno_automaticoOriginal, noturno_automatico);

            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesCalendarioProgramacao(sistemaOriginal, sistemaBackup);
                copyValuesFeriados(feriadosOriginal, feriadosBackup);
                copyValuesNoturnoAutomatico(noturno_automaticoOriginal, noturno_automaticoBackup);
                return resultado;
            }

            copyValuesCalendarioProgramacao(sistemaBackup, sistemaOriginal);
            copyValuesCalendarioProgramacao(sistema, sistemaOriginal);
            copyValuesFeriados(feriadosBackup, feriadosOriginal);
            copyValuesNoturnoAutomatico(noturno_automaticoBackup, noturno_automaticoOriginal);
            
            return resultado;
        }


        //Programações da DISA (menu de Atendimento)

        private static void copyValuesDISA(SistemaModel destino, SistemaModel origem)
        {
            // Copies the seven DISA fields of sistema.
            destino.mensagem_atendimento_diurna = origem.mensagem_atendimento_diurna;
            destino.mensagem_atendimento_noturna = origem.mensagem_atendimento_noturna;
            destino.mensagemDISAintegral = origem.mensagemDISAintegral;
            destino.tempo_apos_mensagem_atendimento = origem.tempo_apos_mensagem_atendimento;
            destino.espera_apos_mensagem_diurna = origem.espera_apos_mensagem_diurna;
            destino.espera_apos_mensagem_noturna = origem.espera_apos_mensagem_noturna;
            destino.habilita_menu_atendimento = origem.habilita_menu_atendimento;
        }

        public static void DISACarregaPadrao(bool padrao)
        {
            // Source choice between default and last saved sistema for the DISA fields.
            SistemaModel listaOrigem = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesDISA(sistema, listaOrigem);
        }

        public static ResultadoReq DISAEnviaProgramacao()
        {
            // Posts the DISA fields with indice 0 to "programacao/sistema/0".
            SistemaModel sistemaEnviar = sistema;
            var Novo = new
            {
                indice = 0,
                mensagem_atendimento_diurna = sistemaEnviar.mensagem_atendimento_diurna,
                mensagem_atendimento_noturna = sistemaEnviar.mensagem_atendimento_noturna,
                mensagemDISAintegral = sistemaEnviar.mensagemDISAintegral,
                tempo_apos_mensagem_atendimento = sistemaEnviar.tempo_apos_mensagem_atendimento,
                espera_apos_mensagem_diurna = sistemaEnviar.espera_apos_mensagem_diurna,
                espera_apos_mensagem_noturna = sistemaEnviar.espera_apos_mensagem_noturna,
                habilita_menu_atendimento = sistemaEnviar.habilita_menu_atendimento
            };
            string programacao = JsonConvert.SerializeObject(Novo, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/sistema/0", programacao);
        }

        public static ResultadoReq DISASalvaProgramacao()
        {
            // Save pattern over the DISA fields.
            copyValuesDISA(sistemaOriginal, sistema);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesDISA(sistemaOriginal, sistemaBackup);
                return resultado;
            }

            copyValuesDISA(sistemaBackup, sistemaOriginal);
            return resultado;
        }

        //Programações da Bilhetagem

        private static void copyValuesBilhetagem(SistemaModel destino, SistemaModel origem)
        {
            // Copies the six bilhetagem fields of sistema.
            destino.bilheta_originadas = origem.bilheta_originadas;
            destino.bilheta_atendidas = origem.bilheta_atendidas;
            destino.bilheta_nao_atendidas = origem.bilheta_nao_atendidas;
            destino.bilheta_identificadas = origem.bilheta_identificadas;
            destino.bloqueia_buffer_cheio = origem.bloqueia_buffer_cheio;
            destino.envia_categoria_bina = origem.envia_categoria_bina;
        }

        public static void BilhetagemCarregaPadrao(bool padrao)
        {
            SistemaModel listaOrigem = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesBilhetagem(sistema, listaOrigem);
        }

        public static ResultadoReq BilhetagemEnviaProgramacao()
        {
            // Posts the bilhetagem fields with indice 0 to "programacao/sistema/0".
            SistemaModel sistemaEnviar = sistema;
            var Novo = new
            {
                indice = 0,
                bilheta_originadas = sistemaEnviar.bilheta_originadas,
                bilheta_atendidas = sistemaEnviar.bilheta_atendidas,
                bilheta_nao_atendidas = sistemaEnviar.bilheta_nao_atendidas,
                bilheta_identificadas = sistemaEnviar.bilheta_identificadas,
                bloqueia_buffer_cheio = sistemaEnviar.bloqueia_buffer_cheio,
                envia_categoria_bina = sistemaEnviar.envia_categoria_bina
            };
            string programacao = JsonConvert.SerializeObject(Novo, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("programacao/sistema/0", programacao);
        }

        public static ResultadoReq BilhetagemSalvaProgramacao()
        {
            // Save pattern over the bilhetagem fields.
            copyValuesBilhetagem(sistemaOriginal, sistema);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesBilhetagem(sistemaOriginal, sistemaBackup);
                return resultado;
            }

            copyValuesBilhetagem(sistemaBackup, sistemaOriginal);
            return resultado;
        }

        //Programação da Controle

        private static void copyValuesAtuacaoExternaAutomatica(List<AtuacaoExternaAutomaticaModel> destino, List<AtuacaoExternaAutomaticaModel> origem)
        {
            // Copies minuto_do_dia and horaFormatada per position, looping over destino.
            for (int i = 0; i < destino.Count; i++)
            {
                destino[i].minuto_do_dia = origem[i].minuto_do_dia;
                destino[i].horaFormatada = origem[i].horaFormatada;
            }
        }
        /// <summary>
        /// destino_botao_emergencia becomes a new Identidade; the other three fields are plain
        /// values.
        /// </summary>
        private static void copyValuesITA(SistemaModel destino, SistemaModel Origem)
        {
            destino.tipo_atuacao_externa_automatica = Origem.tipo_atuacao_externa_automatica;
            destino.destino_botao_emergencia = new Identidade(Origem.destino_botao_emergencia.tipo, Origem.destino_botao_emergencia.indice);
            destino.numero_externo_botao_emergencia = Origem.numero_externo_botao_emergencia;
            destino.tempo_atuacao_externa = Origem.tempo_atuacao_externa;
        }

        public static void ITACarregaPadrao(bool padrao)
        {
            // Resets the sistema fields and the atuacao externa list from the same source choice.
            SistemaModel listaOrigemSistema = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesITA(sistema, listaOrigemSistema);
            List<AtuacaoExternaAutomaticaModel> listaOrigemAtuacaoExterna = padrao ? atuacao_externa_automaticaPadrao : atuacao_externa_automaticaOriginal;
            copyValuesAtuacaoExternaAutomatica(atuacao_externa_automatica, listaOrigemAtuacaoExterna);
        }

        public static ResultadoReq ITAEnviaProgramacao()
        {
            
            // The self-copy refreshes the emergency reference, then the sistema fields and the
            // whole atuacao_externa_automatica list are posted as one "programacao" document.
            SistemaModel sistemaEnviar = sistema;
            copyValuesITA(sistemaEnviar, sistema);
            var Novo = new
            {
                indice = 0,
                tipo_atuacao_externa_automatica = sistemaEnviar.tipo_atuacao_externa_automatica,
                destino_botao_emergencia = sistemaEnviar.destino_botao_emergencia,
                numero_externo_botao_emergencia = sistemaEnviar.numero_externo_botao_emergencia,
                tempo_atuacao_externa = sistemaEnviar.tempo_atuacao_externa
            };
            string programacao = "{\"sistema\":[" + JsonConvert.SerializeObject(Novo, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
            programacao += "\"atuacao_externa_automatica\":" + JsonConvert.SerializeObject(atuacao_externa_automatica, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            programacao += "}";
            return ConexaoUSB.EnviaProgramacao("programacao", programacao);

        }

        public static ResultadoReq ITASalvaProgramacao()
        {
            // Save pattern over the sistema fields and the list; after a successful write
            // Original's sistema fields are also copied back into the working sistema.
            copyValuesITA(sistemaOriginal, sistema);
            copyValuesAtuacaoExternaAutomatica(atuacao_externa_automaticaOriginal, atuacao_externa_automatica);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesITA(sistemaOriginal, sistemaBackup);
                copyValuesAtuacaoExternaAutomatica(atuacao_externa_automaticaOriginal, atuacao_externa_automaticaBackup);
                return resultado;
            }

            copyValuesITA(sistemaBackup, sistemaOriginal);
            copyValuesAtuacaoExternaAutomatica(atuacao_externa_automaticaBackup, atuacao_externa_automaticaOriginal);
            copyValuesITA(sistema, sistemaOriginal);
            return resultado;
        }

        //Porteiros

        //atualiza tipo e posição física dos porteiros a partir da lista fxs
        private static void porteiro_AtualizaPosicaoFisica()
        {
            // For each fxs port pointing at a porteiro whose index exists, stores the port
            // position in posicaoFisica and sets tipo_porteiro to 1 when the port's driver equals
            // the one literal tested and 2 for any other driver, in both the working and Original
            // lists. Example: fxs[4] with objeto {porteiro, 1} gives porteiros[1].posicaoFisica 4.
            // The tipo comparison here is case-sensitive, unlike the ramal scans.
            for (int j = 0; j < fxs.Count; j++)
            {
                if (fxs[j].objeto.tipo == ID_TIPO_PORTEIRO && porteiros.Count > fxs[j].objeto.indice)
                {
                    porteiros[fxs[j].objeto.indice].tipo_porteiro = fxs[j].driver.Equals("porteiro/callazo") ? 1 : 2;
                    porteirosOriginal[fxs[j].objeto.indice].tipo_porteiro = fxs[j].driver.Equals("porteiro/callazo") ? 1 : 2;
                    porteiros[fxs[j].objeto.indice].posicaoFisica = j;
                    porteirosOriginal[fxs[j].objeto.indice].posicaoFisica = j;
                }
            }
        }

        /// <summary>
        /// Copies every porteiro setting per position of listaOrigem, the internal destination as a
        /// new Identidade.
        /// </summary>
        private static void copyValuesPorteiro(List<PorteiroModel> destino, List<PorteiroModel> listaOrigem)
        {
            for (int i = 0; i < listaOrigem.Count; i++)
            {
                destino[i].tipo_porteiro = listaOrigem[i].tipo_porteiro;
                destino[i].posicaoFisica = listaOrigem[i].posicaoFisica;
                destino[i].destino_atendedor_interno = new Identidade(listaOrigem[i].destino_atendedor_interno.tipo, listaOrigem[i].destino_atendedor_interno.indice);
                destino[i].numero_externo_atendedor = listaOrigem[i].numero_externo_atendedor;
                destino[i].tempo_acionamento_porteiro = listaOrigem[i].tempo_acionamento_porteiro;
                destino[i].tempo_atendimento = listaOrigem[i].tempo_atendimento;
                destino[i].rota_atendedor_externo = listaOrigem[i].rota_atendedor_externo;
                destino[i].atendedor_ativo = listaOrigem[i].atendedor_ativo;
            }
        }

        public static void porteiroCarregaPadrao(bool padrao)
        {
            // Source choice between the default porteiros and the last saved ones.
            List<PorteiroModel> listaOrigem = new List<PorteiroModel>();
            listaOrigem = padrao ? porteirosPadrao : porteirosOriginal;
            copyValuesPorteiro(porteiros, listaOrigem);
        }

        public static ResultadoReq porteirosEnviaProgramacao()
        {
            // porteiroEnviar holds the working objects themselves, so the fresh Identidade
            // assigned below also replaces the field in porteiros. The list is posted together
            // with the full fxs list in one "programacao" document.
            List<PorteiroModel> porteiroEnviar = new List<PorteiroModel>();
            for (int i = 0; i < porteiros.Count; i++)
            {
                porteiroEnviar.Add(porteiros[i]);
                porteiroEnviar[i].destino_atendedor_interno = new Identidade(porteiros[i].destino_atendedor_interno.tipo, porteiros[i].destino_atendedor_interno.indice);
            }
            string programacao = "{\"porteiro\":" + JsonConvert.SerializeObject(porteiroEnviar, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + ",";
            programacao += "\"fxs\":" + JsonConvert.SerializeObject(fxs, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            programacao += "}";
            return ConexaoUSB.EnviaProgramacao("programacao", programacao);
        }

        public static ResultadoReq porteiroSalvaProgramacao()
        {
            // Save pattern over the porteiro list.
            copyValuesPorteiro(porteirosOriginal, porteiros);
            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesPorteiro(porteirosOriginal, porteirosBackup);
                return resultado;
            }

            copyValuesPorteiro(porteirosBackup, porteirosOriginal);
            return resultado;
        }
        //Alarme

        //atualiza posição física dos alarmes a partir da lista fxs
        private static void alarme_AtualizaPosicaoFisica()
        {
            // Stores the fxs port position of alarm 0 and alarm 1 in all three sistema copies;
            // other alarm indices are ignored, and if two ports name the same alarm the later port
            // wins.
            for (int j = 0; j < fxs.Count; j++)
            {
                if (fxs[j].objeto.tipo == "alarme")
                {
                    if (fxs[j].objeto.indice == 0)
                    {
                        sistema.posicaoFisicaAlarme1 = j;
                        sistemaOriginal.posicaoFisicaAlarme1 = j;
                        sistemaBackup.posicaoFisicaAlarme1 = j;
                    }
                    else if (fxs[j].objeto.indice == 1)
                    {
                        sistema.posicaoFisicaAlarme2 = j;
                        sistemaOriginal.posicaoFisicaAlarme2 = j;
                        sistemaBackup.posicaoFisicaAlarme2 = j;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the alarm settings including both port positions; the two destinations become new
        /// Identidade objects.
        /// </summary>
        private static void copyValuesAlarme(SistemaModel destino, SistemaModel origem)
        {
            destino.posicaoFisicaAlarme1 = origem.posicaoFisicaAlarme1;
            destino.posicaoFisicaAlarme2 = origem.posicaoFisicaAlarme2;
            destino.destino_alarme1 = new Identidade(origem.destino_alarme1.tipo, origem.destino_alarme1.indice);
            destino.destino_alarme2 = new Identidade(origem.destino_alarme2.tipo, origem.destino_alarme2.indice);
            destino.numero_externo_alarme1 = origem.numero_externo_alarme1;
            destino.numero_externo_alarme2 = origem.numero_externo_alarme2;
            destino.habilita_sirene_alarme = origem.habilita_sirene_alarme;
            destino.numero_tentativas_chamada_alarme = origem.numero_tentativas_chamada_alarme;
            destino.tempo_atendimento_alarme1 = origem.tempo_atendimento_alarme1;
            destino.tempo_atendimento_alarme2 = origem.tempo_atendimento_alarme2;
            destino.senha_zona_alarme1 = origem.senha_zona_alarme1;
            destino.senha_zona_alarme2 = origem.senha_zona_alarme2;
            destino.senha_alarme_geral = origem.senha_alarme_geral;
            destino.tempo_acionamento_zona_alarme1 = origem.tempo_acionamento_zona_alarme1;
            destino.tempo_acionamento_zona_alarme2 = origem.tempo_acionamento_zona_alarme2;
            destino.tempo_acionamento_alarme_geral = origem.tempo_acionamento_alarme_geral;
        }

        public static void alarmeCarregaPadrao(bool padrao)
        {
            // Source choice between default and last saved sistema for the alarm fields.
            SistemaModel listaOrigem = padrao ? sistemaPadrao : sistemaOriginal;
            copyValuesAlarme(sistema, listaOrigem);
        }

        public static ResultadoReq alarmeEnviaProgramacao()
        {
            // The self-copy refreshes references in sistema, then the alarm fields, without the
            // port positions, go out with the full fxs list in one "programacao" document.
            SistemaModel sistemaEnviar = sistema;
            copyValuesAlarme(sistemaEnviar, sistema);
            var Novo = new
            {
                indice = 0,
                destino_alarme1 = sistemaEnviar.destino_alarme1,
                destino_alarme2 = sistemaEnviar.destino_alarme2,
                numero_externo_alarme1 = sistemaEnviar.numero_externo_alarme1,
                numero_externo_alarme2 = sistemaEnviar.numero_externo_alarme2,
                habilita_sirene_alarme = sistemaEnviar.habilita_sirene_alarme,
                numero_tentativas_chamada_alarme = sistemaEnviar.numero_tentativas_chamada_alarme,
                tempo_atendimento_alarme1 = sistemaEnviar.tempo_atendimento_alarme1,
                tempo_atendimento_alarme2 = sistemaEnviar.tempo_atendimento_alarme2,
                senha_zona_alarme1 = sistemaEnviar.senha_zona_alarme1,
                senha_zona_alarme2 = sistemaEnviar.senha_zona_alarme2,
                senha_alarme_geral = sistemaEnviar.senha_alarme_geral,
                tempo_acionamento_zona_alarme1 = sistemaEnviar.tempo_acionamento_zona_alarme1,
                tempo_acionamento_zona_alarme2 = sistemaEnviar.tempo_acionamento_zona_alarme2,
                tempo_acionamento_alarme_geral = sistemaEnviar.tempo_acionamento_alarme_geral,
            };
            string programacao = "{\"sistema\":[" + JsonConvert.SerializeObject(Novo, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) + "],";
            programacao += "\"fxs\":" + JsonConvert.SerializeObject(fxs, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            programacao += "}";
            return ConexaoUSB.EnviaProgramacao("programacao", programacao);

        }

        public static ResultadoReq alarmeSalvaProgramacao()
        {
            // Save pattern over the alarm fields of sistema.
            copyValuesAlarme(sistemaOriginal, sistema);

            ResultadoReq resultado = SalvarArquivoProgramacaoLocal();
            if (resultado != ResultadoReq.OK)
            {
                copyValuesAlarme(sistemaOriginal, sistemaBackup);
                return resultado;
            }

            copyValuesAlarme(sistemaBackup, sistemaOriginal);
            return resultado;
        }

        //obtem modelo de central, modulare (MODULARE) ou conecta (CONECTA)
        public static string programacaoGetModelo()
        {
            // Asks the central for "informacoes/firmware" and returns its modelo string, or an
            // empty string when the reply lacks "200 OK". The string is returned as sent, so a
            // comparison with the spelling IsModulare and IsConecta use is exact.
            string cmdBuffer;
            HTTPMessage http_response = new HTTPMessage();
            cmdBuffer = conexao.EnviaComando(HTTPMessage.request_format("informacoes/firmware"));
            if (!cmdBuffer.Contains("200 OK"))
                return "";
            else
                http_response.response_format(cmdBuffer);

            var firmwareInformacao = new FirmwareModel();
            var fwInfo = JsonConvert.DeserializeObject<FirmwareModel>(http_response.body);
            return fwInfo.modelo;
        }


        //Calendario

        private static ResultadoReq informacoesEnviaCalendario()
        {
            // formataCalendario is called on the calendar before it is serialized and posted to
            // "informacoes/calendario".
            informacoes.calendario.formataCalendario();
            string calendario = JsonConvert.SerializeObject(informacoes.calendario, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return ConexaoUSB.EnviaProgramacao("informacoes/calendario", calendario);
        }
        //Programação de envio de programação / programação
        public static bool validaProgramacoesModulos()
        {
            // Returns false whenever ValidacaoViewModel.validaModulos fails, whether or not the
            // user chooses to open the validation page; the dialog and the navigation need the UI
            // thread.
            if (!ValidacaoViewModel.validaModulos())
            {
                if (ModernDialog.ShowMessage("Existem Programações com erros!" + Environment.NewLine + Environment.NewLine + "Deseja ir para a página de Validação?", "erro", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    ModernFrame Frame = Utils.FindChild<ModernFrame>(Application.Current.MainWindow, "ContentFrame");
                    new DefaultLinkNavigator().Navigate(new Uri("/Pages/Arquivo/Arquivo.xaml#/Pages/Arquivo/PValidacao.xaml", UriKind.Relative), Frame);
                }
                return false;
            }
            return true;

        }
        public static ResultadoReq programacaoEnviaProgramacoes()
        {
            // Sends the full working document from getJSONSerialized to "programacao", then the
            // clock only if that send succeeded.
            string programacao = getJSONSerialized();
            ResultadoReq resultado = ConexaoUSB.EnviaProgramacao("programacao", programacao);
            if (resultado == ResultadoReq.OK) resultado = informacoesEnviaCalendario();
            return resultado;
        }

        public static ResultadoReq programacaoLerProgramacoes()
        {
            // Reads "informacoes" and "programacao" from the central in two requests and joins
            // them as {"informacoes":...,"programacao":...}, leaving "informacoes" out when its
            // body is empty. The joined text is validated first: invalid JSON shows the error on
            // the UI thread and returns Error without touching the loaded state, and valid text
            // goes to LeArquivoJSON.
            string cmdBuffer;
            HTTPMessage http_response = new HTTPMessage();

            cmdBuffer = conexao.EnviaComando(HTTPMessage.request_format("informacoes"));
            if (!cmdBuffer.Contains("200 OK"))
                return ResultadoReq.Error;
            else
                http_response.response_format(cmdBuffer);
            string programacao = "{";
            programacao += !string.IsNullOrEmpty(http_response.body) ? "\"informacoes\":" + http_response.body + "," : "";
            cmdBuffer = conexao.EnviaComando(HTTPMessage.request_format("programacao"));
            if (!cmdBuffer.Contains("200 OK"))
                return ResultadoReq.Error;
            else
                http_response = new HTTPMessage();
            // A fresh HTTPMessage holds the second reply, so nothing of the first response carries
            // over into it.
            http_response.response_format(cmdBuffer);
            programacao = programacao + "\"programacao\":" + http_response.body;
            programacao += "}";

            string resultadoValidador = programacao.ValidateJSON();
            if (resultadoValidador != "")
            {
                executaNaTela(delegate
                {
                    mostraMensagemErro("Erro na leitura das programações!", resultadoValidador + "\r\n\r\n");
                });
                return ResultadoReq.Error;
            }
            return LeArquivoJSON(programacao);
        }

        //Agenda de Números Restritos
        public static void constroiAgendaGeral()
        {
            // Builds three independent lists from the agenda entries with dono -1, numbering them
            // 0, 1, 2 in the order met while each keeps its firmware indice. Example: entries with
            // dono -1, 3, -1 and indice 0, 1, 2 give two general entries, local 0 and 1, carrying
            // firmware indices 0 and 2. The flag passed in the categoria position is the entry's
            // restrito.
            agendaGeral = new List<AgendaGeralModel>();
            agendaGeralBackup = new List<AgendaGeralModel>();
            agendaGeralOriginal = new List<AgendaGeralModel>();
            int agendaGeralIndice = 0;
            for (int i = 0; i < agendasFirmware.Count; i++)
            {
                if (agendasFirmware[i].dono == -1)
                {
                    agendaGeral.Add(new AgendaGeralModel(agendaGeralIndice, agendasFirmware[i].restrito, agendasFirmware[i].rota, agendasFirmware[i].numero, agendasFirmware[i].nome, agendasFirmware[i].indice));
                    agendaGeralBackup.Add(new AgendaGeralModel(agendaGeralIndice, agendasFirmware[i].restrito, agendasFirmware[i].rota, agendasFirmware[i].numero, agendasFirmware[i].nome, agendasFirmware[i].indice));
                    agendaGeralOriginal.Add(new AgendaGeralModel(agendaGeralIndice, agendasFirmware[i].restrito, agendasFirmware[i].rota, agendasFirmware[i].numero, agendasFirmware[i].nome, agendasFirmware[i].indice));
                    agendaGeralIndice++;
                }
            }
        }
        public static void constroiAgendaGeralPadrao()
        {
            // Same filter over the default agenda, into agendaGeralPadrao only.
            agendaGeralPadrao = new List<AgendaGeralModel>();
            int agendaGeralIndice = 0;
            for (int i = 0; i < agendasFirmwarePadrao.Count; i++)
            {
                if (agendasFirmwarePadrao[i].dono == -1)
                {
                    agendaGeralPadrao.Add(new AgendaGeralModel(agendaGeralIndice, agendasFirmwarePadrao[i].restrito, agendasFirmwarePadrao[i].rota, agendasFirmwarePadrao[i].numero, agendasFirmwarePadrao[i].nome, agendasFirmwarePadrao[i].indice));
                    agendaGeralIndice++;
                }
            }
        }
        public static void constroiAgendaParticular()
        {

            // Gives each ramal position i the entries whose dono equals i, in working, Original
            // and Backup, numbering them from 0 per ramal and keeping their firmware indice. dono
            // is matched against the list position, not the ramal's indice field, and any existing
            // agendaParticular lists are replaced.
            List<AgendaModel> agendasFirmwareFiltradas = agendasFirmware.Where(t => t.dono != -1).ToList();
            for (int i = 0; i < ramais.Count; i++)
            {
                List<AgendaModel> agendaParticular = new List<AgendaModel>();
                agendaParticular = agendasFirmwareFiltradas.Where(t => t.dono == i).ToList();
                ramais[i].agendaParticular = new List<AgendaParticularModel>();
                ramaisOriginal[i].agendaParticular = new List<AgendaParticularModel>();
                ramaisBackup[i].agendaParticular = new List<AgendaParticularModel>();
                int agendaParticularIndice = 0;
                foreach (AgendaModel agenda in agendaParticular)
                {
                    ramais[i].agendaParticular.Add(new AgendaParticularModel(agendaParticularIndice, agenda.rota, agenda.numero, agenda.indice));
                    ramaisOriginal[i].agendaParticular.Add(new AgendaParticularModel(agendaParticularIndice, agenda.rota, agenda.numero, agenda.indice));
                    ramaisBackup[i].agendaParticular.Add(new AgendaParticularModel(agendaParticularIndice, agenda.rota, agenda.numero, agenda.indice));
                    agendaParticularIndice++;
                }
            }
        }
        public static void constroiAgendaParticularPadrao()
        {

            // Same grouping over the default agenda, into ramaisPadrao only.
            List<AgendaModel> agendasFirmwarePadraoFiltradas = agendasFirmwarePadrao.Where(t => t.dono != -1).ToList();
            for (int i = 0; i < ramaisPadrao.Count; i++)
            {
                List<AgendaModel> agendaParticular = new List<AgendaModel>();
                agendaParticular = agendasFirmwarePadraoFiltradas.Where(t => t.dono == i).ToList();
                ramaisPadrao[i].agendaParticular = new List<AgendaParticularModel>();
                int agendaParticularIndice = 0;
                foreach (AgendaModel agenda in agendaParticular)
                {
                    ramaisPadrao[i].agendaParticular.Add(new AgendaParticularModel(agendaParticularIndice, agenda.rota, agenda.numero, agenda.indice));
                    agendaParticularIndice++;
                }

            }
        }


        //Agenda de Números da Firmware

        public static void constroiAgendaFirmware(List<RamalModel> ramaisOrigem, List<AgendaGeralModel> agendaGeralOrigem)
        {
            // Rebuilds the shared flat list from the given general and particular agendas: general
            // entries first with dono -1, then each ramal's entries with dono set to its position
            // and an empty name. The loop count comes from ramais, so ramaisOrigem must be at
            // least that long.
            agendasFirmware = new List<AgendaModel>();
            foreach (AgendaGeralModel agendaGeral in agendaGeralOrigem)
            {
                agendasFirmware.Add(new AgendaModel(agendaGeral.indiceAgendaFw, -1, agendaGeral.rota, agendaGeral.categoria, agendaGeral.numero, agendaGeral.nome));
            }
            for (int i = 0; i < ramais.Count; i++)
            {
                foreach (AgendaParticularModel contato in ramaisOrigem[i].agendaParticular)
                {
                    agendasFirmware.Add(new AgendaModel(contato.indiceAgendaFw, i, contato.rota, false, contato.numero, ""));
                }
            }
        }

        //Funções utilitárias

        public static bool identidadeNaLista(IdentidadeModel identidade, List<IdentidadeModel> lista)
        {
            // Linear search matching both indice and tipo; the tipo comparison is exact and
            // case-sensitive.
            for (int i = 0; i < lista.Count(); i++)
            {
                if (identidade.indice == lista[i].indice && identidade.tipo == lista[i].tipo)
                    return true;
            }
            return false;
        }

        public static bool ramalEhPorteiro(IdentidadeModel ramal)
        {
            // Treats the ramal's indice as an fxs port position. It returns false for an index
            // past the last port, for a tipo other than "ramal" in any letter case, or for a ramal
            // found in ramaisAnalogicos; otherwise it reports whether that port's objeto.tipo
            // contains "porteiro".
            if (ramal.indice > fxs.Count() - 1)
                return false;
            if (!ramal.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (identidadeNaLista(ramal, new List<IdentidadeModel>(ramaisAnalogicos)))
                return false;
            return fxs[ramal.indice].objeto.tipo.Contains(ID_TIPO_PORTEIRO);
        }

        public static bool ramalEhAlarme(IdentidadeModel ramal)
        {
            // Same tests as ramalEhPorteiro, ending with a check for "alarme" in the port's
            // objeto.tipo.
            if (ramal.indice > fxs.Count() - 1)
                return false;
            if (!ramal.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (identidadeNaLista(ramal, new List<IdentidadeModel>(ramaisAnalogicos)))
                return false;
            return fxs[ramal.indice].objeto.tipo.Contains("alarme");
        }

        //Tela de Loading que aparece acima do conteúdo principal

        public static void telaLoading(bool mostra)
        {
            // Blurs the main content with radius 8 and shows LoadingPanel, or sets radius 0 and
            // collapses the panel; the elements are found by name in the main window, so it has to
            // run on the UI thread.
            DockPanel ConteudoPrincipal = Utils.FindChild<DockPanel>(Application.Current.MainWindow, "ConteudoPrincipal");
            BlurEffect myBlurEffect = new BlurEffect();
            myBlurEffect.Radius = mostra ? 8 : 0;
            ConteudoPrincipal.Effect = myBlurEffect;
            StackPanel loading = Utils.FindChild<StackPanel>(Application.Current.MainWindow, "LoadingPanel");
            loading.Visibility = mostra ? Visibility.Visible : Visibility.Collapsed;
        }

        //Tela de janela modal que bloqueia acesso

        public static void telaModal(bool mostra)
        {
            // Applies or removes only the blur, leaving the loading panel as it is.
            DockPanel ConteudoPrincipal = Utils.FindChild<DockPanel>(Application.Current.MainWindow, "ConteudoPrincipal");
            BlurEffect myBlurEffect = new BlurEffect();
            myBlurEffect.Radius = mostra ? 8 : 0;
            ConteudoPrincipal.Effect = myBlurEffect;
        }

        //Expandir menu superior
        public static void expandirMenu(bool expandir)
        {
            // Shows the side menu and hides the main one when expandir is true, and the reverse
            // when false.
            ModernMenu MenuLateral = Utils.FindChild<ModernMenu>(Application.Current.MainWindow, "MenuLateral");
            ModernMenu MenuPrincipal = Utils.FindChild<ModernMenu>(Application.Current.MainWindow, "MenuPrincipal");
            Button ExpandeMenu = Utils.FindChild<Button>(Application.Current.MainWindow, "btnExpandeMenu");
            Button ContraeMenu = Utils.FindChild<Button>(Application.Current.MainWindow, "btnContraeMenu");
            MenuLateral.Visibility = expandir ? Visibility.Visible : Visibility.Collapsed;
            MenuPrincipal.Visibility = expandir ? Visibility.Collapsed : Visibility.Visible;
        }

        //Mostra página de erro

        public static void mostraMensagemErro(string erro, string erroDetalhado)
        {
            // Stores both texts in the static fields, then opens a fixed 400 by 250 modal window
            // with a PErro page; ShowDialog blocks the caller until the window is closed, and the
            // window has to be created on the UI thread.
            mensagemErro = erro;
            mensagemErroDetalhado = erroDetalhado;
            ModernWindow janelaErro = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "",
                Content = new PErro(),
                Height = 250,
                Width = 400,
                ResizeMode = System.Windows.ResizeMode.NoResize,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
            };
            janelaErro.ShowDialog();
        }

        public static bool IsModulare()
        {
            // Exact, case-sensitive comparison of informacoes.firmware.modelo; informacoes and its
            // firmware must already be loaded.
            return informacoes.firmware.modelo.Equals("modulare");
        }
        public static bool IsConecta()
        {
            // Drives modelo_central in ConstroiObjetos; any model string other than "conecta"
            // counts as not Conecta.
            return informacoes.firmware.modelo.Equals("conecta");
        }

    }
}

using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ObroTia.Resources;
using USBShared;
using Xunit;

// ConfigurationManager guarda a programação em campos estáticos: os testes rodam um de cada vez.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObroTia.Tests
{
    // Abre a programação padrão como a tela inicial faz, guardada num arquivo como se tivesse sido aberta dele,
    // e liga a central simulada como o programa quando a acha na USB.
    public static class Programacao
    {
        /// <summary>
        /// One temporary file for the whole run; Nova makes it the open file, so every save in
        /// every test writes there.
        /// </summary>
        public static string Arquivo = Path.GetTempFileName();

        public static void Nova(int modelo = ConfigurationManager.MODULARE)
        {
            ConfigurationManager.modelo_central = modelo;
            // Any model other than MODULARE gets the conecta defaults.
            ConfigurationManager.LeArquivoPadrao(modelo == ConfigurationManager.MODULARE
                ? "ObroTia.Resources.programacao_padrao_modulare.json"
                : "ObroTia.Resources.programacao_padrao_conecta.json");
            ConfigurationManager.nomeArquivoAberto = Path.GetFileName(Arquivo);
            ConfigurationManager.nomeArquivoAbertoCompleto = Arquivo;
        }

        // A programação guardada no arquivo aberto.
        public static JObject Salva()
        {
            return JObject.Parse(File.ReadAllText(Arquivo));
        }

        // Uma lista da programação guardada no arquivo aberto.
        public static JToken Salvo(string lista)
        {
            return Salva()["programacao"][lista];
        }

        // Uma lista da programação que a central simulada guarda.
        public static JToken NaCentral(string arquivo, string lista)
        {
            return Central(arquivo)["programacao"][lista];
        }

        // A central simulada começa com o conteúdo dado (por padrão, a programação aberta).
        public static string ConectaCentral(string conteudo = null)
        {
            string arquivo = Path.GetTempFileName();
            File.WriteAllText(arquivo, conteudo ?? ConfigurationManager.getJSONSerializedOriginal(false));
            // The simulated central reads and writes the file named in this variable, so the
            // variable must be set before the connection is made.
            Environment.SetEnvironmentVariable(CentralSimulada.VARIAVEL_ARQUIVO, arquivo);
            ConfigurationManager.conexao = new ConexaoUSB(evento => { }, log => { }, null);
            // central_conectada comes from the model the central reports, and sends compare it
            // with modelo_central.
            ConfigurationManager.central_conectada = ConfigurationManager.programacaoGetModelo();
            return arquivo;
        }

        public static void DesconectaCentral()
        {
            // With the variable cleared there is no central to answer.
            Environment.SetEnvironmentVariable(CentralSimulada.VARIAVEL_ARQUIVO, null);
        }

        // Banco de bilhetes e agenda novo, num arquivo temporário, aberto como a janela principal faz ao iniciar.
        public static void BancoNovo()
        {
            // A new GUID file name for each call, so tests never share call records or the phone
            // book.
            USQLite.path_banco = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            USQLite.createNewDatabase();
            USQLite.connectToDatabase();
            // The database must be brought to the current schema before calls are stored.
            Assert.True(USQLite.updateDatabase());
        }

        // O documento que a central simulada guarda.
        public static JObject Central(string arquivo)
        {
            return JObject.Parse(File.ReadAllText(arquivo));
        }
    }
}

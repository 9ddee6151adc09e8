/*
 * Tests the exchange with the simulated central. Programacao.ConectaCentral writes a document to a
 * temp file, points the simulated central at it and records the connected model. After that, reads
 * come from that file and sends write into it. Each test reloads the static programming first,
 * since ConfigurationManager keeps it in static fields.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using ObroTia.Model;
using ObroTia.Resources;
using Xunit;

namespace ObroTia.Tests
{
    public class ConexaoCentralTests
    {
        [Fact]
        public void LerCentralTrazAProgramacaoDoArquivoDela()
        {
            Programacao.Nova();
            ConfigurationManager.ramaisOriginal[0].nomeString = "Recepção";
            string arquivo = Programacao.ConectaCentral();
            // Reloading as Conecta discards the local rename, so the Modulare model, 17 extensions
            // and the name "Recepção" read afterwards can only come from the central's file.
            Programacao.Nova(ConfigurationManager.CONECTA);

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.programacaoLerProgramacoes());

            Assert.Equal("modulare", ConfigurationManager.informacoes.firmware.modelo);
            Assert.Equal(17, ConfigurationManager.ramais.Count);
            Assert.Equal("Recepção", ConfigurationManager.ramais[0].nomeString);
        }

        [Fact]
        public void EnvioDeUmaTelaMudaACentralEUmaNovaLeituraTrazAEdicao()
        {
            Programacao.Nova();
            string arquivo = Programacao.ConectaCentral();
            ConfigurationManager.grupoRamal[1].tempo_desvio = 30;
            ConfigurationManager.grupoRamal[1].ramais[0] = ConfigurationManager.ramais[4];
            ConfigurationManager.grupoRamal[1].ramais[1] = ConfigurationManager.ramais[5];
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.grupoRamaisSalvaProgramacao());

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.grupoRamaisEnviaProgramacao());

            JToken grupo = Programacao.Central(arquivo)["programacao"]["grupo_ramal"][1];
            Assert.Equal(30, (int)grupo["tempo_desvio"]);
            // The group has seven slots; the two filled ones carry indices 4 and 5, and the empty
            // ones are sent as index 0.
            Assert.Equal(new[] { 4, 5, 0, 0, 0, 0, 0 }, grupo["ramais"].Select(ramal => (int)ramal["indice"]));
            Programacao.Nova();
            // Nova discards the local edit, so the 30 read here came back from the central.
            ConfigurationManager.programacaoLerProgramacoes();
            Assert.Equal(30, ConfigurationManager.grupoRamal[1].tempo_desvio);
        }

        [Fact]
        public void CentralDeOutroModeloRecusaOEnvio()
        {
            Programacao.Nova(ConfigurationManager.CONECTA);
            Programacao.ConectaCentral();
            Programacao.Nova(ConfigurationManager.MODULARE);

            // The connected model was recorded as Conecta when connecting, so switching the local
            // programming to Modulare makes the send fail with the mismatch message.
            Assert.Equal(ResultadoReq.Error, ConfigurationManager.grupoRamaisEnviaProgramacao());
            Assert.Equal("Modelos de central da programação e conectada diferentes!", ConfigurationManager.mensagemErro);
        }

        // Num domínio novo, como o programa ao iniciar sem central na USB.
        [Fact]
        public void SemCentralConectadaOEnvioRecusaComAMensagemDoModelo()
        {
            // A new AppDomain has its own copy of ConfigurationManager's static fields, so no
            // connected model from earlier tests exists there. Results cross back through SetData
            // and GetData because the callback is a static method.
            AppDomain inicio = AppDomain.CreateDomain("inicio", null, AppDomain.CurrentDomain.SetupInformation);
            inicio.DoCallBack(EnviaSemCentral);

            Assert.Equal(ResultadoReq.Error, inicio.GetData("resultado"));
            Assert.Equal("Modelos de central da programação e conectada diferentes!", inicio.GetData("mensagem"));
            AppDomain.Unload(inicio);
        }

        private static void EnviaSemCentral()
        {
            Programacao.DesconectaCentral();
            Programacao.Nova();
            AppDomain.CurrentDomain.SetData("resultado", ConfigurationManager.grupoRamaisEnviaProgramacao());
            AppDomain.CurrentDomain.SetData("mensagem", ConfigurationManager.mensagemErro);
        }

        [Fact]
        public void CentralQueRespondeErroDaErro()
        {
            Programacao.Nova();
            string arquivo = Programacao.ConectaCentral();
            JObject documento = Programacao.Central(arquivo);
            ((JObject)documento["programacao"]).Remove("grupo_ramal");
            // The test expects Error once the central's document lacks the grupo_ramal list.
            File.WriteAllText(arquivo, documento.ToString());

            Assert.Equal(ResultadoReq.Error, ConfigurationManager.grupoRamaisEnviaProgramacao());
        }
    }
}

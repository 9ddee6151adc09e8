/*
 * Tests how ConfigurationManager builds, reads, writes and sends a PBX programming. Each test
 * first calls Programacao.Nova and then edits the shared static lists. It then serializes them
 * with getJSONSerializedOriginal(true), reads text back with LeArquivoJSON, or sends it with
 * programacaoEnviaProgramacoes. The lists come as a working copy, an Original copy and a Padrao
 * copy. The tests expect programacaoAlterou to be false after a fresh Nova or after a save and
 * reopen, and true after any single edit. Identities such as atendedor_noturno travel in the file
 * as {tipo, indice} objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using ObroTia.Model;
using ObroTia.Resources;
using Xunit;

namespace ObroTia.Tests
{
    public class ArquivoTests
    {
        // Salvar como o ArquivoViewModel faz (getJSONSerializedOriginal(true) no arquivo) e reabrir (texto do arquivo em LeArquivoJSON).
        private static string SalvaEReabre()
        {
            File.WriteAllText(Programacao.Arquivo, ConfigurationManager.getJSONSerializedOriginal(true));
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.LeArquivoJSON(File.ReadAllText(Programacao.Arquivo)));
            // The saved text is returned so a caller can compare it with a fresh serialization
            // after the reopen; equal text means the reading changed nothing.
            return File.ReadAllText(Programacao.Arquivo);
        }

        private static JObject ArquivoPadrao(string nome)
        {
            // Reads a model's shipped default file from the resources of ConfigurationManager's
            // assembly. A wrong nome gives a null stream, and StreamReader then throws
            // ArgumentNullException.
            using (StreamReader leitor = new StreamReader(typeof(ConfigurationManager).Assembly.GetManifestResourceStream("ObroTia.Resources.programacao_padrao_" + nome + ".json")))
                return JObject.Parse(leitor.ReadToEnd());
        }

        /// <summary>
        /// Counts per model: Modulare has 17 extensions, 12 FXS and 4 trunks, and Conecta has 13, 8
        /// and 2. The other lists have the same sizes on both models.
        /// </summary>
        [Theory]
        [InlineData(ConfigurationManager.MODULARE, "modulare", 17, 12, 4)]
        [InlineData(ConfigurationManager.CONECTA, "conecta", 13, 8, 2)]
        public void ProgramacaoNovaDeCadaModeloTemTodasAsListas(int modelo, string nome, int ramais, int fxs, int troncos)
        {
            Programacao.Nova(modelo);

            Assert.Equal(nome, ConfigurationManager.informacoes.firmware.modelo);
            Assert.NotNull(ConfigurationManager.sistema);
            Assert.NotNull(ConfigurationManager.sistemaPadrao);
            Assert.All(new IList[] { ConfigurationManager.agendaGeral, ConfigurationManager.agendaGeralOriginal, ConfigurationManager.agendaGeralPadrao }, Assert.NotEmpty);
            // Each row pairs a working list with its Original and Padrao copies and the size all
            // three must have.
            var listas = new (IList atual, IList original, IList padrao, int total)[]
            {
                (ConfigurationManager.ramais, ConfigurationManager.ramaisOriginal, ConfigurationManager.ramaisPadrao, ramais),
                (ConfigurationManager.fxs, ConfigurationManager.fxsOriginal, ConfigurationManager.fxsPadrao, fxs),
                (ConfigurationManager.dect, ConfigurationManager.dectOriginal, ConfigurationManager.dectPadrao, 5),
                (ConfigurationManager.troncos, ConfigurationManager.troncosOriginal, ConfigurationManager.troncosPadrao, troncos),
                (ConfigurationManager.grupoRamal, ConfigurationManager.grupoRamalOriginal, ConfigurationManager.grupoRamalPadrao, 5),
                (ConfigurationManager.grupoCS, ConfigurationManager.grupoCSOriginal, ConfigurationManager.grupoCSPadrao, 2),
                (ConfigurationManager.codigoParticular, ConfigurationManager.codigoParticularOriginal, ConfigurationManager.codigoParticularPadrao, 40),
                (ConfigurationManager.rotas, ConfigurationManager.rotasOriginal, ConfigurationManager.rotasPadrao, 5),
                (ConfigurationManager.ti, ConfigurationManager.tiOriginal, ConfigurationManager.tiPadrao, 2),
                (ConfigurationManager.porteiros, ConfigurationManager.porteirosOriginal, ConfigurationManager.porteirosPadrao, 2),
                (ConfigurationManager.tabelaPrefixos, ConfigurationManager.tabelaPrefixosOriginal, ConfigurationManager.tabelaPrefixosPadrao, 5),
                (ConfigurationManager.fidelidadeOperadora, ConfigurationManager.fidelidadeOperadoraOriginal, ConfigurationManager.fidelidadeOperadoraPadrao, 2),
                (ConfigurationManager.feriados, ConfigurationManager.feriadosOriginal, ConfigurationManager.feriadosPadrao, 12),
                (ConfigurationManager.noturno_automatico, ConfigurationManager.noturno_automaticoOriginal, ConfigurationManager.noturno_automaticoPadrao, 4),
                (ConfigurationManager.atuacao_externa_automatica, ConfigurationManager.atuacao_externa_automaticaOriginal, ConfigurationManager.atuacao_externa_automaticaPadrao, 4),
            };
            // Counts are compared as int? so that a null list shows up as null in the failure
            // message instead of throwing a NullReferenceException.
            Assert.All(listas, l => Assert.Equal(new int?[] { l.total, l.total, l.total }, new[] { l.atual?.Count, l.original?.Count, l.padrao?.Count }));
            // The analog extensions match the FXS count, and the DECT extensions match the five
            // DECT entries.
            Assert.Equal(fxs, ConfigurationManager.ramaisAnalogicos.Count);
            Assert.Equal(5, ConfigurationManager.ramaisDect.Count);
            // A freshly built programming must count as unchanged.
            Assert.False(ConfigurationManager.programacaoAlterou());
        }

        [Fact]
        public void ArquivoComRamaisTroncosTIsPrefixosEIdentidadesAbreComOQueOArquivoTem()
        {
            Programacao.Nova();
            JObject arquivo = ArquivoPadrao("modulare");
            JToken p = arquivo["programacao"];
            // nome and nomeString are separate fields: the number-like "45" and the label
            // "Portaria" must both come back as written.
            p["ramal"][2]["nome"] = "45";
            p["ramal"][2]["nomeString"] = "Portaria";
            p["ramal"][2]["destino_desvio_ocupado"] = JObject.FromObject(new { tipo = "grupo_ramal", indice = 1 });
            // The values 8 and 15 come back through horaFormatadaUltimoDisparo as "08:15", each
            // part padded to two digits.
            p["ramal"][2]["hora_ultimo_disparo"] = 8;
            p["ramal"][2]["minuto_ultimo_disparo"] = 15;
            ((JObject)p["ramal"][2]).Remove("senha");
            // Identities of different tipo are placed in a trunk, a TI key, an extension group and
            // a boss-secretary entry, and each one is checked after reading.
            p["juntor"][1]["atendedor_noturno"] = JObject.FromObject(new { tipo = "ramal", indice = 3 });
            p["juntor"][1]["tempo_transbordo"] = 25;
            p["ti"][0]["ramal"] = JObject.FromObject(new { tipo = "ramal", indice = 4 });
            p["ti"][0]["teclas"][2]["funcao"] = JObject.FromObject(new { tipo = "juntor", indice = 1 });
            p["grupo_ramal"][0]["ramais"][0] = JObject.FromObject(new { tipo = "ramal", indice = 5 });
            p["chefe_secretaria"][1]["secretaria2"] = JObject.FromObject(new { tipo = "ramal", indice = 6 });
            ((JArray)p["prefixos"]).Add(JObject.FromObject(new { indice = 5, nome = "", expressao = "0800", tipo = "Auxiliar", padrao = false, indice_rota = 2,
                tabela_horarios = 0, categoria = 1, ramais_diurno = new[] { 0, 3 }, ramais_noturno = new[] { -1 }, ramais_cadeado = new[] { -1 } }));
            File.WriteAllText(Programacao.Arquivo, arquivo.ToString());

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.LeArquivoJSON(File.ReadAllText(Programacao.Arquivo)));

            RamalModel ramal = ConfigurationManager.ramais[2];
            Assert.Equal(("45", "Portaria", "grupo_ramal", 1), (ramal.nome, ramal.nomeString, ramal.destino_desvio_ocupado.tipo, ramal.destino_desvio_ocupado.indice));
            Assert.Equal("08:15", ramal.horaFormatadaUltimoDisparo);
            // With senha removed from the file, the extension's IDataErrorInfo reports no error
            // for senha.
            Assert.Null(((IDataErrorInfo)ramal)["senha"]);
            TroncoModel tronco = ConfigurationManager.troncos[1];
            Assert.Equal(("ramal", 3, 25), (tronco.atendedor_noturno.tipo, tronco.atendedor_noturno.indice, tronco.tempo_transbordo));
            Assert.Equal(("ramal", 4), (ConfigurationManager.ti[0].ramal.tipo, ConfigurationManager.ti[0].ramal.indice));
            Assert.Equal(("juntor", 1), (ConfigurationManager.ti[0].teclas[2].funcao.tipo, ConfigurationManager.ti[0].teclas[2].funcao.indice));
            Assert.Equal(("ramal", 5), (ConfigurationManager.grupoRamal[0].ramais[0].tipo, ConfigurationManager.grupoRamal[0].ramais[0].indice));
            Assert.Equal(("ramal", 6), (ConfigurationManager.grupoCS[1].secretaria2.tipo, ConfigurationManager.grupoCS[1].secretaria2.indice));
            // atendedor_transbordo was not edited. The assertions only require it to come back
            // with tipo "invalido" as a non-null object, which Equals(null) being false confirms.
            Assert.Equal("invalido", ConfigurationManager.troncos[1].atendedor_transbordo.tipo);
            Assert.False(ConfigurationManager.troncos[1].atendedor_transbordo.Equals(null));
            // The file's five prefixes plus the added one make six, so position 5 is the new
            // prefix. The Original copy also holding six shows it is taken from what was read, so
            // the reading counts as unchanged.
            PrefixoModel prefixo = ConfigurationManager.tabelaPrefixos[5];
            Assert.Equal((5, "0800", "Auxiliar", 2, 1), (prefixo.indice, prefixo.expressao, prefixo.tipo, prefixo.indice_rota, prefixo.categoria));
            Assert.Equal(new[] { 0, 3 }, prefixo.ramais_diurno);
            Assert.Equal(6, ConfigurationManager.tabelaPrefixosOriginal.Count);
            // The sizes stay those of a Modulare: 17 extensions, 12 FXS, 5 DECT and 250 entries in
            // agendasFirmware.
            Assert.Equal(new[] { 17, 12, 5, 250 }, new[] { ConfigurationManager.ramais.Count, ConfigurationManager.fxs.Count, ConfigurationManager.dect.Count, ConfigurationManager.agendasFirmware.Count });
            Assert.False(ConfigurationManager.programacaoAlterou());
        }

        /// <summary>
        /// This theory runs on one model only; another InlineData would run the same round trip on
        /// another model.
        /// </summary>
        [Theory]
        [InlineData(ConfigurationManager.MODULARE)]
        public void SalvarEReabrirDaAMesmaProgramacaoSemAlteracoes(int modelo)
        {
            Programacao.Nova(modelo);
            ConfigurationManager.ramais[0].nomeString = "Recepção";
            ConfigurationManager.grupoRamal[1].tempo_desvio = 30;
            // This identity is resolved through getIdentidadeObjeto, while the next two edits
            // assign extension objects directly. All three must come back as {tipo, indice} pairs,
            // the extensions as ramal 3 and ramal 4.
            ConfigurationManager.troncos[1].atendedor_diurno = ConfigurationManager.getIdentidadeObjeto(new Identidade("grupo_ramal", 2));
            ConfigurationManager.ti[1].ramal = ConfigurationManager.ramais[3];
            ConfigurationManager.grupoRamal[0].ramais[1] = ConfigurationManager.ramais[4];

            string salvo = SalvaEReabre();

            Assert.False(ConfigurationManager.programacaoAlterou());
            // The reopened programming serializes to exactly the text that was saved.
            Assert.Equal(salvo, ConfigurationManager.getJSONSerializedOriginal(true));
            Assert.Equal("Recepção", ConfigurationManager.ramais[0].nomeString);
            Assert.Equal(30, ConfigurationManager.grupoRamal[1].tempo_desvio);
            // As identidades guardam o tipo no arquivo e voltam com ele.
            Assert.Equal("grupo_ramal", (string)JObject.Parse(salvo)["programacao"]["juntor"][1]["atendedor_diurno"]["tipo"]);
            Assert.Equal(("grupo_ramal", 2), (ConfigurationManager.troncos[1].atendedor_diurno.tipo, ConfigurationManager.troncos[1].atendedor_diurno.indice));
            Assert.Equal(("ramal", 3), (ConfigurationManager.ti[1].ramal.tipo, ConfigurationManager.ti[1].ramal.indice));
            Assert.Equal(("ramal", 4), (ConfigurationManager.grupoRamal[0].ramais[1].tipo, ConfigurationManager.grupoRamal[0].ramais[1].indice));
        }

        [Fact]
        public void EdicaoMarcaProgramacaoAlteradaEApareceNaComparacao()
        {
            Programacao.Nova();
            // This edits one field of one trunk. The comparison must flag trunk 1 only and leave
            // trunk 0 and every extension group equal to its Original.
            ConfigurationManager.troncos[1].tempo_transbordo = 20;

            Assert.True(ConfigurationManager.programacaoAlterou());
            Assert.False(ConfigurationManager.troncosOriginal[1].EqualsObj(ConfigurationManager.troncos[1]));
            Assert.True(ConfigurationManager.troncosOriginal[0].EqualsObj(ConfigurationManager.troncos[0]));
            // grupoRamalOriginal is indexed by g.indice, so this relies on each group's indice
            // being its position in the Original list.
            Assert.All(ConfigurationManager.grupoRamal, g => Assert.True(ConfigurationManager.grupoRamalOriginal[g.indice].EqualsObj(g)));
            // Saving and reopening makes the edit part of the Original, so the programming no
            // longer counts as changed.
            SalvaEReabre();
            Assert.False(ConfigurationManager.programacaoAlterou());

            // The edits have different shapes: a plain field, an identity inside a TI key, an int
            // list, and a removal from a group's extension list.
            var edicoes = new Action[]
            {
                () => ConfigurationManager.ramais[3].nome = "45",
                () => ConfigurationManager.ti[0].teclas[1].funcao = new Identidade("ramal", 2),
                () => ConfigurationManager.tabelaPrefixos[0].expressao = "001",
                () => ConfigurationManager.tabelaPrefixos[0].ramais_noturno = new List<int> { 1 },
                () => ConfigurationManager.feriados[0].dia = 25,
                () => ConfigurationManager.agendaGeral[0].numero = "33334444",
                () => ConfigurationManager.codigoParticular[0].senha = "1234",
                () => ConfigurationManager.grupoRamal[0].ramais.RemoveAt(6),
            };
            foreach (Action edicao in edicoes)
            {
                // Starting a new programming before each edit checks every edit on its own.
                // Without it, the first edit would leave programacaoAlterou true for all the rest.
                Programacao.Nova();
                edicao();
                Assert.True(ConfigurationManager.programacaoAlterou());
            }
        }

        [Fact]
        public void ArquivoSemCalendarioAbreComOCalendarioDoComputador()
        {
            Programacao.Nova();
            JObject arquivo = ArquivoPadrao("modulare");
            ((JObject)arquivo["informacoes"]).Remove("calendario");

            // The programming is read straight from the string, with no file written.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.LeArquivoJSON(arquivo.ToString()));

            Assert.NotNull(ConfigurationManager.informacoes.calendario);
            // The missing calendar is filled from the computer's clock, with ano holding only the
            // last two digits of the year.
            Assert.Equal(DateTime.Now.Year % 100, ConfigurationManager.informacoes.calendario.ano);
            // The filled calendar is also written by getJSONSerializedOriginal, so a later save
            // keeps it.
            Assert.NotNull(JObject.Parse(ConfigurationManager.getJSONSerializedOriginal(true))["informacoes"]["calendario"]);
        }

        [Fact]
        public void EnviarProgramacoesLevaTudoParaACentral()
        {
            Programacao.Nova();
            // The value returned here is handed to Programacao.Central to read back what the
            // simulated PBX holds once the send has finished.
            string central = Programacao.ConectaCentral();
            ConfigurationManager.troncos[1].atendedor_noturno = ConfigurationManager.ramais[3];
            ConfigurationManager.ramais[5].nomeString = "Cozinha";

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.programacaoEnviaProgramacoes());

            JObject documento = Programacao.Central(central);
            // Both edits reach the PBX's document: the label as a plain string and the trunk's
            // night attendant as a {tipo, indice} pair, ramal 3.
            Assert.Equal("Cozinha", (string)documento["programacao"]["ramal"][5]["nomeString"]);
            Assert.Equal("ramal", (string)documento["programacao"]["juntor"][1]["atendedor_noturno"]["tipo"]);
            Assert.Equal(3, (int)documento["programacao"]["juntor"][1]["atendedor_noturno"]["indice"]);
            Programacao.DesconectaCentral();
        }
    }
}

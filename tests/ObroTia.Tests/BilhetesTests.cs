/*
 * Exercises the call-record store from end to end. LeBilhetesDaCentral resets the programming,
 * opens a fresh SQLite database and connects a simulated central whose document carries five
 * records. LerBilhetes then copies those records into the database. Discados queries
 * USQLite.GetBilhetesFiltered and keeps only each row's dialed number, so every expected array
 * lists rows in query order. The tests check listing, each filter, paging and ordering, filtered
 * deletion and CSV export against those five fixed rows.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using ObroTia.Model;
using ObroTia.Resources;
using Xunit;

namespace ObroTia.Tests
{
    // Consultas como a BilhetesViewModel as faz: tipo/via "Todas", codPart -1 e textos vazios não filtram,
    // datas "yyyy-MM-dd 00:00:00"/"... 23:59:59", ordem "ORDER BY <coluna> ASC|DESC".
    public class BilhetesTests
    {
        /// <summary>
        /// Timestamps are fixed-width "yyyy-MM-dd HH:mm:ss" text, so descending text order is
        /// newest first: 07, 06, 05 10:00, 05 09:15, 04.
        /// </summary>
        private const string ORDEM = "ORDER BY data_asterisk_style DESC";

        private static JObject Bilhete(string tipo, string via, string ramal, string discado, string codPart, string duracao, string quando)
        {
            // Both display fields come from one timestamp, so they match data_asterisk_style; for
            // example "2024-03-05 09:15:00" gives inicio "09:15:00" and data "05/03/2024".
            DateTime t = DateTime.ParseExact(quando, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return new JObject
            {
                ["tipo"] = tipo, ["via"] = via, ["ramal"] = ramal, ["categoria"] = "Normal", ["num_discado"] = discado,
                ["cod_particular"] = codPart, ["inicio"] = t.ToString("HH:mm:ss"), ["duracao"] = duracao,
                ["data"] = t.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), ["data_asterisk_style"] = quando
            };
        }

        // Banco novo e central com cinco bilhetes; devolve quantos LerBilhetes trouxe.
        private static int LeBilhetesDaCentral()
        {
            Programacao.Nova();
            Programacao.BancoNovo();
            // Starts from the open programming serialized as the central holds it and only adds
            // the bilhetes array, so the connection sees an ordinary central document.
            JObject documento = JObject.Parse(ConfigurationManager.getJSONSerializedOriginal(false));
            documento["bilhetes"] = new JArray(
                Bilhete("Entrante", "01", "200", "33334444", "", "00:01:30", "2024-03-04 08:00:00"),
                Bilhete("Sainte", "02", "201", "0113333555", "05", "00:05:00", "2024-03-05 09:15:00"),
                Bilhete("Sainte", "02", "200", "999887766", "", "00:00:40", "2024-03-05 10:00:00"),
                Bilhete("Entrante", "03", "202", "33331111", "", "00:10:00", "2024-03-06 18:30:00"),
                Bilhete("Sainte", "01", "201", "40041234", "12", "00:02:10", "2024-03-07 11:00:00"));
            Programacao.ConectaCentral(documento.ToString());
            return ConfigurationManager.LerBilhetes();
        }

        /// <summary>
        /// Defaults are the screen's no-filter values, so each call names only the filter under
        /// test; limit 10 exceeds the five rows, so nothing is cut unless a test lowers it.
        /// </summary>
        private static string[] Discados(string tipo = "Todas", string via = "Todas", string ramal = null, string discado = null, string codPart = "-1",
            string duracao = "", string inicio = null, string fim = null, string ordem = ORDEM, int limit = 10, int offset = 0)
        {
            return USQLite.GetBilhetesFiltered(tipo, via, ramal, discado, codPart, duracao, inicio, fim, ordem, limit, offset).Select(b => b.num_discado).ToArray();
        }

        [Fact]
        public void BilhetesDaCentralSaoGravadosUmaVezEListados()
        {
            Assert.Equal(5, LeBilhetesDaCentral());
            // A second read returns 0 while the list below still has five rows, so records already
            // stored are not added again.
            Assert.Equal(0, ConfigurationManager.LerBilhetes());

            Assert.Equal(new[] { "40041234", "33331111", "999887766", "0113333555", "33334444" }, Discados());
            Assert.Equal(5, USQLite.GetAllBilhetesCount("Todas", "Todas", null, null, "-1", "", null, null, ORDEM));
            // Position 3 in newest-first order is the 05/03 09:15 record, the only one with a
            // private code, so every mapped field is checked on it.
            BilheteDisplayModel b = USQLite.GetBilhetesFiltered("Todas", "Todas", null, null, "-1", "", null, null, ORDEM, 10, 0)[3];
            Assert.Equal(new[] { "Sainte", "02", "201", "Normal", "0113333555", "05", "09:15:00", "00:05:00", "05/03/2024" },
                new[] { b.tipo, b.via, b.ramal, b.categoria, b.num_discado, b.cod_particular, b.inicio, b.duracao, b.data });
        }

        [Fact]
        public void CadaFiltroRestringeALista()
        {
            LeBilhetesDaCentral();

            Assert.Equal(new[] { "33331111", "33334444" }, Discados(tipo: "Entrante"));
            Assert.Equal(new[] { "999887766", "0113333555" }, Discados(via: "02"));
            Assert.Equal(new[] { "40041234", "0113333555" }, Discados(ramal: "201"));
            Assert.Equal(new[] { "33331111", "0113333555", "33334444" }, Discados(discado: "3333"));
            // The test expects "5" to find the stored "05", and "0" to find nothing, so blank
            // codes on the other records do not count as zero.
            Assert.Equal(new[] { "0113333555" }, Discados(codPart: "5"));
            Assert.Empty(Discados(codPart: "0"));
            Assert.Equal(new[] { "40041234", "33331111", "0113333555" }, Discados(duracao: "00:02:00"));
            // Day bounds are built the way the screen builds them, so every record from 05 and 06
            // March passes and the records from 04 and 07 do not.
            Assert.Equal(new[] { "33331111", "999887766", "0113333555" }, Discados(inicio: "2024-03-05 00:00:00", fim: "2024-03-06 23:59:59"));
            Assert.Equal(new[] { "40041234", "0113333555" }, Discados(tipo: "Sainte", ramal: "201"));
            Assert.Equal(2, USQLite.GetAllBilhetesCount("Sainte", "Todas", "201", null, "-1", "", null, null, ORDEM));
        }

        [Fact]
        public void PaginaTrazAFatiaEOTotalEAOrdemOrdena()
        {
            LeBilhetesDaCentral();

            // Offset skips rows of the ordered list before limit applies: offset 2 with limit 2
            // yields the third and fourth newest, and offset 4 leaves a short last page with only
            // the fifth.
            Assert.Equal(new[] { "999887766", "0113333555" }, Discados(limit: 2, offset: 2));
            Assert.Equal(new[] { "33334444" }, Discados(limit: 2, offset: 4));
            Assert.Equal(5, USQLite.GetAllBilhetesCount("Todas", "Todas", null, null, "-1", "", null, null, ORDEM));
            // Durations are also fixed-width text, so ascending order runs 00:00:40, 00:01:30,
            // 00:02:10, 00:05:00, 00:10:00. The whole ORDER BY clause is passed, not just a column
            // name.
            Assert.Equal(new[] { "999887766", "33334444", "40041234", "0113333555", "33331111" }, Discados(ordem: "ORDER BY duracao ASC"));
            Assert.Equal(new[] { "33331111", "0113333555" }, Discados(ordem: "ORDER BY duracao DESC", limit: 2));
        }

        [Fact]
        public void ExcluirApagaSoOsBilhetesDoFiltro()
        {
            LeBilhetesDaCentral();

            BilheteModel.deleteFiltered("Sainte", "Todas", "201", null, "-1", "", null, null);

            Assert.Equal(new[] { "33331111", "999887766", "33334444" }, Discados());
        }

        [Fact]
        public void CSVTemUmaLinhaPorBilheteDoFiltro()
        {
            LeBilhetesDaCentral();

            string csv = Utils.CreateCSVFile(USQLite.GetAllBilhetesFiltered("Sainte", "Todas", null, null, "-1", "", null, null, ORDEM));

            // Expects a header, then one semicolon-separated row per record in query order. A
            // blank private code leaves an empty field, and RemoveEmptyEntries drops a trailing
            // line break.
            Assert.Equal(new[]
            {
                "Tipo;Via;Ramal;Categoria;Número Discado;Código Particular;Início;Duração;Data",
                "Sainte;01;201;Normal;40041234;12;11:00:00;00:02:10;07/03/2024",
                "Sainte;02;200;Normal;999887766;;10:00:00;00:00:40;05/03/2024",
                "Sainte;02;201;Normal;0113333555;05;09:15:00;00:05:00;05/03/2024"
            }, csv.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}

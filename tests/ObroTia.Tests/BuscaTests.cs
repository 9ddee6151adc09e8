/*
 * Checks the main window's search box through SearchProvider: DoSearch turns a term into page
 * titles, and GetPageLink turns a title into the tab and the page to open. The last test walks
 * every title that an empty term lists. For each one it confirms, in the repository's XAML, that
 * the tab embeds the page and that the page file exists.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ObroTia.Tests
{
    // A caixa de busca da janela principal: DoSearch dá os itens, GetPageLink o link "<aba>#<página>" para onde navegar.
    public class BuscaTests
    {
        private static string[] Busca(string termo)
        {
            return new SearchProvider().DoSearch(termo, 10, null).Cast<string>().ToArray();
        }

        // Arquivo do repositório de onde vem a página /Pages/...: as pastas que ObroTia.csproj liga em /Pages.
        private static string ArquivoDaPagina(string pagina)
        {
            string raiz = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
            // Pages arrive rooted, like "/Pages/Bilhetes/PBilhetes.xaml", so they are appended by
            // concatenation; Path.Combine would drop the folder for a rooted second path. Folders
            // are tried in order, and null means neither holds the file.
            return new[] { "002_ObroTia/src", "001_Bilhetador/src/Bilhetador" }
                .Select(pasta => Path.Combine(raiz, pasta) + pagina).FirstOrDefault(File.Exists);
        }

        [Fact]
        public void BuscaAchaAPaginaPorParteDoNomeEmQualquerCaixa()
        {
            Assert.Equal(new[] { "Bilhetes de Chamadas" }, Busca("bILHETES de"));
            Assert.Equal("/Pages/Acessorio/Acessorio.xaml#/Pages/Bilhetes/PBilhetes.xaml", new SearchProvider().GetPageLink("Bilhetes de Chamadas"));
            Assert.Equal(new[] { "Noturno Automático" }, Busca("NOTURNO"));
            Assert.Equal("/Pages/Sistema/Sistema.xaml#/Pages/Sistema/PCalendario.xaml", new SearchProvider().GetPageLink("Noturno Automático"));
        }

        [Fact]
        public void TermoComCaracteresDeRegexNaoDaErro()
        {
            // The stray ")" must neither throw nor stop the match.
            Assert.Equal(new[] { "Atendedor – Porteiro" }, Busca("atendedor – porteiro)"));
            Assert.Empty(Busca("TI´s.*"));
            // Each of these is a broken pattern; the search must return a list, possibly empty,
            // instead of throwing.
            foreach (string termo in new[] { "(", "[a-", "*", "a{2", "|", "\\", "+?" })
                Assert.NotNull(Busca(termo));
        }

        [Fact]
        public void CadaItemDaBuscaLevaAUmaPaginaQueSuaAbaMostra()
        {
            SearchProvider busca = new SearchProvider();
            // An empty term with no limit lists every item, and the next line requires each item
            // to appear once.
            string[] itens = busca.DoSearch("", int.MaxValue, null).Cast<string>().ToArray();

            Assert.Equal(itens.Length, itens.Distinct().Count());
            foreach (string item in itens)
            {
                string[] link = busca.GetPageLink(item).Split('#');
                string aba = ArquivoDaPagina(link[0]);
                Assert.True(aba != null, item + ": sem a aba " + link[0]);
                Assert.True(File.ReadAllText(aba).Contains("Source=\"" + link[1] + "\""), item + ": " + link[0] + " não mostra " + link[1]);
                Assert.True(ArquivoDaPagina(link[1]) != null, item + ": sem a página " + link[1]);
            }
        }
    }
}

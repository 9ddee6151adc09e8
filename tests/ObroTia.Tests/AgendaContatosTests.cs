/*
 * Drives the contact book through the same USQLite calls and AgendaModel methods the screen uses,
 * each test first calling Programacao.BancoNovo(). The first test follows one record through
 * insert, lookup, update and delete. The second seeds four records and checks paging, counting and
 * filtering. A lookup that finds nothing is asserted to give a record whose nome is null, not a
 * null reference, so reading .nome on a miss does not throw.
 */
using System.Linq;
using ObroTia.Model;
using ObroTia.Resources;
using Xunit;

namespace ObroTia.Tests
{
    // A agenda de contatos como a AgendaViewModel a usa: registroEdit.insert/update/delete, getAgendaContato(numero)
    // na validação, getAgendaSingle(indice) ao editar, getAllAgendaFiltered(filtro, quantidade, (pagina - 1) * quantidade) na tabela.
    public class AgendaContatosTests
    {
        /// <summary>
        /// Seeds a record through insert() with only nome and numero set; indice is never set here,
        /// so the tests take it from the stored record.
        /// </summary>
        private static void Adiciona(string nome, string numero)
        {
            AgendaModel registroEdit = new AgendaModel();
            registroEdit.clear();
            registroEdit.nome = nome;
            registroEdit.numero = numero;
            registroEdit.insert();
        }

        [Fact]
        public void RegistroEAdicionadoAchadoPeloNumeroEditadoEExcluido()
        {
            Programacao.BancoNovo();
            Assert.Null(USQLite.getAgendaContato("33334444").nome);

            Adiciona("Maria", "33334444");
            AgendaModel achado = USQLite.getAgendaContato("33334444");
            Assert.Equal("Maria", achado.nome);

            AgendaModel registroEdit = USQLite.getAgendaSingle(achado.indice);
            registroEdit.nome = "Maria Souza";
            registroEdit.numero = "33335555";
            registroEdit.update();
            Assert.Null(USQLite.getAgendaContato("33334444").nome);
            // The same indice under the new number shows that update() rewrites the record in
            // place instead of adding a second one.
            Assert.Equal(achado.indice, USQLite.getAgendaContato("33335555").indice);
            Assert.Equal("Maria Souza", USQLite.getAgendaSingle(achado.indice).nome);

            registroEdit.delete();
            Assert.Null(USQLite.getAgendaSingle(achado.indice).nome);
            Assert.Empty(USQLite.getAllAgendaFiltered("", 10, 0));
        }

        [Fact]
        public void FiltroPorNomeOuNumeroEPaginaEmOrdemDeNome()
        {
            Programacao.BancoNovo();
            Adiciona("Pedro", "40041234");
            Adiciona("ana", "33331111");
            Adiciona("Bruno", "0113333555");
            Adiciona("Carla", "999887766");

            // Paging sorts by name ignoring case: ana, Bruno, Carla, Pedro. Taking 2 after
            // skipping 2 gives Carla and Pedro, where an ordinal sort would put ana last and give
            // Pedro and ana.
            Assert.Equal(new[] { "Carla", "Pedro" }, USQLite.getAllAgendaFiltered(null, 2, 2).Select(r => r.nome));
            Assert.Equal(4, USQLite.getAllAgendaCount(null).Count);
            // The filter matches anywhere in the number: 0113333555 holds 3333 in the middle.
            Assert.Equal(new[] { "ana", "Bruno" }, USQLite.getAllAgendaFiltered("3333", 10, 0).Select(r => r.nome));
            // Names match ignoring case.
            Assert.Equal(new[] { "Bruno" }, USQLite.getAllAgendaFiltered("BRU", 10, 0).Select(r => r.nome));
        }
    }
}

/*
 * Holds one agenda row and writes it through USQLite.executa. Insert leaves indice to the database
 * and does not read it back. Update and delete match by indice, so they need a record that was
 * read from the table.
 */
using ObroTia.Resources;

namespace ObroTia.Model
{
    /// <summary>
    /// Registro da agenda de contatos do bilhetador (tabela agenda: indice, nome, numero).
    /// </summary>
    public partial class AgendaModel
    {
        public AgendaModel()
        {
        }

        public void clear()
        {
            indice = 0;
            nome = null;
            numero = null;
        }

        public void insert()
        {
            USQLite.executa("INSERT INTO agenda (nome, numero) VALUES (@nome, @numero)", "@nome", nome, "@numero", numero);
        }

        public void update()
        {
            USQLite.executa("UPDATE agenda SET nome = @nome, numero = @numero WHERE indice = @indice", "@nome", nome, "@numero", numero, "@indice", indice);
        }

        public void delete()
        {
            USQLite.executa("DELETE FROM agenda WHERE indice = @indice", "@indice", indice);
        }
    }
}

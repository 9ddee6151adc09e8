/*
 * Keeps one SQLite connection for the ticket and contact tables and runs every query through
 * comando under the trava lock, so threads take turns on it. Startup order matters:
 * createNewDatabase makes the file, since connectToDatabase opens it ReadWrite and creates
 * nothing, and updateDatabase then adds the tables. While conexao is null, queries throw. Ticket
 * selects, counts and deletes share filtroBilhetes.
 */
using Microsoft.Data.Sqlite;
using ObroTia.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObroTia.Resources
{
    /// <summary>
    /// Banco SQLite local do bilhetador: bilhetes da central e agenda de contatos.
    /// </summary>
    public static class USQLite
    {
        /// <summary>
        /// Set once, when the class is first used. Nothing is added between path_arquivo_log and
        /// the file name, so that path must end in a separator.
        /// </summary>
        public static string path_banco = ConfigurationManager.path_arquivo_log + "bilhetador.db";

        /// <summary>
        /// Shared by every command; null until connectToDatabase succeeds, and null again after it
        /// fails.
        /// </summary>
        private static SqliteConnection conexao;
        /// <summary>
        /// Held both when reconnecting and around each command, so a reconnect cannot close a
        /// connection that is in use.
        /// </summary>
        private static readonly object trava = new object();

        static USQLite()
        {
            // Registers the native SQLite library with SQLitePCL before any connection here can
            // open.
            SQLitePCL.Batteries_V2.Init();
        }

        public static void createNewDatabase()
        {
            try
            {
                // An existing file is left as it is. The new file's stream is closed at once so
                // the connection can open the file.
                if (!File.Exists(path_banco))
                    File.Create(path_banco).Close();
            }
            catch (Exception ex)
            {
                Logger.Log(ex.ToString());
            }
        }

        public static void connectToDatabase()
        {
            lock (trava)
            {
                try
                {
                    if (conexao != null)
                        conexao.Close();
                    // ReadWrite never creates the file, so a missing database makes Open throw and
                    // leaves conexao null.
                    conexao = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path_banco, Mode = SqliteOpenMode.ReadWrite }.ToString());
                    conexao.Open();
                }
                catch (Exception ex)
                {
                    conexao = null;
                    Logger.Log(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Cria as tabelas que faltam; false quando o banco não pode ser usado.
        /// </summary>
        public static bool updateDatabase()
        {
            try
            {
                // IF NOT EXISTS lets this run at every start. Existing tables are left unchanged,
                // so a column added here never reaches an older database.
                executa("CREATE TABLE IF NOT EXISTS bilhetes (id INTEGER PRIMARY KEY AUTOINCREMENT, tipo TEXT, via TEXT, ramal TEXT, categoria TEXT, "
                    + "num_discado TEXT, cod_particular TEXT, inicio TEXT, duracao TEXT, data TEXT, data_asterisk_style TEXT);"
                    + "CREATE TABLE IF NOT EXISTS agenda (indice INTEGER PRIMARY KEY AUTOINCREMENT, nome TEXT, numero TEXT);");
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex.ToString());
                return false;
            }
        }

        #region Bilhetes
        /// <summary>
        /// ordem is pasted into the SQL as written, so it must be empty or a full clause such as
        /// ORDER BY id DESC. With limit 50 and offset 100, this returns rows 101 to 150.
        /// </summary>
        public static List<BilheteDisplayModel> GetBilhetesFiltered(string tipo, string via, string ramal, string discado, string codPart, string duracao, string inicio, string fim, string ordem, int limit, int offset)
        {
            return comando(cmd =>
            {
                cmd.CommandText = "SELECT tipo, via, ramal, categoria, num_discado, cod_particular, inicio, duracao, data FROM bilhetes"
                    + filtroBilhetes(cmd, tipo, via, ramal, discado, codPart, duracao, inicio, fim) + " " + ordem + " LIMIT @limit OFFSET @offset";
                cmd.Parameters.AddWithValue("@limit", limit);
                cmd.Parameters.AddWithValue("@offset", offset);
                List<BilheteDisplayModel> bilhetes = new List<BilheteDisplayModel>();
                // A NULL column reads as DBNull, which the as string cast turns into null.
                using (SqliteDataReader leitor = cmd.ExecuteReader())
                    while (leitor.Read())
                        bilhetes.Add(new BilheteDisplayModel
                        {
                            tipo = leitor[0] as string,
                            via = leitor[1] as string,
                            ramal = leitor[2] as string,
                            categoria = leitor[3] as string,
                            num_discado = leitor[4] as string,
                            cod_particular = leitor[5] as string,
                            inicio = leitor[6] as string,
                            duracao = leitor[7] as string,
                            data = leitor[8] as string
                        });
                return bilhetes;
            });
        }

        public static List<BilheteDisplayModel> GetAllBilhetesFiltered(string tipo, string via, string ramal, string discado, string codPart, string duracao, string inicio, string fim, string ordem)
        {
            // A negative LIMIT means no limit in SQLite, so this returns every matching row.
            return GetBilhetesFiltered(tipo, via, ramal, discado, codPart, duracao, inicio, fim, ordem, -1, 0);
        }

        public static int GetAllBilhetesCount(string tipo, string via, string ramal, string discado, string codPart, string duracao, string inicio, string fim, string ordem)
        {
            return comando(cmd =>
            {
                cmd.CommandText = "SELECT COUNT(*) FROM bilhetes" + filtroBilhetes(cmd, tipo, via, ramal, discado, codPart, duracao, inicio, fim);
                return Convert.ToInt32(cmd.ExecuteScalar());
            });
        }

        /// <summary>
        /// Monta o WHERE dos filtros da tela de bilhetes, com os valores como parâmetros do comando.
        /// tipo/via "Todas", codPart "-1" e textos vazios não filtram; duração filtra os bilhetes de duração igual ou maior.
        /// </summary>
        internal static string filtroBilhetes(SqliteCommand cmd, string tipo, string via, string ramal, string discado, string codPart, string duracao, string inicio, string fim)
        {
            List<string> condicoes = new List<string>();
            // Adds each condition together with its parameter, so every placeholder in the WHERE
            // has a value.
            void condicao(string sql, string nome, object valor)
            {
                condicoes.Add(sql);
                cmd.Parameters.AddWithValue(nome, valor);
            }
            if (!string.IsNullOrEmpty(tipo) && tipo != "Todas")
                condicao("tipo = @tipo", "@tipo", tipo);
            // Compared as numbers, so a via of "1" matches a stored "01". Non-numeric text makes
            // int.Parse throw.
            if (!string.IsNullOrEmpty(via) && via != "Todas")
                condicao("CAST(via AS INTEGER) = @via", "@via", int.Parse(via));
            if (!string.IsNullOrEmpty(ramal))
                condicao("ramal = @ramal", "@ramal", ramal);
            // The % on both sides matches anywhere in the number. A % or _ typed in discado also
            // acts as a wildcard.
            if (!string.IsNullOrEmpty(discado))
                condicao("num_discado LIKE @discado", "@discado", "%" + discado + "%");
            // CAST('' AS INTEGER) is 0, so without the <> '' test a codPart of "0" would also pick
            // bilhetes with no code.
            if (!string.IsNullOrEmpty(codPart) && codPart != "-1")
                condicao("cod_particular <> '' AND CAST(cod_particular AS INTEGER) = @codPart", "@codPart", int.Parse(codPart));
            // This is a text comparison, right only for zero-padded HH:mm:ss. "00:05:00" >=
            // "00:01:30" holds, but "5:00" would sort above "00:59:00".
            if (!string.IsNullOrEmpty(duracao))
                condicao("duracao >= @duracao", "@duracao", duracao);
            // yyyy-MM-dd HH:mm:ss sorts as text in time order, so inicio and fim need that form. A
            // fim with only the date sorts before every call of that day.
            if (!string.IsNullOrEmpty(inicio))
                condicao("data_asterisk_style >= @inicio", "@inicio", inicio);
            if (!string.IsNullOrEmpty(fim))
                condicao("data_asterisk_style <= @fim", "@fim", fim);
            // Empty when nothing filters. Otherwise it starts with a space, so callers can append
            // it right after the table name.
            return condicoes.Count == 0 ? "" : " WHERE " + string.Join(" AND ", condicoes);
        }
        #endregion

        #region Agenda
        /// <summary>
        /// Registro com o número dado; sem registro, um AgendaModel vazio (nome null).
        /// </summary>
        public static AgendaModel getAgendaContato(string numero)
        {
            return consultaAgenda("WHERE numero = @numero", "@numero", numero).FirstOrDefault() ?? new AgendaModel();
        }

        public static AgendaModel getAgendaSingle(int indice)
        {
            return consultaAgenda("WHERE indice = @indice", "@indice", indice).FirstOrDefault() ?? new AgendaModel();
        }

        public static List<AgendaModel> getAllAgendaFiltered(string filtro, int limit, int offset)
        {
            // A null or empty filtro gives "%%", which matches every row whose nome or numero is
            // not NULL.
            return consultaAgenda("WHERE nome LIKE @filtro OR numero LIKE @filtro ORDER BY nome COLLATE NOCASE LIMIT @limit OFFSET @offset",
                "@filtro", "%" + filtro + "%", "@limit", limit, "@offset", offset);
        }

        /// <summary>
        /// Returns the matching records themselves, without a limit; the count is the list's Count.
        /// </summary>
        public static List<AgendaModel> getAllAgendaCount(string filtro)
        {
            return getAllAgendaFiltered(filtro, -1, 0);
        }

        private static List<AgendaModel> consultaAgenda(string condicao, params object[] parametros)
        {
            return comando(cmd =>
            {
                cmd.CommandText = "SELECT indice, nome, numero FROM agenda " + condicao;
                adicionaParametros(cmd, parametros);
                List<AgendaModel> registros = new List<AgendaModel>();
                using (SqliteDataReader leitor = cmd.ExecuteReader())
                    while (leitor.Read())
                        registros.Add(new AgendaModel { indice = leitor.GetInt32(0), nome = leitor[1] as string, numero = leitor[2] as string });
                return registros;
            });
        }
        #endregion

        /// <summary>
        /// Executa um comando sem resultado; parametros são pares nome, valor.
        /// </summary>
        internal static int executa(string sql, params object[] parametros)
        {
            return comando(cmd =>
            {
                cmd.CommandText = sql;
                adicionaParametros(cmd, parametros);
                return cmd.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// The lock is held, and the command lives, only while acao runs. So acao must read all it
        /// needs before returning and never hand back a reader.
        /// </summary>
        internal static T comando<T>(Func<SqliteCommand, T> acao)
        {
            lock (trava)
            {
                using (SqliteCommand cmd = conexao.CreateCommand())
                    return acao(cmd);
            }
        }

        private static void adicionaParametros(SqliteCommand cmd, object[] parametros)
        {
            // Reads name, value pairs. Null values go as DBNull.Value, so they are stored as SQL
            // NULL.
            for (int i = 0; i < parametros.Length; i += 2)
                cmd.Parameters.AddWithValue((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
        }
    }
}

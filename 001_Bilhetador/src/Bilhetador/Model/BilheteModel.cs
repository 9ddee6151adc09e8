using ObroTia.Resources;

namespace ObroTia.Model
{
    /// <summary>
    /// Bilhete gravado no banco, como a central o envia (GET bilhetes):
    /// {"tipo": "Entrante"|"Sainte", "via": "01".."04", "ramal", "categoria", "num_discado", "cod_particular": "00".."39" ou "",
    ///  "inicio": "HH:mm:ss", "duracao": "HH:mm:ss", "data": "dd/MM/yyyy", "data_asterisk_style": "yyyy-MM-dd HH:mm:ss"}.
    /// </summary>
    public class BilheteModel : BilheteDisplayModel
    {
        public string data_asterisk_style { get; set; }

        public void insert()
        {
            USQLite.executa("INSERT INTO bilhetes (tipo, via, ramal, categoria, num_discado, cod_particular, inicio, duracao, data, data_asterisk_style) "
                + "VALUES (@tipo, @via, @ramal, @categoria, @num_discado, @cod_particular, @inicio, @duracao, @data, @data_asterisk_style)",
                "@tipo", tipo, "@via", via, "@ramal", ramal, "@categoria", categoria, "@num_discado", num_discado, "@cod_particular", cod_particular,
                "@inicio", inicio, "@duracao", duracao, "@data", data, "@data_asterisk_style", data_asterisk_style);
        }

        public static void deleteFiltered(string tipo, string via, string ramal, string discado, string codPart, string duracao, string inicio, string fim)
        {
            USQLite.comando(cmd =>
            {
                cmd.CommandText = "DELETE FROM bilhetes" + USQLite.filtroBilhetes(cmd, tipo, via, ramal, discado, codPart, duracao, inicio, fim);
                return cmd.ExecuteNonQuery();
            });
        }
    }
}

namespace ObroTia.Model
{
    /// <summary>
    /// Linha de bilhete mostrada na tabela, no CSV e no relatório.
    /// </summary>
    public class BilheteDisplayModel
    {
        public string tipo { get; set; }
        public string via { get; set; }
        public string ramal { get; set; }
        public string categoria { get; set; }
        public string num_discado { get; set; }
        public string cod_particular { get; set; }
        public string inicio { get; set; }
        public string duracao { get; set; }
        public string data { get; set; }
    }
}

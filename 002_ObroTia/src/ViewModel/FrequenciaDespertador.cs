/*
 * Pairs an alarm frequency code with its display label for the frequency combo box.
 */
namespace ObroTia.ViewModel
{
    public class FrequenciaDespertador
    {
        public int tipo { get; set; }
        public string descricao { get; set; }

        public FrequenciaDespertador( int tipo, string desc)
        {
            this.tipo = tipo;
            this.descricao = desc;
        }
    }
}

/*
 * Plain record of one agenda entry with public settable properties and no change notification.
 */
using System.Windows;

namespace ObroTia.Model
{
    public partial class AgendaModel
    {
        public int indice { get; set; }
        public int dono { get; set; }
        public int rota { get; set; }
        public bool restrito { get; set; }
        public string numero { get; set; }
        public string nome { get; set; }

        /// <summary>
        /// Marks this constructor for Newtonsoft.Json, which matches its parameters to JSON
        /// properties by name when deserializing.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public AgendaModel(int indice, int dono, int rota, bool restrito, string numero, string nome)
        {
            this.indice = indice;
            this.dono = dono;
            this.rota = rota;
            this.restrito = restrito;
            this.numero = numero;
            this.nome = nome;
        }
    }
}

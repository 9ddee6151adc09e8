/*
 * Holds only an indice, a plain auto-property that raises no change notification.
 */
namespace ObroTia.Model
{
    public class HorariosOperadoraModel : PropertyChangedBase
    {
        public int indice { get; set; }

        public HorariosOperadoraModel()
        {

        }
    }
}

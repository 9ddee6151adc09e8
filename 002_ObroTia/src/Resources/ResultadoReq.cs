/*
 * Three request outcomes; OK is 0, so a default ResultadoReq value is OK.
 */
namespace ObroTia.Resources
{
    public enum ResultadoReq
    {
        OK,
        Error,
        Cancel
    }
}

/*
 * Five frequency values, numbered 0 (DESATIVADO) to 4 (REPETIDAMENTE) in declaration order.
 */
namespace ObroTia.ViewModel
{
    public enum DespertadorFrequencia
    {
        DESATIVADO,
        UMAVEZ,
        DIARIAMENTE,
        DIAS_UTEIS,
        REPETIDAMENTE
    }
}

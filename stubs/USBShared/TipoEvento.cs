namespace ObroTia.Resources
{
    // Eventos da conexão USB com a central.
    public enum TipoEvento
    {
        CONECTADO,
        DESCONECTADO
    }
}

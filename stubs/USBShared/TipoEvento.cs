// Part of the stand-in for the maker's USB library (USBShared): the events it reports about the PBX's USB device.
namespace USBShared
{
    // Eventos da conexão USB com a central.
    public enum TipoEvento
    {
        CONECTADO,
        DESCONECTADO
    }
}

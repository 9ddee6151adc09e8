// Stands in for MvvmLight's GalaSoft.MvvmLight.Messaging namespace, which ObroTia only imports.
namespace GalaSoft.MvvmLight.Messaging
{
    public class Messenger
    {
    }
}

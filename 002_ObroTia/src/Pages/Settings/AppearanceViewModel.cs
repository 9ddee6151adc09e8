using GalaSoft.MvvmLight;

namespace ObroTia.Pages.Settings
{
    /// <summary>
    /// Aparência da janela principal: o programa usa a aparência padrão.
    /// </summary>
    public class AppearanceViewModel : ViewModelBase
    {
    }
}

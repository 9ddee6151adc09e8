// Stands in for ModernUI's FirstFloor.ModernUI.Windows.Converters namespace: ObroTia only imports it, so it holds one
// empty type only to let those using directives compile.
namespace FirstFloor.ModernUI.Windows.Converters
{
    public static class Marcador { }
}

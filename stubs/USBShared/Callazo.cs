// Placeholders for the maker's namespaces Callazo and Callazo.Componentes: ConfigurationManager imports both but uses
// nothing from them, so each holds one empty type only to let those using directives compile.
namespace Callazo
{
    public static class Marcador { }
}

namespace Callazo.Componentes
{
    public static class Marcador { }
}

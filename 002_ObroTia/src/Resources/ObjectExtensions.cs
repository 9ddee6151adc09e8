/*
 * Copies an object's properties into a name-to-value dictionary by reflection. By default it takes
 * only public instance properties declared on the object's own type, not inherited ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObroTia.Resources
{
    public static class ObjectExtensions
    {
        public static IDictionary<string, object> AsDictionary(this object source, BindingFlags bindingAttr = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance)
        {
            return source.GetType().GetProperties(bindingAttr).ToDictionary(p => p.Name, p => p.GetValue(source, null));
        }
    }
}

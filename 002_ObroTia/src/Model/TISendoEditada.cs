/*
 * Process-wide pair of dictionaries, original and editado, both null until assigned.
 */
using System.Collections.Generic;

namespace ObroTia.Model
{
    public static class TISendoEditada
    {
        public static Dictionary<string, object> original;
        public static Dictionary<string, object> editado;
    }
}

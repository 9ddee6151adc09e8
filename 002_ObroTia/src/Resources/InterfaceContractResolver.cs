/*
 * A Json.NET contract resolver that serializes an object using only the properties of the first
 * listed interface it implements. The chosen type is cached per runtime type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace ObroTia.Resources
{
    public class InterfaceContractResolver : DefaultContractResolver
    {
        private readonly Type[] _interfaceTypes;
        private readonly ConcurrentDictionary<Type, Type> _typeToSerializeMap;

public InterfaceContractResolver(params Type[] interfaceTypes)
{
    _interfaceTypes = interfaceTypes;
    _typeToSerializeMap = new ConcurrentDictionary<Type, Type>();
}

protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
{
    // The interfaceTypes order decides which interface wins when a type implements several. A type
    // that implements none keeps all of its own properties. GetOrAdd caches the choice so the
    // search runs once per type.
    var typeToSerialize = _typeToSerializeMap.GetOrAdd(type, t => _interfaceTypes.FirstOrDefault(it => it.IsAssignableFrom(t)) ?? t);
    return base.CreateProperties(typeToSerialize, memberSerialization);
}
    }
}

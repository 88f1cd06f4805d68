using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.Definitions.Serialization
{
    /// <summary>
    /// Shared cache of XmlSerializers by type. Building a serializer is costly and the framework
    /// keeps every one built with extra types, so the programs register theirs once at start and
    /// fetch them from here; a type nobody registered gets a plain serializer on first use.
    /// </summary>
    public class XmlSerializerProvider
    {
        private static readonly XmlSerializerProvider _Singleton = new XmlSerializerProvider();

        private readonly Dictionary<Type, XmlSerializer> _Serializers = new Dictionary<Type, XmlSerializer>();

        public static XmlSerializerProvider Singleton
        {
            get { return _Singleton; }
        }

        /// <summary>
        /// Registers the serializer of a type; the first registration of a type is kept.
        /// </summary>
        public void AddSerializer(Type type, XmlSerializer serializer)
        {
            lock (_Serializers)
            {
                if (!_Serializers.ContainsKey(type))
                {
                    _Serializers.Add(type, serializer);
                }
            }
        }

        public XmlSerializer GetSerializer(Type type)
        {
            lock (_Serializers)
            {
                XmlSerializer serializer;
                if (!_Serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    _Serializers.Add(type, serializer);
                }
                return serializer;
            }
        }
    }
}

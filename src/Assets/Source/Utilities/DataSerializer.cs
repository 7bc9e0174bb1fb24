/*
 * Writes one object graph to a file with BinaryFormatter or XmlSerializer and reads it back as T.
 * Binary reads go through AllowedTypesBinder, which resolves every type named in the stream. It
 * throws a SerializationException unless the type is a primitive, enum, string, decimal or
 * DateTime, comes from this assembly or T's assembly, or is an array or allowed generic built from
 * those. XML reads ignore DTDs and use no resolver, so external entities are not fetched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Source.Utilities
{
    /// <summary>
    /// Saves objects to and loads them from binary or XML files
    /// </summary>
    public static class DataSerializer
    {
        public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false)
        {
            // Append writes a further graph after the existing bytes, but ReadFromBinaryFile reads
            // from the start and returns the first one.
            using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(stream, objectToWrite);
            }
        }

        public static T ReadFromBinaryFile<T>(string filePath)
        {
            using (Stream stream = File.Open(filePath, FileMode.Open))
            {
                var binaryFormatter = new BinaryFormatter();
                // The binder is set before Deserialize so that every type in the stream, nested
                // ones included, passes through it.
                binaryFormatter.Binder = new AllowedTypesBinder(typeof(T));
                return (T)binaryFormatter.Deserialize(stream);
            }
        }

        public static void WriteToXmlFile<T>(string filePath, T objectToWrite, bool append = false)
        {
            using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
            {
                var xmlFormatter = new XmlSerializer(typeof(T));
                xmlFormatter.Serialize(stream,objectToWrite);
            }
        }

        public static T ReadFromXmlFile<T>(string filePath)
        {
            using (Stream stream = File.Open(filePath, FileMode.Open))
            {
                var xmlFormatter = new XmlSerializer(typeof(T));
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    return (T)xmlFormatter.Deserialize(reader);
                }
            }
        }

        // only lets the game's own types, simple values and common collections be read back
        sealed class AllowedTypesBinder : SerializationBinder
        {
            readonly List<Assembly> ownAssemblies = new List<Assembly>();

            public AllowedTypesBinder(Type rootType)
            {
                // This assembly is always accepted. T's assembly is added unless it is the core
                // library, so reading a List<int> does not admit every core type.
                ownAssemblies.Add(typeof(DataSerializer).Assembly);
                if (rootType.Assembly != typeof(object).Assembly)
                {
                    ownAssemblies.Add(rootType.Assembly);
                }
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null for an unresolvable name, and that is rejected like a
                // disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Type is not allowed: " + typeName);
                }
                return type;
            }

            bool IsAllowed(Type type)
            {
                // Arrays are judged by element type; Foo[][] recurses twice down to Foo.
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                // A generic needs an allowed definition and allowed arguments. Dictionary<string,
                // List<int>> passes, while List<object> fails because object fits none of the
                // accepted kinds.
                if (type.IsGenericType)
                {
                    if (!IsAllowedDefinition(type.GetGenericTypeDefinition()))
                    {
                        return false;
                    }
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || ownAssemblies.Contains(type.Assembly);
            }

            bool IsAllowedDefinition(Type definition)
            {
                if (ownAssemblies.Contains(definition.Assembly))
                {
                    return true;
                }
                if (definition == typeof(List<>) || definition == typeof(Dictionary<,>) || definition == typeof(KeyValuePair<,>))
                {
                    return true;
                }
                // Admits the generic equality comparer types a serialized Dictionary carries,
                // matched by name inside System.Collections.Generic.
                return definition.Namespace == "System.Collections.Generic" && definition.Name.EndsWith("EqualityComparer`1");
            }
        }
    }
}

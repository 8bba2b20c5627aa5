/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using one shared
 * settings object that writes dates in the round-trip "O" format so they read back unchanged.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Ascom.Unite.MessageQueue
{
    /// <summary>
    /// Serialize data using DataContractJsonSerializer
    /// </summary>
    public class DefaultSerializer : ISerializer
    {
        private static DataContractJsonSerializerSettings serializerSettings = new DataContractJsonSerializerSettings { DateTimeFormat = new DateTimeFormat("O") };

        public T Deserialize<T>(string str)
        {
            var serializer = new DataContractJsonSerializer(typeof(T), serializerSettings);
            // The string is turned into UTF-8 bytes, matching the encoding the JSON writer
            // produces.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(str)))
            {
                return (T)serializer.ReadObject(stream);
            }
        }

        public string Serialize<T>(T obj)
        {
            var serializer = new DataContractJsonSerializer(typeof(T), serializerSettings);
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                // Rewinds after writing so the reader starts at the first byte; without this
                // ReadToEnd returns an empty string.
                stream.Position = 0;
                return new StreamReader(stream).ReadToEnd();
            }
        }
    }
}

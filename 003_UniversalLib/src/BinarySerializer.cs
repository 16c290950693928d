/*
 * Implements ISerializer with BinaryFormatter for byte arrays only, and the text methods throw
 * NotSupportedException. Callers that need text, such as IngamePrices.Save and Load, must use
 * another ISerializer. Objects going through it need [Serializable].
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace UniversalLib
{
    public class BinarySerializer : ISerializer
    {
        public T DeserializeText<T>(string text)
        {
            throw new System.NotSupportedException();
        }

        public string SerializeText<T>(T obj)
        {
            throw new System.NotSupportedException();
        }

        public T DeserializeBytes<T>(byte[] data)
        {
            var bf = new BinaryFormatter();

            using (var ms = new MemoryStream(data))
            {
                return (T)bf.Deserialize(ms);
            }
        }

        public byte[] SerializeToBytes<T>(T obj)
        {
            var bf = new BinaryFormatter();

            // 4096 is only the starting capacity, and the stream grows as needed.
            using (var ms = new MemoryStream(4096))
            {
                bf.Serialize(ms, obj);

                return ms.ToArray();
            }
        }
    }
}

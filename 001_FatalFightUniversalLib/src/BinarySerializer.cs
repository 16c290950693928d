/*
 * Implements ISerializer with .NET binary formatting only. The byte methods round-trip an object
 * through a MemoryStream, while both text methods always throw NotSupportedException, so callers
 * must use the byte pair.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace FatalFightUniversalLib
{
    public class BinarySerializer : ISerializer
    {
        #region Implementation of ISerializer

        public BinarySerializer()
        {
        }

        public T DeserializeText<T>(string text)
        {
            throw new NotSupportedException();
        }

        public string SerializeText<T>(T obj)
        {
            throw new NotSupportedException();
        }

        public T DeserializeBytes<T>(byte[] data)
        {
            var bf = new BinaryFormatter();
            using (var m = new MemoryStream(data))
                return (T)bf.Deserialize(m);
        }

        public byte[] SerializeToBytes<T>(T obj)
        {
            var bf = new BinaryFormatter();
            // The 4096 is only the starting capacity; ToArray copies just the bytes written, so
            // the result carries no unused buffer space.
            using (var m = new MemoryStream(4096))
            {
                bf.Serialize(m, obj);
                return m.ToArray();
            }
        }

        #endregion
    }
}

/*
 * Static helpers that turn objects into XML strings or binary bytes and back, and gzip-compress or
 * decompress byte arrays. The XML pair uses DataContractSerializer. The binary pair uses
 * BinaryFormatter, so the types passed to it must be marked Serializable.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Core;

namespace FatalFightUniversalLib
{
    public static class Utils
    {
        public static T DeserializeXml<T>(string xml)
        {
            // Declared outside the try so the finally block can dispose it if the XML reader is
            // never created.
            StringReader stringReader = null;
            try
            {
                var serializer = new DataContractSerializer(typeof(T));
                stringReader = new StringReader(xml);
                using (var reader = new System.Xml.XmlTextReader(stringReader))
                {
                    stringReader = null; // Will be disposed by reader
                    // DTDs are skipped, and no external resources are resolved while reading.
                    reader.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                    reader.XmlResolver = null;
                    return (T)serializer.ReadObject(reader);
                }
            }
            finally
            {
                if (stringReader != null)
                {
                    stringReader.Dispose();
                }
            }
        }

        public static string SerializeXml<T>(T data)
        {
            var serializer = new DataContractSerializer(typeof(T));

            // StringWriter reports UTF-16 by default, so the XML declaration would say utf-16.
            // This writer makes it say utf-8.
            using (var writer = new Utf8StringWriter())
            {
                // The inner using disposes the XML writer, which flushes it, before the text is
                // read out.
                using (var xmlWriter = System.Xml.XmlWriter.Create(writer))
                    serializer.WriteObject(xmlWriter, data);
                return writer.ToString();
            }
        }

        public static T DeserializeBinary<T>(byte[] data)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (var memStream = new MemoryStream(data))
            {
                return (T)bf.Deserialize(memStream);
            }
        }

        public static byte[] SerializeBinary<T>(T obj)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (var memStream = new MemoryStream(4096))// 4Kb, one memory page size
            {
                bf.Serialize(memStream, obj);
                return memStream.ToArray();
            }
        }

        public static byte[] CompressGzip(byte[] bytes)
        {
            var memStreamIn = new MemoryStream();
            var zipStream = new GZipOutputStream(memStreamIn);
            zipStream.Write(bytes, 0, bytes.Length);
            // Set before Close, so closing writes the gzip trailer but leaves the memory stream
            // open for reading back.
            zipStream.IsStreamOwner = false;
            zipStream.Close();
            // Rewinds so the whole compressed output is copied. An empty input still yields a gzip
            // header and trailer.
            memStreamIn.Seek(0, SeekOrigin.Begin);

            var result = new byte[memStreamIn.Length];
            memStreamIn.Read(result, 0, result.Length);
            return result;
        }

        public static byte[] DecompressGzip(byte[] bytes)
        {
            var dataStream = new GZipInputStream(new MemoryStream(bytes));
            var resultStream = new MemoryStream();
            // Copies in 4 KB chunks until the gzip stream ends. Invalid gzip data raises an
            // exception from the stream.
            StreamUtils.Copy(dataStream, resultStream, new byte[4096]);//4Kb
            return resultStream.ToArray();
        }

        /// <summary>
        /// Changes only the reported Encoding. The text is still held in memory as a .NET string.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
}

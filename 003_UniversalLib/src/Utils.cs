/*
 * XML serialization through DataContractSerializer, plus SharpZipLib GZip helpers for byte arrays;
 * the byte-array XML reader decodes UTF-8 and passes the text to the string version.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Core;

namespace UniversalLib
{
	public static class Utils
	{
		/// <summary>
		/// StringWriter reports UTF-16, which XmlWriter copies into the XML declaration; this
		/// override makes the declaration say UTF-8.
		/// </summary>
		public class Utf8StringWriter : StringWriter
		{
			public override Encoding Encoding { get { return Encoding.UTF8; } }
		}

		public static T DeserializeXml<T>(byte[] data)
		{
			return DeserializeXml<T>(Encoding.UTF8.GetString(data, 0, data.Length));
		}

		public static T DeserializeXml<T>(string xml)
		{
			StringReader stringReader = null;
			try
			{
				var ser = new DataContractSerializer(typeof(T));
				stringReader = new StringReader(xml);
				using (var xmlReader = new XmlTextReader(stringReader))
				{
					// The XmlTextReader now owns the string reader and closes it, so the finally
					// block disposes it only if creating the reader threw.
					stringReader = null;
					// Stops the reader from fetching external resources such as DTDs.
					xmlReader.XmlResolver = null;
					return (T)ser.ReadObject(xmlReader);
				}
			}
			finally
			{
				if (stringReader != null)
					stringReader.Dispose();
			}
		}

		public static string SerializeXml<T>(T data)
		{
			var ser = new DataContractSerializer(typeof(T));
			using (var stringWriter = new Utf8StringWriter())                               
			{
				using (var xmlWriter = XmlWriter.Create(stringWriter))
					ser.WriteObject(xmlWriter, data);
				return stringWriter.ToString();
			}
		}

		public static byte[] CompressGzip(byte[] bytes)
		{
			MemoryStream ms = new MemoryStream();

			using (GZipOutputStream gZipOutputStream = new GZipOutputStream(ms))
			{
				gZipOutputStream.Write(bytes, 0, bytes.Length);
				// Keeps ms open when the GZip stream is disposed and writes its trailer, so ms can
				// then be read back.
				gZipOutputStream.IsStreamOwner = false;
			}
			ms.Seek(0, SeekOrigin.Begin);
			byte[] data = new byte[ms.Length];
			ms.Read(data, 0, data.Length);
			return data;
		}

		public static byte[] DecompressGzip(byte[] bytes)
		{
			GZipInputStream gZipInputStream = new GZipInputStream(new MemoryStream(bytes));
			MemoryStream ms = new MemoryStream();
			StreamUtils.Copy(gZipInputStream, ms, new byte[4096]);
			return ms.ToArray();
		}
	}
}

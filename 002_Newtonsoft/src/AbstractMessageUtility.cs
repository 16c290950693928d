/*
 * Turns AbstractMessage objects into bytes and back. Serialize writes JSON with full type names,
 * encodes it as UTF-16, gzips it and AES-encrypts it. Deserialize undoes these steps in reverse
 * order. Both directions share one settings object and the same key string, so the type binder,
 * error handler and JavaScript date converter apply to every message.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using FatalFightUniversalLib;
using FatalFightUniversalLib.Messages;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using UnityEngine;

internal static class AbstractMessageUtility
{
    /// <summary>
    /// TypeNameHandling.All writes a type name on every object, which is why MessageTypesBinder
    /// checks each name that is read back.
    /// </summary>
    private static JsonSerializerSettings _settings = new JsonSerializerSettings()
    {
        TypeNameHandling = TypeNameHandling.All,
        SerializationBinder = new MessageTypesBinder(),
        Error = JsonErrorHandler,
        Converters = new JsonConverter[] { new JavaScriptDateTimeConverter() }
    };

    public static AbstractMessage Deserialize(byte[] encData)
    {
        // An empty array is logged and gives null instead of being passed to the decryptor.
        if (encData.Length == 0)
        {
            LogError("Trying to deserialize message with zero length");
            return null;
        }

        try
        {
            var decData = AesEncryptor.DecryptBytes(encData, "YOUR_SECRET_KEY");
            var uncompressedData = Utils.DecompressGzip(decData);
            // Encoding.Unicode is UTF-16 little-endian, matching Serialize; any other encoding
            // here would garble the JSON.
            var json = Encoding.Unicode.GetString(uncompressedData);
            return JsonConvert.DeserializeObject(json, typeof(AbstractMessage), _settings) as AbstractMessage;
        }
        catch (CryptographicException e)
        {
            // Only decryption failures are caught here; gzip or other exceptions reach the caller.
            LogError(e.ToString());
            return null;
        }
    }

    public static byte[] Serialize(this AbstractMessage message)
    {
        string json = JsonConvert.SerializeObject(message, Newtonsoft.Json.Formatting.None, _settings);
        byte[] data = Encoding.Unicode.GetBytes(json);
        byte[] compressedData = Utils.CompressGzip(data);
        return AesEncryptor.EncryptBytes(compressedData, "YOUR_SECRET_KEY");
    }

    private static void JsonErrorHandler(
        object sender, ErrorEventArgs errorEventArgs)
    {
        LogError("Json error in AbstractMessageUtility: " + errorEventArgs.ErrorContext.Error);
        // Marking the error handled makes the serializer skip the failing member and carry on, so
        // a message can come back with fields left unset.
        errorEventArgs.ErrorContext.Handled = true;
    }

    private static void LogError(string error)
    {
        Debug.LogError(error);
    }

    /// <summary>
    /// Binds only the message library's own types, and arrays and generic collections of them or of
    /// plain values, so the type names in a message cannot create any other type.
    /// </summary>
    private sealed class MessageTypesBinder : DefaultSerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = base.BindToType(assemblyName, typeName);
            if (!IsMessageType(type))
                throw new JsonSerializationException("Type " + type.FullName + " is not a message type");
            return type;
        }

        /// <summary>
        /// Recurses through array elements and generic arguments. For example, List&lt;int[]&gt;
        /// passes because List is in System.Collections.Generic and int[] reduces to int, a
        /// primitive.
        /// </summary>
        private static bool IsMessageType(Type type)
        {
            if (type.IsArray)
                return IsMessageType(type.GetElementType());
            if (type.IsGenericType)
                return (type.Namespace == "System.Collections.Generic" || type.Assembly == typeof(AbstractMessage).Assembly) && type.GetGenericArguments().All(IsMessageType);
            return type.Assembly == typeof(AbstractMessage).Assembly || type.IsPrimitive || type.IsEnum || type == typeof(object) || type == typeof(string) || type == typeof(DateTime);
        }
    }
}

using System.Text;
using System.Text.Json;

namespace FatalFightUniversalLib
{
    /// <summary>
    /// Turns a message object into the text body of a network message.
    /// </summary>
    public static class MessageSerializer
    {
        /// <summary>
        /// Line separator of the message framing.
        /// </summary>
        public const string NewLine = "\n";

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Serializes every public field and property of the object, nested objects and
        /// dictionaries included. A given builder is cleared and reused as the buffer.
        /// </summary>
        public static string HeavySerialize(object obj, StringBuilder stringBuilder = null)
        {
            var sb = stringBuilder ?? new StringBuilder();
            sb.Clear();
            sb.Append(JsonSerializer.Serialize(obj, obj.GetType(), Options));
            return sb.ToString();
        }
    }
}

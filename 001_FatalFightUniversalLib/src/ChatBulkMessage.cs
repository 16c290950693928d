/*
 * Packs a batch of chat messages for sending from server to client. Sign serializes the batch,
 * hashes it wrapped in a shared secret, and writes a newline-separated header (marker, protocol
 * version, hash, message type) followed by the payload. The text is gzipped as UTF-8 without BOM
 * and returned as Base64.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.GZip;

namespace FatalFightUniversalLib
{
    public class ChatBulkMessage
    {
        public Dictionary<string, ChatObject> ChatMessages;
        public long CollectedSinceUtc;

        public string Sign(StringBuilder stringBuilderForSerialization = null)
        {
            var serialized = FatalFightUniversalLib.MessageSerializer.HeavySerialize(this, stringBuilderForSerialization);
            // The secret on both sides of the payload means a receiver holding the same secret can
            // recompute the hash to check the payload.
            var pass = FatalFightUniversalLib.CompactAccount.ComputeSHAHash(FatalFightUniversalLib.Constants.ConstMessageSecret + serialized + FatalFightUniversalLib.Constants.ConstMessageSecret);
            var sb = new StringBuilder();
            sb.AppendLine(FatalFightUniversalLib.MessageSerializer.NewLine);
            sb.AppendLine("FatalFightServerToClient");
            //MessagingProtocolVersion
            sb.AppendLine(FatalFightUniversalLib.Constants.ChatMessagingProtocolVersion.ToString());
            sb.AppendLine(pass);
            sb.AppendLine(((int)(NetworkHelper.ChatMessageBulk)).ToString());
            sb.AppendLine(serialized);

            var ms = new MemoryStream();
            using (GZipOutputStream gzipStream = new GZipOutputStream(ms))
            {
                using (StreamWriter sw = new StreamWriter(gzipStream, new UTF8Encoding(false)))
                {
                    sw.Write(sb.ToString());
                }
                // Read after the writer's disposal has closed the gzip stream, so the compressed
                // trailer is already in ms.
                byte[] buffer = ms.ToArray();
                return Convert.ToBase64String(buffer);
            }
        }
    }
}

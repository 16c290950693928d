/*
 * Holds one chat message whose MessageId is a hash of its content fields, computed by UpdateHash.
 */
using System;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.GZip;

namespace FatalFightUniversalLib
{
    public class ChatObject
    {
        public string MessageId { get; protected set; }

        public string SendingUser { get; set; }
        public long PostedAtUtc { get; set; }
        public string Message { get; set; }
        public string CloudId { get; set; }
        public string Tag { get; set; }
        public bool SentByServer { get; set; }

        public override string ToString()
        {
            // Message is lowercased, so ids ignore case in the text; MessageId and SentByServer
            // are left out. Example: 5, "a", "Hi", null tag, "c" gives "5-X-a-X-hi-X--X-c-X-".
            return PostedAtUtc.ToString() + "-X-" + SendingUser.ToString() + "-X-" + (Message != null ? Message.ToLower() : Message) + "-X-" + Tag + "-X-" + CloudId + "-X-";
        }

        public void UpdateHash()
        {
            this.MessageId = FatalFightUniversalLib.CompactAccount.ComputeSHAHash(this.ToString());
        }
    }
}

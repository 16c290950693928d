/*
 * Two message types. GcmNotification carries a byte array under the property name ToArray, and
 * PostGcm carries an app key and a data string.
 */
namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [AMF3Rename("CSGcmNotification")]
    public class GcmNotification : AbstractMessage
    {
        public byte[] ToArray { get; set; }
    }

    [AmfMessage]
    public class PostGcm : AbstractMessage
    {
        public string AppKey { get; set; }
        public string Data { get; set; }
    }
}

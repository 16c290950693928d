/*
 * Base for messages that carry the sender's identity: platform account ids, device id, bundle
 * version, device platform and a developer key. RpcMessage derives from it and adds the payload.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public abstract class AbstractMessage
    {
        public const string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

        public enum Platform
        {
            PC,
            Android,
            IOS
        }

        public string AppleId;
        public string GoogleId;
        public string DeviceId;
        public string FacebookId;
        public String BundleVersion;
        public Platform DevicePlatform;
        public string DeveloperKey;
    }
}

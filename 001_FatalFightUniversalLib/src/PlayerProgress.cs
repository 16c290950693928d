/*
 * Player progress with an owning PlayerId, built on PlayerProgressBase, plus a round trip to XML
 * text. SerializeXml runs OnSerializing before handing the object to Utils.SerializeXml.
 * DeserializeXml runs OnDeserialized on the parsed result. The base class's serialization hooks
 * therefore also run on the XML path.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class PlayerProgress : PlayerProgressBase
    {
        public string PlayerId;

        public PlayerProgress()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor before setting PlayerId.
        /// </summary>
        public PlayerProgress(string playerId) : this()
        {
            PlayerId = playerId;
        }

        /// <summary>
        /// Parsing player progress from its serialized XML string
        /// </summary>
        public static PlayerProgress DeserializeXml(string data)
        {
            var pp = Utils.DeserializeXml<PlayerProgress>(data);
            // Called by hand after parsing so the hook's work also happens on this path. A default
            // StreamingContext is passed because no formatter supplies one.
            pp.OnDeserialized(default(System.Runtime.Serialization.StreamingContext));
            return pp;
        }

        /// <summary>
        /// Serializes to XML string.
        /// </summary>
        public string SerializeXml()
        {
            // Must run before Utils.SerializeXml, so the text includes whatever OnSerializing
            // prepares.
            OnSerializing(default(System.Runtime.Serialization.StreamingContext));
            return Utils.SerializeXml(this);
        }
    }
}

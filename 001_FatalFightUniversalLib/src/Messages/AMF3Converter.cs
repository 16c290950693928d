/*
 * Declares an empty generic class whose type argument must derive from AbstractMessage. It has no
 * members.
 */
namespace FatalFightUniversalLib.Messages {
    public class AMF3Converter<T> where T : AbstractMessage {
    }
}

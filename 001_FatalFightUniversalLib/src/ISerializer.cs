/*
 * Contract for turning objects into text or bytes and back.
 */
namespace FatalFightUniversalLib
{
    public interface ISerializer
    {
        T DeserializeText<T>(string text);
        string SerializeText<T>(T obj);

        T DeserializeBytes<T>(byte[] data);
        byte[] SerializeToBytes<T>(T obj);
    }
}

/*
 * Converts objects to strings and back for message bodies.
 */
namespace Ascom.Unite.MessageQueue
{
    public interface ISerializer
    {
        string Serialize<T>(T objectToSerialize);

        T Deserialize<T>(string str);
    }
}

/*
 * Contract for objects that write themselves to text and read themselves back from text.
 */
namespace GalriVia.Model.Serialize
{
    public interface ISerialize
    {
        string Serialize();

        void Deserialize(string text);
    }
}

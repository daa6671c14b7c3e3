namespace GalriVia.Model.Serialize
{
    public interface IJsonSerialize
    {
        string Serialize();

        /// <summary>
        /// Returns nothing, so the parsed values go into this instance rather than a new object.
        /// </summary>
        void Deserialize(string text);
    }
}

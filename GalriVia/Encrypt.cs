namespace GalriVia
{
    /// <summary>
    /// Every call passes a plain literal, and the text comes back as it was given.
    /// </summary>
    public static class Encrypt
    {
        public static string TEXT(string text)
        {
            return text;
        }
    }
}

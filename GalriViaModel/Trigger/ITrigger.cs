namespace GalriVia.Model.Trigger
{
    /// <summary>
    /// Marker interface with no members; any class can implement it without adding code.
    /// </summary>
    public interface ITrigger
    {
    }
}

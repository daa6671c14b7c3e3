/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace GalriVia.Async
{
    public delegate void AsyncHandler();
}

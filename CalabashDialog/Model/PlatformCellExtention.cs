/*
 * Adds an Icon string to PlatformCell; PlatformBlock loads it as its image URI.
 */
using GalriVia.Model.Protocol;
using GalriVia;

namespace Calabash.Dialog.Model
{
    public class PlatformCellExtention : PlatformCell
    {
        public string Icon { get; set; }
    }
}

/*
 * Holds one platform's pid string and its online flag.
 */
namespace Calabash.Dialog.Model.Resp
{
    class PlatformOnlineResp
    {
        public string pid { get; set; }
        public bool online { get; set; }
    }
}

/*
 * Request parameter that carries one platform number.
 */
namespace Calabash.Dialog.Model
{
    public class PlatformsRequestParams
    {
        /// <summary>
        /// 平台编号
        /// </summary>
        public int PlatformId { get; set; }

        /// <summary>
        /// For example, PlatformId 12 gives "pid=12".
        /// </summary>
        public override string ToString()
        {
            return string.Format("pid={0}", this.PlatformId);
        }
    }
}

/*
 * Serializable settings for one scene: its title, its Guid string, whether it is selected, and the
 * UniqueRoom applied to it.
 */
namespace Calabash.Dialog.Model
{
    using System;
    using GalriVia.Model.Protocol;
    using GalriVia.Model.Serialize;

    /// <summary>
    /// 每一个场景配置信息的Model
    /// </summary>
    public class SceneElement:JsonSerialize
    {
        /// <summary>
        /// 场景标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 场景的Guid标识
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 场景是否被选中。
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// 应用到该场景的直播间彩蛋
        /// </summary>
        private UniqueRoom _uniqueRoom;
        /// <summary>
        /// A plain pass-through with no checks, so null is stored as given.
        /// </summary>
        public UniqueRoom UniqueRoom
        {
            get
            {
                return _uniqueRoom;
            }
            set
            {
                this._uniqueRoom = value;
            }
        }
    }
}

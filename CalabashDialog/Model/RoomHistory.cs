/*
 * Keeps up to Max recent room strings with the newest last, and serializes through JsonSerialize.
 * The public Add first removes any existing copy, so each room appears at most once.
 */
namespace Calabash.Dialog.Model
{
    using GalriVia.Model.Serialize;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class RoomHistory : JsonSerialize
    {
        /// <summary>
        /// 最近观看过的房间列表
        /// </summary>
        public IList<String> RoomList { get; private set; }

        /// <summary>
        /// 最大可以存储的房间数
        /// </summary>
        internal int Max { get; set; }

        public RoomHistory()
        {
            if (this.RoomList == null)
            {
                this.RoomList = new List<string>();
            }
            // By default the five most recent rooms are kept.
            this.Max = 5;
        }

        /// <summary>
        /// 添加房间记录
        /// </summary>
        /// <param name="room">格式 平台_房间号</param>
        public void Add(string room)
        {
            if (room == null)
            {
                return;
            }
            // Removing before adding moves a reopened room to the end. For example, with Max 5,
            // [a,b,c,d,e] plus Add("b") gives [a,c,d,e,b], and then Add("f") gives [c,d,e,b,f].
            this.Remove(room);
            this.Add(room, Max);
        }

        /// <summary>
        /// 获取最后打开的房间名字
        /// </summary>
        /// <returns></returns>
        public string LastRoomName()
        {
            if (RoomList == null || RoomList.Count == 0)
            {
                return "";
            }
            // The last element is the most recently added room, and an empty history returns "".
            return RoomList[RoomList.Count - 1];
        }

        /// <summary>
        /// 移除字符串
        /// </summary>
        /// <param name="room"></param>
        internal void Remove(string room)
        {
            if (room == null)
            {
                return;
            }
            if (this.RoomList.Contains(room))
            {
                this.RoomList.Remove(room);
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="room"></param>
        /// <param name="max"></param>
        private void Add(string room, int max)
        {
            if (room == null)
            {
                return;
            }
            this.RoomList.Add(room);
            // A loop rather than a single removal, so lowering Max trims several old entries at
            // once. If max is 0 or less, the list ends up empty, including the room just added.
            while (this.RoomList.Count > max)
            {
                this.RoomList.RemoveAt(0);
            }
        }
    }
}

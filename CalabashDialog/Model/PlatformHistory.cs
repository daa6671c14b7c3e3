/*
 * Keeps a history of room names for each platform, keyed by platform id, with each platform's
 * entries held in a RoomHistory. Add and Remove both ignore rooms that IllegalRoom rejects. Add
 * creates a platform's RoomHistory on first use, while Remove never creates one.
 */
using System.Collections.Generic;
using GalriVia.Model.Serialize;
using GalriVia.Model.Protocol;

namespace Calabash.Dialog.Model {
    public class PlatformHistory : JsonSerialize {
        public int Max { get; set; }
        public IDictionary<string, RoomHistory> History { get; private set; }
        public PlatformHistory() {
            if (null == this.History) {
                this.History = new Dictionary<string, RoomHistory>();
            }
            // The default limit is 5, and it is copied into a platform's RoomHistory on every Add.
            this.Max = 5;
        }
        public void Add (UniqueRoom room) {
            if (this.IllegalRoom(room)) {
                return;
            }
            if (false == this.History.ContainsKey(room.PlatformId)) {
                this.History.Add(room.PlatformId, new RoomHistory());
            }
            RoomHistory roomHistory = this.History[room.PlatformId];
            // Max is copied on each Add, so a changed Max reaches a platform only at that
            // platform's next Add.
            roomHistory.Max = this.Max;
            roomHistory.Add(room.RoomName);
        }

        public void Remove (UniqueRoom room) {
            if (this.IllegalRoom(room)) {
                return;
            }
            if (false == this.History.ContainsKey(room.PlatformId)) {
                return;
            }
            RoomHistory roomHistory = this.History[room.PlatformId];
            roomHistory.Remove(room.RoomName);
        }

        private bool IllegalRoom(UniqueRoom room) {
            return null == room || string.IsNullOrEmpty(room.PlatformId) || string.IsNullOrEmpty(room.RoomName);
        }
    }

}

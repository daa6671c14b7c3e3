/*
 * Identifies a room by platform and room name, with value equality so that equal pairs collapse
 * together in hash sets and dictionary keys.
 */
using System;

namespace GalriVia.Model.Protocol
{
    public class UniqueRoom
    {
        public UniqueRoom()
        {

        }
        public UniqueRoom(string platformId, string roomName)
        {
            this.PlatformId = platformId;
            this.RoomName = roomName;
        }

        public string PlatformId
        {
            get;set;
        }
        public string RoomName
        {
            get;set;
        }

        /// <summary>
        /// Two rooms are equal when their PlatformId and RoomName are equal. A null part counts as
        /// empty text.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // This is an exact type check, so an instance of a subclass never equals a plain
            // UniqueRoom, even when the values match.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }
            UniqueRoom comparisonRoom = obj as UniqueRoom;
           
            return (comparisonRoom.PlatformId ?? "") == (this.PlatformId ?? "") && (comparisonRoom.RoomName ?? "") == (this.RoomName ?? "");
        }

        public override int GetHashCode()
        {
            // A null part formats as empty text, so null and "" hash alike, which matches Equals.
            // For example, ("6","123") hashes the string "6|123". Do not change either property
            // while the object is in use as a key.
            return String.Format("{0}|{1}", this.PlatformId, this.RoomName).GetHashCode();
        }
    }
}

/*
 * Shape of an HTTP response: a numeric Code plus Content that wraps a list of per-item update
 * records. All three types inherit JsonSerialize, so each can serialize itself, but the inherited
 * Deserialize throws.
 */
using GalriVia.Model.Serialize;
using System.Collections.Generic;

namespace GalriVia.Model.Server
{
    public class HttpRespConfig : JsonSerialize
    {
        public int Code
        {
            get;
            set;
        }
        /// <summary>
        /// Nothing sets Content or List by default, so both start as null.
        /// </summary>
        public RespContent Content
        {
            get;
            set;
        }
    }

    public class RespContent : JsonSerialize
    {
        public List<RespContentItem> List
        {
            get;
            set;
        }
    }

    public class RespContentItem : JsonSerialize
    {
        public int Id
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public bool HasUpdate
        {
            get;
            set;
        }
        public string URL
        {
            get;
            set;
        }
        public string Dir
        {
            get;
            set;
        }
        public int FileType
        {
            get;
            set;
        }
    }
}

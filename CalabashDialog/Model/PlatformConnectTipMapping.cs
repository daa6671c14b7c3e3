/*
 * Holds the connect tips for each platform id, taken from a JSON response. ConnectTipCell treats
 * two cells as equal when they have the same PlatformId. Because of that, the HashSet in the
 * shared PlatformConnectTipMapping keeps one tip per id. Deserialize adds parsed cells to that
 * set, and FindTipByPlatformId reads from it. The instance is created on the first Instance call
 * and reused after that. Cells build up across Deserialize calls, because nothing removes them.
 */
namespace Calabash.Dialog.Model
{
    using GalriVia.Model.Serialize;
    using GalriVia;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 连接提示信息
    /// </summary>
    internal class ConnectTipCell : JsonSerialize
    {
        /// <summary>
        /// 平台id
        /// </summary>
        public string PlatformId { get; set; }

        /// <summary>
        /// 平台连接时的提示信息
        /// </summary>
        public string ConnectTip { get; set; }

        internal ConnectTipCell()
        {
            // Auto-properties are still null when the constructor runs, so both always start as
            // empty strings. Values from deserialization can then overwrite them.
            if (this.PlatformId == null)
            {
                this.PlatformId = string.Empty;
            }
            if (this.ConnectTip == null)
            {
                this.ConnectTip = string.Empty;
            }
        }

        public override int GetHashCode()
        {
            return this.PlatformId.GetHashCode();
        }

        /// <summary>
        /// Equality and the hash both use only PlatformId, so ConnectTip plays no part in set
        /// membership.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (this.GetType() != obj.GetType())
            {
                return false;
            }
            return (obj as ConnectTipCell).PlatformId == this.PlatformId;
        }
    }

    internal class PlatformConnectTipMapping : JsonSerialize
    {
        #region Singleton pattern
        private static PlatformConnectTipMapping _instance;
        #endregion 

        /// <summary>
        /// 平台的连接提示信息列表
        /// </summary>
        private ISet<ConnectTipCell> Tips { get; set; }

        private PlatformConnectTipMapping()
        {
            if (this.Tips == null)
            {
                this.Tips = new HashSet<ConnectTipCell>();
            }
        }

        internal static PlatformConnectTipMapping Instance()
        {
            if (_instance == null)
            {
                _instance = new PlatformConnectTipMapping();
            }
            return _instance;
        }

        /// <summary>
        /// 解析服务器传过来的Response
        /// </summary>
        /// <param name="text"></param>
        public void Deserialize(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // If a parsed cell has a PlatformId already in the set, HashSet.Add returns false and
            // keeps the older cell. A repeated id therefore does not replace the earlier tip.
            var tipCells = SerializeJson<IList<ConnectTipCell>>.Instance(text);
            foreach (var cell in tipCells)
            {
                this.Tips.Add(cell);
            }
        }

        /// <summary>
        /// 通过平台的Id查找出平台连接提示信息，如果能查到就返回
        /// 查不到就返回空字符串。
        /// </summary>
        /// <param name="platformId"></param>
        /// <returns></returns>
        internal string FindTipByPlatformId(string platformId)
        {
            if (this.Tips == null)
            {
                return string.Empty;
            }
            // A linear scan with string.Equals, which is ordinal and case-sensitive. A null or
            // unknown platformId matches nothing and returns an empty string.
            foreach (var cell in this.Tips)
            {
                if (cell.PlatformId.Equals(platformId))
                {
                    return cell.ConnectTip;
                }
            }
            return string.Empty;
        }
    }
}

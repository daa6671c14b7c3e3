namespace Calabash.Dialog.Model
{
    using GalriVia.Model.Serialize;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 客户端启动界面配置信息Model
    /// </summary>
    public class SplashDisplayModel : JsonSerialize
    {
        /// <summary>
        /// DisplayCell does not override Equals or GetHashCode, so this set removes duplicates only
        /// by reference. Two cells with the same Image are both kept.
        /// </summary>
        public SplashDisplayModel()
        {
            if (this.List == null)
            {
                this.List = new HashSet<DisplayCell>(); 
            }
            
        }
        /// <summary>
        /// 配置版本
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// 文件信息列表
        /// </summary>
        public ISet<DisplayCell> List { get; private set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        public int Timestamp { get; set; }


        /// <summary>
        /// 每一个广告的图片描述信息
        /// </summary>
        public class DisplayCell
        {
            /// <summary>
            /// 广告图片保存到本地的文件名
            /// </summary>
            public string Image { get; set; }

            /// <summary>
            /// 广告图片的宽度
            /// </summary>
            public double Width { get; set; }
            
            /// <summary>
            /// 广告图片的高度
            /// </summary>
            public double Height { get; set; }

            /// <summary>
            /// 当该变量大于0时，表示该图片的最佳截止日期，不会展示该图片
            /// 该变量于1970年的秒数
            /// </summary>
            public int Deadline { get; set; }

            /// <summary>
            /// 是否已经下载过该图片
            /// </summary>
            public bool Downloaded { get; set; }

            /// <summary>
            /// 该启动界面的进度条底色，如果为空则使用默认的颜色
            /// </summary>
            public string ProgressbarBG { get; set; }
        }
    }
}

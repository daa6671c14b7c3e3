/*
 * Lists plugin records as static PluginCell properties, each getter building a new PluginCell with
 * a fixed Id, Name and Alias on every read. Unlike the platform table, the class has no lookup
 * method, so callers reach a record only through its property. Ids fall into groups: 1 to 3, then
 * 1000 and 1001, then a series from 2001 that mostly rises in steps of 10, with two exceptions.
 * All Ids are distinct, but Names are not: GiftShow and GiftShow2 share both Name and Alias, so
 * only the Id tells them apart.
 */
namespace GalriVia.Model.Protocol
{
    public class PluginsMapping
    {
        /// <summary>
        /// Ids 1, 2 and 3 form the lowest group, below both the 1000 group and the 2001 series.
        /// </summary>
        public static PluginCell OBSTools
        {
            get
            {
                return new PluginCell
                {
                    Id = 1,
                    Name = "OBSTools",
                    Alias = "小葫芦管家"
                };
            }
        }

        /// <summary>
        /// Uses the same Name as ModuleMapping.UpdateController, but this is a PluginCell with Id
        /// 2, not a ModuleBlock with Id 100, so code matching on Name alone across both tables
        /// meets the same string twice.
        /// </summary>
        public static PluginCell UpdateController
        {
            get
            {
                return new PluginCell
                {
                    Id = 2,
                    Name = "UpdateController",
                    Alias = "小葫芦模块下发中枢"
                };
            }
        }


        public static PluginCell Agent
        {
            get
            {
                return new PluginCell
                {
                    Id = 3,
                    Name = "Agent",
                    Alias = "小葫芦Agent（上海）"
                };
            }
        }


        /// <summary>
        /// Ids 1000 and 1001 form their own group between the 1 to 3 records and the 2001 series.
        /// </summary>
        public static PluginCell OBSDanmu
        {
            get
            {
                return new PluginCell
                {
                    Id = 1000,
                    Name = "OBSDanmu",
                    Alias = "小葫芦弹幕助手"
                };
            }
        }

        public static PluginCell DanmuPro
        {
            get
            {
                return new PluginCell
                {
                    Id = 1001,
                    Name = "DanmuPro",
                    Alias = "小葫芦弹幕助手5.0"
                };
            }
        }

        /// <summary>
        /// Starts the 2001 series. From here Ids mostly rise by 10 per record (2001, 2011, 2021,
        /// and so on), and properties are declared in that order except for GiftShow2.
        /// </summary>
        public static PluginCell BGM
        {
            get
            {
                return new PluginCell
                {
                    Id = 2001,
                    Name = "BGM",
                    Alias = "小葫芦歌曲显示插件"
                };
            }
        }

        public static PluginCell Music
        {
            get
            {
                return new PluginCell
                {
                    Id = 2011,
                    Name = "Music",
                    Alias = "小葫芦点歌插件"
                };
            }
        }

        public static PluginCell GiftShow
        {
            get
            {
                return new PluginCell
                {
                    Id = 2021,
                    Name = "GiftShow",
                    Alias = "小葫芦礼物秀插件"
                };
            }
        }

        /// <summary>
        /// Repeats GiftShow's Name and Alias under Id 2222, which breaks the step-of-10 pattern and
        /// falls between EmojiGame (2221) and Replay (2232). Anything keyed by Name or Alias treats
        /// the two as the same plugin, so compare Id to tell them apart.
        /// </summary>
        public static PluginCell GiftShow2
        {
            get
            {
                return new PluginCell
                {
                    Id = 2222,
                    Name = "GiftShow",
                    Alias = "小葫芦礼物秀插件"
                };
            }
        }

        /// <summary>
        /// The series continues at 2031 after GiftShow2, so declaration order differs from Id order
        /// at this point.
        /// </summary>
        public static PluginCell EffectPro
        {
            get
            {
                return new PluginCell
                {
                    Id = 2031,
                    Name = "EffectPro",
                    Alias = "小葫芦特效插件"
                };
            }
        }

        public static PluginCell LotteryPro
        {
            get
            {
                return new PluginCell
                {
                    Id = 2041,
                    Name = "LotteryPro",
                    Alias = "小葫芦抽奖插件"
                };
            }
        }

        public static PluginCell ThanksPro
        {
            get
            {
                return new PluginCell
                {
                    Id = 2051,
                    Name = "ThanksPro",
                    Alias = "小葫芦答谢水友插件"
                };
            }
        }

        public static PluginCell RandomDanmuPro
        {
            get
            {
                return new PluginCell
                {
                    Id = 2061,
                    Name = "RandomDanmuPro",
                    Alias = "小葫芦随机弹幕插件"
                };
            }
        }

        public static PluginCell BoardShow
        {
            get
            {
                return new PluginCell
                {
                    Id = 2071,
                    Name = "BoardShow",
                    Alias = "小葫芦按键插件"
                };
            }
        }

        public static PluginCell ImagePro
        {
            get
            {
                return new PluginCell
                {
                    Id = 2081,
                    Name = "ImagePro",
                    Alias = "小葫芦超级图片源插件"
                };
            }
        }

        public static PluginCell Clock
        {
            get
            {
                return new PluginCell
                {
                    Id = 2091,
                    Name = "Clock",
                    Alias = "小葫芦时间插件"
                };
            }
        }

        public static PluginCell Zimu
        {
            get
            {
                return new PluginCell
                {
                    Id = 2101,
                    Name = "Zimu",
                    Alias = "小葫芦实时字幕插件"
                };
            }
        }

        public static PluginCell Timertext
        {
            get
            {
                return new PluginCell
                {
                    Id = 2111,
                    Name = "Timertext",
                    Alias = "小葫芦文字轮播插件"
                };
            }
        }

        public static PluginCell Antifreeze
        {
            get
            {
                return new PluginCell
                {
                    Id = 2121,
                    Name = "Antifreeze",
                    Alias = "小葫芦防卡死游戏源插件"
                };
            }
        }

        /// <summary>
        /// 2131 is followed by SignIn at 2151; no record in this table uses 2141.
        /// </summary>
        public static PluginCell Donatepot
        {
            get
            {
                return new PluginCell
                {
                    Id = 2131,
                    Name = "Donatepot",
                    Alias = "小葫芦礼物任务插件"
                };
            }
        }

        public static PluginCell SignIn
        {
            get
            {
                return new PluginCell
                {
                    Id = 2151,
                    Name = "SignIn",
                    Alias = "小葫芦签到插件"
                };
            }
        }

        public static PluginCell Vote
        {
            get
            {
                return new PluginCell
                {
                    Id = 2161,
                    Name = "Vote",
                    Alias = "小葫芦投票插件"
                };
            }
        }

        public static PluginCell Streamstable
        {
            get
            {
                return new PluginCell
                {
                    Id = 2171,
                    Name = "Streamstable",
                    Alias = "小葫芦自动串流插件"
                };
            }
        }

        public static PluginCell Chipmunktxt
        {
            get
            {
                return new PluginCell
                {
                    Id = 2181,
                    Name = "Chipmunktxt",
                    Alias = "小葫芦中文字体文字源"
                };
            }
        }

        public static PluginCell Ssbfq
        {
            get
            {
                return new PluginCell
                {
                    Id = 2191,
                    Name = "Ssbfq",
                    Alias = "小葫芦OBS内置播放器"
                };
            }
        }

        public static PluginCell Pandarecorder
        {
            get
            {
                return new PluginCell
                {
                    Id = 2201,
                    Name = "Pandarecorder",
                    Alias = "小葫芦熊猫直播录制助手"
                };
            }
        }

        public static PluginCell Airplay
        {
            get
            {
                return new PluginCell
                {
                    Id = 2211,
                    Name = "Airplay",
                    Alias = "小葫芦AirPlayer专用源"
                };
            }
        }

        public static PluginCell EmojiGame
        {
            get
            {
                return new PluginCell
                {
                    Id = 2221,
                    Name = "EmojiGame",
                    Alias = "小葫芦斗图神器"
                };
            }
        }

        /// <summary>
        /// Id 2232 ends in 2 rather than 1, unlike its neighbours 2221 and 2241, so the step-of-10
        /// rule cannot be used to derive this Id.
        /// </summary>
        public static PluginCell Replay
        {
            get
            {
                return new PluginCell
                {
                    Id = 2232,
                    Name = "Replay",
                    Alias = "小葫芦回放插件"
                };
            }
        }

        public static PluginCell Avatar
        {
            get
            {
                return new PluginCell
                {
                    Id = 2241,
                    Name = "Avatar",
                    Alias = "小葫芦阿凡达"
                };
            }
        }

        /// <summary>
        /// 2251 is the highest Id in the table.
        /// </summary>
        public static PluginCell TaobaoLiveTools
        {
            get
            {
                return new PluginCell
                {
                    Id = 2251,
                    Name = "TaobaoLiveTools",
                    Alias = "淘宝直播码提取工具"
                };
            }
        }
        
    }
}

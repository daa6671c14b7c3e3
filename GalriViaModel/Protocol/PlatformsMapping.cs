/*
 * Holds a platform table as static PlatformCell properties and offers two lookups over it, one by
 * numeric Id and one by the Name string. Every property getter returns a newly built PlatformCell,
 * so callers can modify what they receive without affecting later reads, and two reads of the same
 * property are different objects. GetPlatformCell switches on the Id, and
 * GetPlatformCellByPlatformID compares Name against each property in turn; both cover the same set
 * of platforms and return null when nothing matches. Adding a platform therefore takes a new
 * property plus an entry in each lookup, with the case number equal to the property's Id.
 */
using System;

namespace GalriVia.Model.Protocol
{
    public class PlatformsMapping
    {
        /// <summary>
        /// Returns the platform whose Id equals platformIndex. Each case number matches the Id set
        /// in the property it returns, so for any cell read from this class,
        /// GetPlatformCell(cell.Id) gives back a cell with the same values. The range has gaps: 17,
        /// 19, 22 through 27, 34 through 55, zero, negatives and any other unlisted number return
        /// null. Example: 6 returns the Bilibili cell, while 17 returns null.
        /// </summary>
        public static PlatformCell GetPlatformCell(int platformIndex)
        {
            switch (platformIndex)
            {
                case 1:
                    return Douyu;

                case 2:
                    return Huya;

                case 3:
                    return Longzhu;

                case 4:
                    return Zhanqi;

                case 5:
                    return Panda;

                case 6:
                    return Bilibili;

                case 7:
                    return Quanmin;

                case 8:
                    return Huomao;

                case 9:
                    return Qie;

                case 10:
                    return Zhangyu;

                case 11:
                    return Wanmei173;

                case 12:
                    return CC;

                case 13:
                    return KK;

                case 14:
                    return Momo;

                case 15:
                    return Chushou;

                case 16:
                    return QieES;

                case 18:
                    return Shiliulianmeng;

                case 20:
                    return Yingke;

                case 21:
                    return Huajiao;

                case 28:
                    return Laifeng;

                case 29:
                    return Dawang;

                case 30:
                    return Feiyun;

                case 56:
                    return IQiyi;

                case 57:
                    return YY;

                case 58:
                    return Shihou;

                case 59:
                    return Meipai;

                case 101:
                    return DouyuSea;

                case 102:
                    return YiliaoV;

                case 103:
                    return Yizhibo;

                case 501:
                    return PandaXy;

                case 801:
                    return Twitch;

                // A switch does not depend on case order; 31, 32 and 33 come after 801 here but
                // match the same way.
                case 31:
                    return MomoClient;

                case 32:
                    return Now;

                case 33:
                    return Kuaishou;

                // Unknown Ids give null rather than a fallback platform, so callers need to check
                // the result before using it.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Matches platformId against each cell's Name string rather than its numeric Id, using
        /// String.Equals, which is ordinal and case-sensitive, and returns the first hit. Several
        /// Names differ from their property names: Qie has "QQ.Live", QieES "QQ.EGame", Wanmei173
        /// "173", IQiyi "Iqiyi" and PandaXy "PandaXingyan", so passing "Qie" returns null. All
        /// Names are distinct, so the test order does not change the result. platformId must not be
        /// null, because Equals is called on it.
        /// </summary>
        public static PlatformCell GetPlatformCellByPlatformID(string platformId)
        {
            // Each test reads a property, which builds a new cell only to read its Name; the
            // matching branch then builds one more cell to return.
            if (platformId.Equals(Douyu.Name))
            {
                return Douyu;
            }
            else if (platformId.Equals(Huya.Name))
            {
                return Huya;
            }
            else if (platformId.Equals(Longzhu.Name))
            {
                return Longzhu;
            }
            else if (platformId.Equals(Zhanqi.Name))
            {
                return Zhanqi;
            }
            else if (platformId.Equals(Panda.Name))
            {
                return Panda;
            }
            else if (platformId.Equals(Bilibili.Name))
            {
                return Bilibili;
            }
            else if (platformId.Equals(Quanmin.Name))
            {
                return Quanmin;
            }
            else if (platformId.Equals(Huomao.Name))
            {
                return Huomao;
            }
            else if (platformId.Equals(Qie.Name))
            {
                return Qie;
            }
            else if (platformId.Equals(Zhangyu.Name))
            {
                return Zhangyu;
            }
            else if (platformId.Equals(Wanmei173.Name))
            {
                return Wanmei173;
            }
            else if (platformId.Equals(CC.Name))
            {
                return CC;
            }
            else if (platformId.Equals(KK.Name))
            {
                return KK;
            }
            else if (platformId.Equals(Momo.Name))
            {
                return Momo;
            }
            else if (platformId.Equals(Chushou.Name))
            {
                return Chushou;
            }
            else if (platformId.Equals(QieES.Name))
            {
                return QieES;
            }
            else if (platformId.Equals(Shiliulianmeng.Name))
            {
                return Shiliulianmeng;
            }
            else if (platformId.Equals(Yingke.Name))
            {
                return Yingke;
            }
            else if (platformId.Equals(Huajiao.Name))
            {
                return Huajiao;
            }
            else if (platformId.Equals(Laifeng.Name))
            {
                return Laifeng;
            }
            else if (platformId.Equals(Dawang.Name))
            {
                return Dawang;
            }
            else if (platformId.Equals(Feiyun.Name))
            {
                return Feiyun;
            }
            else if (platformId.Equals(IQiyi.Name))
            {
                return IQiyi;
            }
            else if (platformId.Equals(YY.Name))
            {
                return YY;
            }
            else if (platformId.Equals(Shihou.Name))
            {
                return Shihou;
            }
            else if (platformId.Equals(Meipai.Name))
            {
                return Meipai;
            }
            else if (platformId.Equals(YiliaoV.Name))
            {
                return YiliaoV;
            }
            else if (platformId.Equals(Yizhibo.Name))
            {
                return Yizhibo;
            }
            else if (platformId.Equals(PandaXy.Name))
            {
                return PandaXy;
            }
            else if (platformId.Equals(DouyuSea.Name))
            {
                return DouyuSea;
            }
            else if (platformId.Equals(Twitch.Name))
            {
                return Twitch;
            }
            else if (platformId.Equals(MomoClient.Name))
            {
                return MomoClient;
            }
            else if (platformId.Equals(Now.Name))
            {
                return Now;
            }
            else if (platformId.Equals(Kuaishou.Name))
            {
                return Kuaishou;
            }
            // Reached when no Name matched, for example an empty string or a differently cased
            // name such as "douyu".
            return null;
        }







        /// <summary>
        /// Id 1. Douyu and DouyuSea have different Names, and the exact comparison keeps "Douyu"
        /// from resolving to DouyuSea (Id 101) or "DouyuSea" to this cell.
        /// </summary>
        public static PlatformCell Douyu
        {
            get
            {
                return new PlatformCell
                {
                    Id = 1,
                    Name = "Douyu",
                    Alias = "斗鱼"
                };
            }
        }

        /// <summary>
        /// Declared second but numbered 101; the order in which properties are declared has no
        /// effect on either lookup.
        /// </summary>
        public static PlatformCell DouyuSea
        {
            get
            {
                return new PlatformCell
                {
                    Id = 101,
                    Name = "DouyuSea",
                    Alias = "斗鱼海外"
                };
            }
        }

        public static PlatformCell Huya
        {
            get
            {
                return new PlatformCell
                {
                    Id = 2,
                    Name = "Huya",
                    Alias = "虎牙"
                };
            }
        }

        public static PlatformCell Longzhu
        {
            get
            {
                return new PlatformCell
                {
                    Id = 3,
                    Name = "Longzhu",
                    Alias = "龙珠"
                };
            }
        }

        public static PlatformCell Zhanqi
        {
            get
            {
                return new PlatformCell
                {
                    Id = 4,
                    Name = "Zhanqi",
                    Alias = "战旗"
                };
            }
        }

        public static PlatformCell Panda
        {
            get
            {
                return new PlatformCell
                {
                    Id = 5,
                    Name = "Panda",
                    Alias = "熊猫"
                };
            }
        }

        public static PlatformCell Bilibili
        {
            get
            {
                return new PlatformCell
                {
                    Id = 6,
                    Name = "Bilibili",
                    Alias = "B站"
                };
            }
        }

        public static PlatformCell Quanmin
        {
            get
            {
                return new PlatformCell
                {
                    Id = 7,
                    Name = "Quanmin",
                    Alias = "全民"
                };
            }
        }

        public static PlatformCell Huomao
        {
            get
            {
                return new PlatformCell
                {
                    Id = 8,
                    Name = "Huomao",
                    Alias = "火猫"
                };
            }
        }

        /// <summary>
        /// The Name is "QQ.Live", not the property name, so lookups by Name must pass that exact
        /// string to get Id 9.
        /// </summary>
        public static PlatformCell Qie
        {
            get
            {
                return new PlatformCell
                {
                    Id = 9,
                    Name = "QQ.Live",
                    Alias = "企鹅直播"
                };
            }
        }

        public static PlatformCell Zhangyu
        {
            get
            {
                return new PlatformCell
                {
                    Id = 10,
                    Name = "Zhangyu",
                    Alias = "章鱼"
                };
            }
        }

        /// <summary>
        /// The Name is the digit string "173" and is still compared as text:
        /// GetPlatformCellByPlatformID("173") returns this cell with Id 11, while
        /// GetPlatformCell(173) returns null.
        /// </summary>
        public static PlatformCell Wanmei173
        {
            get
            {
                return new PlatformCell
                {
                    Id = 11,
                    Name = "173",
                    Alias = "妖气山"
                };
            }
        }

        /// <summary>
        /// Name and Alias hold the same text here, and only Name takes part in lookup.
        /// </summary>
        public static PlatformCell CC
        {
            get
            {
                return new PlatformCell
                {
                    Id = 12,
                    Name = "CC",
                    Alias = "CC"
                };
            }
        }

        public static PlatformCell KK
        {
            get
            {
                return new PlatformCell
                {
                    Id = 13,
                    Name = "KK",
                    Alias = "KK"
                };
            }
        }

        public static PlatformCell Momo
        {
            get
            {
                return new PlatformCell
                {
                    Id = 14,
                    Name = "Momo",
                    Alias = "陌陌"
                };
            }
        }

        public static PlatformCell Chushou
        {
            get
            {
                return new PlatformCell
                {
                    Id = 15,
                    Name = "Chushou",
                    Alias = "触手"
                };
            }
        }

        /// <summary>
        /// The Name is "QQ.EGame" with Id 16; this cell and Qie share no Name, so each resolves
        /// separately.
        /// </summary>
        public static PlatformCell QieES
        {
            get
            {
                return new PlatformCell
                {
                    Id = 16,
                    Name = "QQ.EGame",
                    Alias = "企鹅电竞"
                };
            }
        }

        /// <summary>
        /// Id 18; 17 has no platform, so GetPlatformCell(17) returns null.
        /// </summary>
        public static PlatformCell Shiliulianmeng
        {
            get
            {
                return new PlatformCell
                {
                    Id = 18,
                    Name = "Shiliulianmeng",
                    Alias = "石榴联盟"
                };
            }
        }

        public static PlatformCell Yingke
        {
            get
            {
                return new PlatformCell
                {
                    Id = 20,
                    Name = "Yingke",
                    Alias = "映客"
                };
            }
        }

        public static PlatformCell Huajiao
        {
            get
            {
                return new PlatformCell
                {
                    Id = 21,
                    Name = "Huajiao",
                    Alias = "花椒"
                };
            }
        }

        public static PlatformCell Laifeng
        {
            get
            {
                return new PlatformCell
                {
                    Id = 28,
                    Name = "Laifeng",
                    Alias = "来疯"
                };
            }
        }

        public static PlatformCell Dawang
        {
            get
            {
                return new PlatformCell
                {
                    Id = 29,
                    Name = "Dawang",
                    Alias = "大王"
                };
            }
        }

        public static PlatformCell Feiyun
        {
            get
            {
                return new PlatformCell
                {
                    Id = 30,
                    Name = "Feiyun",
                    Alias = "飞云"
                };
            }
        }

        /// <summary>
        /// The Name is "Iqiyi" with a lowercase q, so passing "IQiyi" to the name lookup returns
        /// null because the comparison is case-sensitive.
        /// </summary>
        public static PlatformCell IQiyi
        {
            get
            {
                return new PlatformCell
                {
                    Id = 56,
                    Name = "Iqiyi",
                    Alias = "爱奇艺"
                };
            }
        }

        public static PlatformCell YY
        {
            get
            {
                return new PlatformCell
                {
                    Id = 57,
                    Name = "YY",
                    Alias = "YY"
                };
            }
        }

        public static PlatformCell Shihou
        {
            get
            {
                return new PlatformCell
                {
                    Id = 58,
                    Name = "Shihou",
                    Alias = "狮吼"
                };
            }
        }

        public static PlatformCell Meipai
        {
            get
            {
                return new PlatformCell
                {
                    Id = 59,
                    Name = "Meipai",
                    Alias = "美拍"
                };
            }
        }

        public static PlatformCell YiliaoV
        {
            get
            {
                return new PlatformCell
                {
                    Id = 102,
                    Name = "YiliaoV",
                    Alias = "医疗V"
                };
            }
        }

        public static PlatformCell Yizhibo
        {
            get
            {
                return new PlatformCell
                {
                    Id = 103,
                    Name = "Yizhibo",
                    Alias = "一直播"
                };
            }
        }

        /// <summary>
        /// The Name is "PandaXingyan" with Id 501; "Panda" resolves to the separate Panda cell with
        /// Id 5.
        /// </summary>
        public static PlatformCell PandaXy
        {
            get
            {
                return new PlatformCell
                {
                    Id = 501,
                    Name = "PandaXingyan",
                    Alias = "熊猫星颜"
                };
            }
        }

        /// <summary>
        /// Id 801 is the largest Id in the table and is handled by its own case.
        /// </summary>
        public static PlatformCell Twitch
        {
            get
            {
                return new PlatformCell
                {
                    Id = 801,
                    Name = "Twitch",
                    Alias = "Twitch"
                };
            }
        }


        /// <summary>
        /// Id 31 follows Feiyun's 30 in numbering even though this property is declared after
        /// Twitch, and "Momo" and "MomoClient" resolve to different cells.
        /// </summary>
        public static PlatformCell MomoClient
        {
            get
            {
                return new PlatformCell
                {
                    Id = 31,
                    Name = "MomoClient",
                    Alias = "陌陌开播器版"
                };
            }
        }

        public static PlatformCell Now
        {
            get
            {
                return new PlatformCell
                {
                    Id = 32,
                    Name = "Now",
                    Alias = "Now直播"
                };
            }
        }

        /// <summary>
        /// Id 33 is the highest in the 31 to 33 group; 34 through 55 are not assigned.
        /// </summary>
        public static PlatformCell Kuaishou
        {
            get
            {
                return new PlatformCell
                {
                    Id = 33,
                    Name = "Kuaishou",
                    Alias = "快手"
                };
            }
        }
    }
}

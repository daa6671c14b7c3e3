/*
 * Pairs each platform entry in PlatformsMapping with an icon for the dialog. Every static property
 * builds a PlatformCellExtention that copies Id, Name and Alias from the PlatformsMapping member
 * of the same name. It then adds an Icon, which is a WPF pack URI to an image resource inside the
 * CalabashDialog assembly. The Platforms dictionary collects all 33 of these entries under their
 * Name, so callers can look a platform up by display name. Adding a platform means adding a
 * property here and adding a matching line to Platforms.
 */
namespace Calabash.Dialog.Model
{
    using Calabash.Dialog.Conf;
    using GalriVia.Model.Protocol;
    using System.Collections.Generic;

    public class PlatformsMappingExtention
    {
        /// <summary>
        /// Each read of this property builds a new object. Two reads return distinct instances, so
        /// changing one does not affect the other or the value stored in Platforms. The Icon string
        /// is a pack URI of the form "/Assembly;component/path". It resolves only while the image
        /// is compiled as a resource of the CalabashDialog assembly at exactly that folder and file
        /// name, including the "PlatfromLogo" folder spelling.
        /// </summary>
        public static PlatformCellExtention Douyu
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Douyu.Id, Name = PlatformsMapping.Douyu.Name, Alias = PlatformsMapping.Douyu.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_douyu.png" };
            }
        }

        /// <summary>
        /// A separate entry with its own Id, Name and Alias taken from PlatformsMapping.DouyuSea,
        /// and its own icon file. Its Name must differ from Douyu's, or building Platforms fails.
        /// </summary>
        public static PlatformCellExtention DouyuSea
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.DouyuSea.Id, Name = PlatformsMapping.DouyuSea.Name, Alias = PlatformsMapping.DouyuSea.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_douyu_overseas.png" };
            }
        }

        public static PlatformCellExtention Huya
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Huya.Id, Name = PlatformsMapping.Huya.Name, Alias = PlatformsMapping.Huya.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_huya.png" };
            }
        }

        public static PlatformCellExtention Longzhu
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Longzhu.Id, Name = PlatformsMapping.Longzhu.Name, Alias = PlatformsMapping.Longzhu.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_longzhu.png" };
            }
        }

        public static PlatformCellExtention Zhanqi
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Zhanqi.Id, Name = PlatformsMapping.Zhanqi.Name, Alias = PlatformsMapping.Zhanqi.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_zhanqi.png" };
            }
        }

        /// <summary>
        /// Panda and PandaXy are separate entries. This one uses a .png icon, while PandaXy points
        /// to a .jpg, so each path must match its file's actual extension.
        /// </summary>
        public static PlatformCellExtention Panda
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Panda.Id, Name = PlatformsMapping.Panda.Name, Alias = PlatformsMapping.Panda.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_panda.png" };
            }
        }

        public static PlatformCellExtention Bilibili
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Bilibili.Id, Name = PlatformsMapping.Bilibili.Name, Alias = PlatformsMapping.Bilibili.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_bilibili.png" };
            }
        }

        public static PlatformCellExtention Quanmin
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Quanmin.Id, Name = PlatformsMapping.Quanmin.Name, Alias = PlatformsMapping.Quanmin.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_quanmin.png" };
            }
        }

        public static PlatformCellExtention Huomao
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Huomao.Id, Name = PlatformsMapping.Huomao.Name, Alias = PlatformsMapping.Huomao.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_huomao.png" };
            }
        }

        /// <summary>
        /// Qie and QieES come from separate PlatformsMapping members and use separate icon files.
        /// </summary>
        public static PlatformCellExtention Qie
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Qie.Id, Name = PlatformsMapping.Qie.Name, Alias = PlatformsMapping.Qie.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_qie.png" };
            }
        }

        public static PlatformCellExtention Zhangyu
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Zhangyu.Id, Name = PlatformsMapping.Zhangyu.Name, Alias = PlatformsMapping.Zhangyu.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_zhangyu.png" };
            }
        }

        /// <summary>
        /// The icon file name here does not repeat the property name, so it cannot be derived from
        /// the property. It has to be kept in step with the image resource by hand.
        /// </summary>
        public static PlatformCellExtention Wanmei173
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Wanmei173.Id, Name = PlatformsMapping.Wanmei173.Name, Alias = PlatformsMapping.Wanmei173.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_173.png" };
            }
        }

        public static PlatformCellExtention CC
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.CC.Id, Name = PlatformsMapping.CC.Name, Alias = PlatformsMapping.CC.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_cc.png" };
            }
        }

        public static PlatformCellExtention KK
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.KK.Id, Name = PlatformsMapping.KK.Name, Alias = PlatformsMapping.KK.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_kk.png" };
            }
        }

        /// <summary>
        /// Momo and MomoClient are separate entries, each with its own icon. Both are keys in
        /// Platforms, so their Names must differ.
        /// </summary>
        public static PlatformCellExtention Momo
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Momo.Id, Name = PlatformsMapping.Momo.Name, Alias = PlatformsMapping.Momo.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_momo.png" };
            }
        }

        public static PlatformCellExtention Chushou
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Chushou.Id, Name = PlatformsMapping.Chushou.Name, Alias = PlatformsMapping.Chushou.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_chushou.png"};
            }
        }

        public static PlatformCellExtention QieES
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.QieES.Id, Name = PlatformsMapping.QieES.Name, Alias = PlatformsMapping.QieES.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_qiees.png" };
            }
        }

        public static PlatformCellExtention Shiliulianmeng
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Shiliulianmeng.Id, Name = PlatformsMapping.Shiliulianmeng.Name, Alias = PlatformsMapping.Shiliulianmeng.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_shiliulianmeng.png" };
            }
        }

        public static PlatformCellExtention Yingke
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Yingke.Id, Name = PlatformsMapping.Yingke.Name, Alias = PlatformsMapping.Yingke.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_yingke.png" };
            }
        }

        public static PlatformCellExtention Huajiao
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Huajiao.Id, Name = PlatformsMapping.Huajiao.Name, Alias = PlatformsMapping.Huajiao.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_huajiao.png" };
            }
        }

        public static PlatformCellExtention Laifeng
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Laifeng.Id, Name = PlatformsMapping.Laifeng.Name, Alias = PlatformsMapping.Laifeng.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_laifeng.png" };
            }
        }

        /// <summary>
        /// This icon is a .jpg rather than a .png. Renaming or re-encoding the image means changing
        /// this string too.
        /// </summary>
        public static PlatformCellExtention Dawang
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Dawang.Id, Name = PlatformsMapping.Dawang.Name, Alias = PlatformsMapping.Dawang.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_dawang.jpg" };
            }
        }

        public static PlatformCellExtention Feiyun
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Feiyun.Id, Name = PlatformsMapping.Feiyun.Name, Alias = PlatformsMapping.Feiyun.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_feiyun.png" };
            }
        }

        public static PlatformCellExtention IQiyi
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.IQiyi.Id, Name = PlatformsMapping.IQiyi.Name, Alias = PlatformsMapping.IQiyi.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_iqiyi.png" };
            }
        }

        public static PlatformCellExtention YY
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.YY.Id, Name = PlatformsMapping.YY.Name, Alias = PlatformsMapping.YY.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_yy.png" };
            }
        }

        public static PlatformCellExtention Shihou
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Shihou.Id, Name = PlatformsMapping.Shihou.Name, Alias = PlatformsMapping.Shihou.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_shihou.png"};
            }
        }

        public static PlatformCellExtention Meipai
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Meipai.Id, Name = PlatformsMapping.Meipai.Name, Alias = PlatformsMapping.Meipai.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_meipai.png" };
            }
        }

        public static PlatformCellExtention YiliaoV
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.YiliaoV.Id, Name = PlatformsMapping.YiliaoV.Name, Alias = PlatformsMapping.YiliaoV.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_yiliaov.png" };
            }
        }

        public static PlatformCellExtention Yizhibo
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Yizhibo.Id, Name = PlatformsMapping.Yizhibo.Name, Alias = PlatformsMapping.Yizhibo.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_yizhibo.png"};
            }
        }

        /// <summary>
        /// The icon file name differs from the property name and is a .jpg. Both details must match
        /// the resource exactly, or the image fails to load at run time.
        /// </summary>
        public static PlatformCellExtention PandaXy
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.PandaXy.Id, Name = PlatformsMapping.PandaXy.Name, Alias = PlatformsMapping.PandaXy.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_pandaxingyan.jpg" };
            }
        }

        public static PlatformCellExtention Twitch
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.Twitch.Id, Name = PlatformsMapping.Twitch.Name, Alias = PlatformsMapping.Twitch.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_twitch.png" };
            }
        }

        public static PlatformCellExtention MomoClient
        {
            get
            {
                return new PlatformCellExtention() { Id = PlatformsMapping.MomoClient.Id, Name = PlatformsMapping.MomoClient.Name, Alias = PlatformsMapping.MomoClient.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_momoclient.png" };
            }
        }

        public static PlatformCellExtention Now
        {
            get
            {
                // The last entry listed in Platforms. A new platform added after it also needs its
                // own line in that initializer.
                return new PlatformCellExtention() { Id = PlatformsMapping.Now.Id, Name = PlatformsMapping.Now.Name, Alias = PlatformsMapping.Now.Alias, Icon = "/CalabashDialog;component/Images/PlatfromLogo/logo_now.png" };
            }
        }

        /// <summary>
        /// Built once when the type is initialized. Each line reads its property twice, once for
        /// the key and once for the value, so the key comes from a separate but identical instance.
        /// Add throws if any two Names are equal, and that error surfaces as a
        /// TypeInitializationException on first use of the class. Keys use the default
        /// case-sensitive string comparer. The field is public and mutable, so callers can change
        /// the shared map.
        /// </summary>
        public static IDictionary<string, PlatformCellExtention> Platforms = new Dictionary<string, PlatformCellExtention>()
        {
            {Douyu.Name,Douyu},
            {DouyuSea.Name,DouyuSea},
            {Huya.Name,Huya},
            {Longzhu.Name,Longzhu},
            {Zhanqi.Name,Zhanqi},
            {Panda.Name,Panda},
            {Bilibili.Name,Bilibili},
            {Quanmin.Name,Quanmin},
            {Huomao.Name,Huomao},
            {Qie.Name,Qie},
            {Zhangyu.Name,Zhangyu},
            {Wanmei173.Name,Wanmei173},
            {CC.Name,CC},
            {KK.Name,KK},
            {Momo.Name,Momo},
            {Chushou.Name,Chushou},
            {QieES.Name,QieES},
            {Shiliulianmeng.Name,Shiliulianmeng},
            {Yingke.Name,Yingke},
            {Huajiao.Name,Huajiao},
            {Laifeng.Name,Laifeng},
            {Dawang.Name,Dawang},
            {Feiyun.Name,Feiyun},
            {IQiyi.Name,IQiyi},
            {YY.Name,YY},
            {Shihou.Name,Shihou},
            {Meipai.Name,Meipai},
            {YiliaoV.Name,YiliaoV},
            {Yizhibo.Name,Yizhibo},
            {PandaXy.Name,PandaXy},
            {Twitch.Name,Twitch},
            {MomoClient.Name,MomoClient},
            {Now.Name,Now}
        };
    }
}

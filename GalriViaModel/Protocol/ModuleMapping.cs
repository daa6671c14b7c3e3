/*
 * Describes the program's modules as ModuleBlock records and resolves a module from either its
 * name or its process name. Every property getter builds and returns a new ModuleBlock on each
 * read, so two reads give separate objects that differ by reference, and changing one leaves later
 * reads untouched. The two lookup methods switch over literal strings that repeat the values set
 * in the getters, so an edited Name or ProcessName must be edited in the matching case label too.
 * Both lookups fall back to the Daemon block instead of returning null. All members are instance
 * members, so callers need a ModuleMapping object.
 */
namespace GalriVia.Model.Protocol
{
    public class ModuleMapping
    {
        /// <summary>
        /// Ids are 100 here and 101 for Watch, then 110 through 122 for the remaining blocks in
        /// declaration order, with no two blocks sharing an Id.
        /// </summary>
        public ModuleBlock UpdateController
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 100,
                    Name = "UpdateController",
                    Alias = "模块中枢",
                    ProcessName = "LanlerixServiceUpdate"
                };
            }
        }

        public ModuleBlock Watch
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 101,
                    Name = "Watch",
                    Alias = "模块守护进程",
                    ProcessName = "LanlerixWatchService"
                };
            }
        }

        /// <summary>
        /// Daemon is also the fallback result of both lookup methods, so its values come back for
        /// any input they do not recognize.
        /// </summary>
        public ModuleBlock Daemon
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 110,
                    Name = "Daemon",
                    Alias = "弹幕协议模块",
                    ProcessName = "Lanlerix.Daemon"
                };
            }
        }

        public ModuleBlock GameCapture
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 111,
                    Name = "GameCapture",
                    Alias = "全屏弹幕协议模块",
                    ProcessName = "Lanlerix.GameCapture"
                };
            }
        }

        /// <summary>
        /// Hot, AccountFramework, ViewMiddleware and PluginStarter use the same text for Name and
        /// ProcessName, so that text resolves to the same block through either lookup method.
        /// </summary>
        public ModuleBlock Hot
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 112,
                    Name = "Hot",
                    Alias = "热键中枢模块",
                    ProcessName = "Hot"
                };
            }
        }

        public ModuleBlock AccountFramework
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 113,
                    Name = "AccountFramework",
                    Alias = "积分管理中枢模块",
                    ProcessName = "AccountFramework"
                };
            }
        }

        /// <summary>
        /// CEF47 and the browser, ViewProHostPlugin and ViewProHostEnvir blocks have an empty
        /// ProcessName, so GetModuleBlockByProcessName has no case for them; passing an empty
        /// string there returns Daemon instead.
        /// </summary>
        public ModuleBlock CEF47
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 114,
                    Name = "CEF47",
                    Alias = "CEF浏览器模块",
                    ProcessName = ""
                };
            }
        }

        public ModuleBlock BrowserClassic
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 115,
                    Name = "BrowserClassic",
                    Alias = "OBSC浏览器源",
                    ProcessName = ""
                };
            }
        }

        public ModuleBlock BrowserStudio
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 116,
                    Name = "BrowserStudio",
                    Alias = "OBSS浏览器源",
                    ProcessName = ""
                };
            }
        }

        public ModuleBlock ViewMiddleware
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 117,
                    Name = "ViewMiddleware",
                    Alias = "显示控制中间件",
                    ProcessName = "ViewMiddleware"
                };
            }
        }

        public ModuleBlock ViewProHostPlugin
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 118,
                    Name = "ViewProHostPlugin",
                    Alias = "显示控制插件-Classic",
                    ProcessName = ""
                };
            }
        }

        public ModuleBlock ViewProHostPlugin_Studio
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 119,
                    Name = "ViewProHostPlugin_Studio",
                    Alias = "显示控制插件-Studio",
                    ProcessName = ""
                };
            }
        }

        public ModuleBlock ViewProHostEnvir_Classic
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 120,
                    Name = "ViewProHostEnvir_Classic",
                    Alias = "ViewProHost的OBS_Classic环境",
                    ProcessName = ""
                };
            }
        }

        public ModuleBlock ViewProHostEnvir_Studio
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 121,
                    Name = "ViewProHostEnvir_Studio",
                    Alias = "ViewProHost的OBS_Studio环境",
                    ProcessName = ""
                };
            }
        }

        public ModuleBlock PluginStarter
        {
            get
            {
                return new ModuleBlock
                {
                    Id = 122,
                    Name = "PluginStarter",
                    Alias = "插件启动器",
                    ProcessName = "PluginStarter"
                };
            }
        }





        /// <summary>
        /// Matches moduleName exactly and case-sensitively against each block's Name. Every
        /// property has a case, so any Name read from a block maps back to that block. Anything
        /// else, including null or a differently cased name, falls to the default, so a caller
        /// cannot tell an unknown name from a real request for Daemon. Example: "Hot" returns Id
        /// 112, while "hot" returns the Daemon block with Id 110.
        /// </summary>
        public ModuleBlock GetModuleBlockByModuleName(string moduleName)
        {
            ModuleBlock block = null;
            switch (moduleName)
            {
                case "UpdateController":
                    block = this.UpdateController;
                    break;
                case "Watch":
                    block = this.Watch;
                    break;
                case "Daemon":
                    block = this.Daemon;
                    break;
                case "GameCapture":
                    block = this.GameCapture;
                    break;
                case "Hot":
                    block = this.Hot;
                    break;
                case "AccountFramework":
                    block = this.AccountFramework;
                    break;
                case "CEF47":
                    block = this.CEF47;
                    break;
                case "BrowserClassic":
                    block = this.BrowserClassic;
                    break;
                case "BrowserStudio":
                    block = this.BrowserStudio;
                    break;
                case "ViewMiddleware":
                    block = this.ViewMiddleware;
                    break;
                case "ViewProHostPlugin":
                    block = this.ViewProHostPlugin;
                    break;
                case "ViewProHostPlugin_Studio":
                    block = this.ViewProHostPlugin_Studio;
                    break;
                case "ViewProHostEnvir_Classic":
                    block = this.ViewProHostEnvir_Classic;
                    break;
                case "ViewProHostEnvir_Studio":
                    block = this.ViewProHostEnvir_Studio;
                    break;
                case "PluginStarter":
                    block = this.PluginStarter;
                    break;
                // Unknown input yields Daemon, so the initial null in block is never what this
                // method returns.
                default:
                    block = this.Daemon;
                    break;
            }
            return block;
        }


        /// <summary>
        /// Maps a process name to its block with exact, case-sensitive matching. Only the eight
        /// blocks whose ProcessName is non-empty have cases; every other input, null and the empty
        /// string included, returns Daemon. Example: "Hot" returns the Hot block with Id 112, while
        /// "HOT" falls through and returns Id 110.
        /// </summary>
        public ModuleBlock GetModuleBlockByProcessName(string processName)
        {
            ModuleBlock block = null;

            switch (processName)
            {
                case "LanlerixServiceUpdate":
                    block = this.UpdateController;
                    break;
                case "LanlerixWatchService":
                    block = this.Watch;
                    break;
                case "Lanlerix.Daemon":
                    block = this.Daemon;
                    break;
                case "Lanlerix.GameCapture":
                    block = this.GameCapture;
                    break;
                case "Hot":
                    block = this.Hot;
                    break;
                case "AccountFramework":
                    block = this.AccountFramework;
                    break;
                case "ViewMiddleware":
                    block = this.ViewMiddleware;
                    break;
                case "PluginStarter":
                    block = this.PluginStarter;
                    break;
                default:
                    block = Daemon;
                    break;
            }

            return block;
        }
    }
}

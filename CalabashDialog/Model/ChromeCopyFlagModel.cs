/*
 * Persists one boolean flag, Copyed, as JSON in a fixed file under the application data directory.
 * The constructor makes sure the folder exists, Deserialize() loads the stored value into this
 * instance, and Save() writes the current value back, so callers construct, load, read or change
 * the flag, then save.
 */
using GalriVia.Model.Serialize;
using GalriVia;
using System.IO;

namespace Calabash.Dialog.Model
{
    class ChromeCopyFlagModel : IJsonSerialize
    {
        /// <summary>
        /// CreateFloder builds this file's folder path separately, so the two paths must be changed
        /// together.
        /// </summary>
        private static readonly string PATH = Path.Combine(DirectoryBLL.ApplicationDataDirectory, "Calabash", "DanmuPro", "ChromeCopy", "CopyFlag.json");
        public ChromeCopyFlagModel()
        {
            this.CreateFloder();
        }
        private void CreateFloder()
        {
            DirectoryBLL.CreateFolder(Path.Combine(DirectoryBLL.ApplicationDataDirectory, "Calabash", "DanmuPro", "ChromeCopy"), FileAttributes.Normal);
        }
        public bool Copyed { get; set; }
        public string Serialize()
        {
            return SerializeJson<ChromeCopyFlagModel>.ConvertJson(this);
        }

        public void Deserialize(string text)
        {
           
        }
        /// <summary>
        /// When the file text is empty or cannot be turned into an object, Copyed keeps its current
        /// value, which is false on a new instance.
        /// </summary>
        public void Deserialize()
        {
            string contents = FileIO.ReadFromFile(ChromeCopyFlagModel.PATH, false);
            if (string.IsNullOrEmpty(contents))
            {
                return;
            }
            ChromeCopyFlagModel converted = GalriVia.SerializeJson<ChromeCopyFlagModel>.Instance(contents);
            if (null == converted)
            {
                return;
            }
            this.Copyed = converted.Copyed;
        }

        public void Save()
        {
            FileIO.Write2File(PATH, this.Serialize(), false);
        }
    }
}

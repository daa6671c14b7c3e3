/*
 * Holds three OBSPath groups, OBSClassical, OBSStudio and OtherClassical, each with an x86 and an
 * x64 directory string, and inherits its JSON handling from JsonSerialize. The groups are exposed
 * through getters only, and the constructor creates any group still null after the base
 * constructor has run, so a new instance hands out OBSPath objects whose strings are null.
 */
using GalriVia.Model.Serialize;
using GalriVia;
using System;

namespace Calabash.Dialog.Model
{
    public class OBSDirectoryList : JsonSerialize {
        public class OBSPath {
            public String x86 { get; set; }
            public String x64 { get; set; }
        }

        private OBSPath _obsClassical;
        private OBSPath _obsStudio;
        private OBSPath _otherClassical;

        public OBSPath OBSClassical
        {
            get
            {
                return this._obsClassical;
            }
        }

        public OBSPath OBSStudio
        {
            get
            {
                return this._obsStudio;
            }
        }

        public OBSPath OtherClassical
        {
            get
            {
                return this._otherClassical;
            }
        }

        public OBSDirectoryList() : base() {
            if (null == this._obsClassical) {
                this._obsClassical = new OBSPath();
            }
            if (null == this._obsStudio) {
                this._obsStudio = new OBSPath();
            }
            if (null == this._otherClassical)
            {
                this._otherClassical = new OBSPath();
            }
        }
    }
}

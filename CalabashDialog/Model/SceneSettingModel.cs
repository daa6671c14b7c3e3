/*
 * Serializable scene settings: a list of scenes, lookups for the selected one, and a record of
 * room numbers typed in per platform.
 */
namespace Calabash.Dialog.Model
{
    using GalriVia;
    using System;
    using System.Collections.Generic;

    public class SceneSettingModel : GalriVia.Model.Serialize.JsonSerialize
    {
        #region SceneElements

        private List<SceneElement> _scenes;

        /// <summary>
        /// There is no setter, so callers add to or edit this single list in place rather than
        /// replacing it.
        /// </summary>
        public List<SceneElement> Scenes
        {
            get
            {
                return _scenes;
            }
        }

        public SceneSettingModel()
        {
            if (this._scenes == null)
            {
                this._scenes = new List<SceneElement>();
            }
        }

        /// <summary>
        /// 获取被选择的场景清单，如果没有场景处于选择
        /// 状态是会返回　null.
        /// </summary>
        /// <returns></returns>
        public SceneElement SelectedSceneElement()
        {
            if (Scenes == null)
            {
                return null;
            }
            SceneElement activeElement = null;
            // If several scenes are marked Selected, only the first in list order is returned.
            foreach (var cell in Scenes)
            {
                if (cell.Selected)
                {
                    activeElement = cell;
                    break;
                }
            }
            return activeElement;
        }


        /// <summary>
        /// Returns null both when no scene is selected and when the selected scene's Guid is null.
        /// Callers cannot tell these two cases apart.
        /// </summary>
        public string SelectedGuid()
        {
            var element = this.SelectedSceneElement();
            if (element != null)
            {
                return element.Guid;
            }
            return null;
        }

        /// <summary>
        /// 获取被选择的场景名字，如果没有被选择则返回null
        /// </summary>
        public string SelectSceneName()
        {
            var element = this.SelectedSceneElement();
            if (element != null)
            {
                return element.Title;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// 对之前输入的房间号进行一个简单的记录。
        /// A Mapping（平台，房间号）
        /// </summary>
        public PlatformAndRoomNumberRecord TypeInRecord { get; set; }

        /// <summary>
        /// Maps a platform string to the list of room numbers entered for it. Neither TypeInRecord
        /// nor its dictionary is created here, so either can be null.
        /// </summary>
        public class PlatformAndRoomNumberRecord
        {
            public Dictionary<String, List<String>> PlatformAndRoomNumberDic { get; set; }
        }
    }
}

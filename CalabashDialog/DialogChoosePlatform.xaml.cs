using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Calabash.Dialog.Model;
using Calabash.Dialog.ViewModel;
using Calabash.Dialog.Widget;
using GalriVia.Model.Protocol;

namespace Calabash.Dialog
{
    /// <summary>
    /// 场景与平台选择：每个场景一个标签页；为选中的场景选择平台和房间，确定后保存到该场景并记入历史
    /// </summary>
    public partial class DialogChoosePlatform : Window
    {
        private PlatformCellExtention _platform;

        public DialogChoosePlatform()
        {
            this.InitializeComponent();
            this.DataContext = new SceneChooseViewModel();
            this.SceneSetting = new SceneSettingModel();
            this.History = new PlatformHistory();
        }

        public SceneSettingModel SceneSetting { get; set; }

        public PlatformHistory History { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (var platform in PlatformsMappingExtention.Platforms.Values)
            {
                PlatformBlock block = new PlatformBlock { Platform = platform };
                block.Picked += this.PlatformBlock_Picked;
                this.PlatformWrapPanel.Children.Add(block);
            }
            foreach (var scene in this.SceneSetting.Scenes)
            {
                this.AddSceneTab(scene);
            }
            if (this.SceneSetting.Scenes.Count == 0)
            {
                this.AddNewScene();
            }
            else
            {
                this.SelectScene(this.SceneSetting.SelectedGuid() ?? this.SceneSetting.Scenes[0].Guid);
            }
        }

        /// <summary>
        /// 新建一个场景，选中它，并在“+”之前加入它的标签页
        /// </summary>
        public void AddNewScene()
        {
            SceneElement scene = new SceneElement
            {
                Guid = Guid.NewGuid().ToString(),
                Title = "场景" + (this.SceneSetting.Scenes.Count + 1)
            };
            this.SceneSetting.Scenes.Add(scene);
            this.AddSceneTab(scene);
            this.SelectScene(scene.Guid);
        }

        public void RemoveSceneByGuid(string guid)
        {
            this.SceneSetting.Scenes.RemoveAll(scene => scene.Guid == guid);
            TabItem tab = this.FindSceneTab(guid);
            if (tab != null)
            {
                this.SceneTabControl.Items.Remove(tab);
            }
            if (this.SceneSetting.SelectedSceneElement() == null && this.SceneSetting.Scenes.Count > 0)
            {
                this.SelectScene(this.SceneSetting.Scenes[0].Guid);
            }
        }

        private void AddSceneTab(SceneElement scene)
        {
            TabItem tab = new TabItem
            {
                Header = scene.Title,
                Tag = scene.Guid,
                Template = (ControlTemplate)this.FindResource("SceneTabTemplate")
            };
            this.SceneTabControl.Items.Insert(this.SceneTabControl.Items.IndexOf(this.AddSceneTabItem), tab);
        }

        private void SelectScene(string guid)
        {
            this.SceneTabControl.SelectedItem = this.FindSceneTab(guid);
        }

        private TabItem FindSceneTab(string guid)
        {
            return this.SceneTabControl.Items.OfType<TabItem>().FirstOrDefault(item => guid.Equals(item.Tag));
        }

        private void SceneTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem tab = this.SceneTabControl.SelectedItem as TabItem;
            if (tab == null || tab == this.AddSceneTabItem)
            {
                return;
            }
            foreach (var scene in this.SceneSetting.Scenes)
            {
                scene.Selected = scene.Guid.Equals(tab.Tag);
            }
            UniqueRoom room = this.SceneSetting.SelectedSceneElement().UniqueRoom;
            PlatformCellExtention platform = null;
            if (room != null)
            {
                PlatformsMappingExtention.Platforms.TryGetValue(room.PlatformId, out platform);
            }
            this.ShowPlatform(platform);
            this.RoomTextBox.Text = room == null ? "" : room.RoomName;
        }

        private void PlatformBlock_Picked(object sender, RoutedEventArgs e)
        {
            PlatformCellExtention platform = this.PlatformWrapPanel.Children.OfType<PlatformBlock>().First(block => block.PlatformRadioButton == sender).Platform;
            // ShowPlatform checks the shown platform's block itself; that check needs no second pass.
            if (platform != this._platform)
            {
                this.ShowPlatform(platform);
            }
        }

        /// <summary>
        /// 显示平台的连接提示和它的房间历史
        /// </summary>
        private void ShowPlatform(PlatformCellExtention platform)
        {
            this._platform = platform;
            foreach (PlatformBlock block in this.PlatformWrapPanel.Children)
            {
                block.PlatformRadioButton.IsChecked = platform != null && block.Platform.Name == platform.Name;
            }
            this.ConnectTipTextBlock.Text = platform == null ? "" : PlatformConnectTipMapping.Instance().FindTipByPlatformId(platform.Name);
            this.RoomHistoryWrapPanel.Children.Clear();
            RoomHistory history;
            if (platform == null || !this.History.History.TryGetValue(platform.Name, out history))
            {
                return;
            }
            foreach (string roomName in history.RoomList)
            {
                RoomLabel label = new RoomLabel { Text = roomName };
                label.OnClick += () => this.RoomTextBox.Text = roomName;
                label.OnRemove += () =>
                {
                    this.History.Remove(new UniqueRoom(platform.Name, roomName));
                    this.RoomHistoryWrapPanel.Children.Remove(label);
                };
                this.RoomHistoryWrapPanel.Children.Add(label);
            }
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            SceneElement scene = this.SceneSetting.SelectedSceneElement();
            string roomName = this.RoomTextBox.Text.Trim();
            if (scene == null || this._platform == null || roomName.Length == 0)
            {
                return;
            }
            scene.UniqueRoom = new UniqueRoom(this._platform.Name, roomName);
            this.History.Add(scene.UniqueRoom);
            this.Close();
        }
    }
}

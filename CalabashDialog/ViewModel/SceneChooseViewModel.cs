/*
 * Provides two Prism commands, SceneRemove and AddNewScene, whose parameter is the TextBlock
 * inside a tab header template. Each command walks up from that TextBlock through a fixed chain of
 * parents, checking the type at every step, until it reaches the DialogChoosePlatform. It then
 * calls RemoveSceneByGuid or AddNewScene on it. A parent that is missing or of another type makes
 * the command return quietly, so the walk must match the XAML layout exactly; changing that layout
 * without changing this chain silently disables the commands.
 */
using System;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Commands;
using Calabash.Dialog;

namespace Calabash.Dialog.ViewModel
{
    public class SceneChooseViewModel
    {
        public SceneChooseViewModel()
        {
        }
        /// <summary>
        /// A new command is built on every read, and its parameter is expected to be the clicked
        /// TextBlock from a tab header.
        /// </summary>
        public ICommand SceneRemove
        {
            get
            {
                return new DelegateCommand<object>(delegate(object obj)
                {
                    // The expected chain is TextBlock, Grid, Border, Grid as the header template's
                    // root, then TabItem, TabControl, Grid, StackPanel, three more Grids, and
                    // finally DialogChoosePlatform.
                    TextBlock sender = obj as TextBlock;
                    if (null == sender.Parent || false == sender.Parent is Grid)
                    {
                        return;
                    }
                    Grid templateGrid = sender.Parent as Grid;
                    if (null == templateGrid.Parent || false == templateGrid.Parent is Border)
                    {
                        return;
                    }
                    Border tabBorder = templateGrid.Parent as Border;
                    if (null == tabBorder.Parent || false == tabBorder.Parent is Grid)
                    {
                        return;
                    }
                    Grid templateRoot = tabBorder.Parent as Grid;
                    // Elements inside a control template reach the control that applied the
                    // template through TemplatedParent, which is why this step differs from the
                    // Parent checks around it.
                    if (null == templateRoot.TemplatedParent || false == templateRoot.TemplatedParent is TabItem)
                    {
                        return;
                    }
                    TabItem tabItem = templateRoot.TemplatedParent as TabItem;
                    if (null == tabItem.Parent || false == tabItem.Parent is TabControl)
                    {
                        return;
                    }
                    TabControl tabControl = tabItem.Parent as TabControl;
                    // Removal is refused unless the TabControl holds at least three items. With 3
                    // items the walk continues; with 2 it returns and nothing is removed.
                    if (null == tabControl || null == tabControl.Items || 2 >= tabControl.Items.Count)
                    {
                        return;
                    }
                    if (null == tabControl.Parent || false == tabControl.Parent is Grid)
                    {
                        return;
                    }
                    // The next levels are the layout around the tab control: the Grid holding it,
                    // a StackPanel, and Grids up to the dialog root.
                    Grid tabControlGrid = tabControl.Parent as Grid;
                    if (null == tabControlGrid.Parent || false == tabControlGrid.Parent is StackPanel)
                    {
                        return;
                    }
                    StackPanel stackPanel = tabControlGrid.Parent as StackPanel;
                    if (null == stackPanel.Parent || false == stackPanel.Parent is Grid)
                    {
                        return;
                    }
                    Grid contentGrid = stackPanel.Parent as Grid;
                    if (null == contentGrid.Parent || false == contentGrid.Parent is Grid)
                    {
                        return;
                    }
                    Grid marginGrid = contentGrid.Parent as Grid;
                    if (null == marginGrid.Parent || false == marginGrid.Parent is Grid)
                    {
                        return;
                    }
                    Grid rootGrid = marginGrid.Parent as Grid;
                    // The last parent must be the DialogChoosePlatform itself, so this chain only
                    // works while the tab control sits directly inside that dialog's content
                    // grids.
                    if (null == rootGrid.Parent || false == rootGrid.Parent is DialogChoosePlatform)
                    {
                        return;
                    }
                    DialogChoosePlatform dialog = rootGrid.Parent as DialogChoosePlatform;
                    if (null == dialog)
                    {
                        return;
                    }
                    // The TabItem's Tag is passed as the scene's guid string, so every scene tab
                    // must carry a non-null Tag.
                    dialog.RemoveSceneByGuid(tabItem.Tag.ToString());
                });
            }
        }
        /// <summary>
        /// AddNewScene follows the same walk as SceneRemove and expects the same TextBlock
        /// parameter.
        /// </summary>
        public ICommand AddNewScene
        {
            get
            {
                return new DelegateCommand<object>(delegate(object obj)
                {
                    TextBlock sender = obj as TextBlock;
                    if (null == sender.Parent || false == sender.Parent is Grid)
                    {
                        return;
                    }
                    Grid templateGrid = sender.Parent as Grid;
                    if (null == templateGrid.Parent || false == templateGrid.Parent is Border)
                    {
                        return;
                    }
                    Border tabBorder = templateGrid.Parent as Border;
                    if (null == tabBorder.Parent || false == tabBorder.Parent is Grid)
                    {
                        return;
                    }
                    Grid templateRoot = tabBorder.Parent as Grid;
                    if (null == templateRoot.TemplatedParent || false == templateRoot.TemplatedParent is TabItem)
                    {
                        return;
                    }
                    TabItem tabItem = templateRoot.TemplatedParent as TabItem;
                    if (null == tabItem.Parent || false == tabItem.Parent is TabControl)
                    {
                        return;
                    }
                    TabControl tabControl = tabItem.Parent as TabControl;
                    // Unlike SceneRemove, this command accepts any item count, including a control
                    // whose only tab is the one clicked.
                    if (null == tabControl || null == tabControl.Items)
                    {
                        return;
                    }
                    if (null == tabControl.Parent || false == tabControl.Parent is Grid)
                    {
                        return;
                    }
                    Grid tabControlGrid = tabControl.Parent as Grid;
                    if (null == tabControlGrid.Parent || false == tabControlGrid.Parent is StackPanel)
                    {
                        return;
                    }
                    StackPanel stackPanel = tabControlGrid.Parent as StackPanel;
                    if (null == stackPanel.Parent || false == stackPanel.Parent is Grid)
                    {
                        return;
                    }
                    Grid contentGrid = stackPanel.Parent as Grid;
                    if (null == contentGrid.Parent || false == contentGrid.Parent is Grid)
                    {
                        return;
                    }
                    Grid marginGrid = contentGrid.Parent as Grid;
                    if (null == marginGrid.Parent || false == marginGrid.Parent is Grid)
                    {
                        return;
                    }
                    Grid rootGrid = marginGrid.Parent as Grid;
                    if (null == rootGrid.Parent || false == rootGrid.Parent is DialogChoosePlatform)
                    {
                        return;
                    }
                    DialogChoosePlatform dialog = rootGrid.Parent as DialogChoosePlatform;
                    if(null == dialog)
                    {
                        return;
                    }
                    // The dialog adds the new scene itself; nothing from the clicked tab is passed
                    // to it.
                    dialog.AddNewScene();
                });
            }
        }
    }
}

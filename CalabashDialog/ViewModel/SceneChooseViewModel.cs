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
        public ICommand SceneRemove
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
                    Grid test = sender.Parent as Grid;
                    if (null == test.Parent || false == test.Parent is Border)
                    {
                        return;
                    }
                    Border test2 = test.Parent as Border;
                    if (null == test2.Parent || false == test2.Parent is Grid)
                    {
                        return;
                    }
                    Grid test3 = test2.Parent as Grid;
                    if (null == test3.TemplatedParent || false == test3.TemplatedParent is TabItem)
                    {
                        return;
                    }
                    TabItem test4 = test3.TemplatedParent as TabItem;
                    if (null == test4.Parent || false == test4.Parent is TabControl)
                    {
                        return;
                    }
                    TabControl test5 = test4.Parent as TabControl;
                    if (null == test5 || null == test5.Items || 2 >= test5.Items.Count)
                    {
                        return;
                    }
                    if (null == test5.Parent || false == test5.Parent is Grid)
                    {
                        return;
                    }
                    Grid test6 = test5.Parent as Grid;
                    if (null == test6.Parent || false == test6.Parent is StackPanel)
                    {
                        return;
                    }
                    StackPanel test7 = test6.Parent as StackPanel;
                    if (null == test7.Parent || false == test7.Parent is Grid)
                    {
                        return;
                    }
                    Grid test8 = test7.Parent as Grid;
                    if (null == test8.Parent || false == test8.Parent is Grid)
                    {
                        return;
                    }
                    Grid test9 = test8.Parent as Grid;
                    if (null == test9.Parent || false == test9.Parent is Grid)
                    {
                        return;
                    }
                    Grid test10 = test9.Parent as Grid;
                    if (null == test10.Parent || false == test10.Parent is DialogChoosePlatform)
                    {
                        return;
                    }
                    DialogChoosePlatform test11 = test10.Parent as DialogChoosePlatform;
                    if (null == test11)
                    {
                        return;
                    }
                    test11.RemoveSceneByGuid(test4.Tag.ToString());
                });
            }
        }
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
                    Grid test = sender.Parent as Grid;
                    if (null == test.Parent || false == test.Parent is Border)
                    {
                        return;
                    }
                    Border test2 = test.Parent as Border;
                    if (null == test2.Parent || false == test2.Parent is Grid)
                    {
                        return;
                    }
                    Grid test3 = test2.Parent as Grid;
                    if (null == test3.TemplatedParent || false == test3.TemplatedParent is TabItem)
                    {
                        return;
                    }
                    TabItem test4 = test3.TemplatedParent as TabItem;
                    if (null == test4.Parent || false == test4.Parent is TabControl)
                    {
                        return;
                    }
                    TabControl test5 = test4.Parent as TabControl;
                    if (null == test5 || null == test5.Items)
                    {
                        return;
                    }
                    if (null == test5.Parent || false == test5.Parent is Grid)
                    {
                        return;
                    }
                    Grid test6 = test5.Parent as Grid;
                    if (null == test6.Parent || false == test6.Parent is StackPanel)
                    {
                        return;
                    }
                    StackPanel test7 = test6.Parent as StackPanel;
                    if (null == test7.Parent || false == test7.Parent is Grid)
                    {
                        return;
                    }
                    Grid test8 = test7.Parent as Grid;
                    if (null == test8.Parent || false == test8.Parent is Grid)
                    {
                        return;
                    }
                    Grid test9 = test8.Parent as Grid;
                    if (null == test9.Parent || false == test9.Parent is Grid)
                    {
                        return;
                    }
                    Grid test10 = test9.Parent as Grid;
                    if (null == test10.Parent || false == test10.Parent is DialogChoosePlatform)
                    {
                        return;
                    }
                    DialogChoosePlatform test11 = test10.Parent as DialogChoosePlatform;
                    if(null == test11)
                    {
                        return;
                    }
                    test11.AddNewScene();
                });
            }
        }
    }
}

/*
 * Static helpers that fill, extend and prune a WPF ComboBox from IComboBoxContent entries. Each
 * entry becomes a ComboBoxItem that shows Key as its Content and carries Value in its Tag.
 * ComboBoxRemove finds items again by comparing both fields, so Content and Tag must stay as
 * ComboBoxSet and ComboBoxAdd stored them. A null combo box or source makes any of the three calls
 * return without touching the control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace Calabash.Dialog.BLL
{
    public class ComboBoxBLL
    {
        public ComboBoxBLL()
        {
        }

        /// <summary>
        /// 更新 ComboBox 的列表项目
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="sourceList"></param>
        public static void ComboBoxSet(
            System.Windows.Controls.ComboBox comboBox,
            IList<IComboBoxContent> sourceList)
        {
            // When either argument is null, the existing items are kept unchanged rather than
            // cleared.
            if (sourceList == null || comboBox == null)
            {
                return;
            }
            // Clearing first makes the list match sourceList exactly and in the same order, with
            // no leftovers from an earlier call.
            comboBox.Items.Clear();
            for (int i = 0; i < sourceList.Count; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = sourceList[i].Key;
                item.Tag = sourceList[i].Value;
                // No focus rectangle on the items.
                item.FocusVisualStyle = null;
                comboBox.Items.Add(item);
            }
        }

        /// <summary>
        /// 在 ComboBox 中增加一个选项
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="item"></param>
        public static void ComboBoxAdd(ComboBox comboBox, IComboBoxContent item)
        {
            if (comboBox == null || item == null)
            {
                return;
            }
            ComboBoxItem appendItem = new ComboBoxItem();
            appendItem.Content = item.Key;
            appendItem.Tag = item.Value;
            // Unlike ComboBoxSet, this item keeps its default focus visual, because
            // FocusVisualStyle is not reset here.
            comboBox.Items.Add(appendItem);
        }

        /// <summary>
        /// 从 ComboBox 中删除一个选项
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="item"></param>
        public static void ComboBoxRemove(ComboBox comboBox, IComboBoxContent item)
        {
            if (comboBox == null || item == null)
            {
                return;
            }
            // Iterating over a copied list lets Items.Remove run inside the loop without
            // invalidating the enumeration. Every item whose Content equals item.Key and whose Tag
            // equals item.Value is removed, not just the first one.
            foreach (object subItem in comboBox.Items.Cast<object>().ToList())
            {
                ComboBoxItem thisItem = subItem as ComboBoxItem;
                if (thisItem.Content.Equals(item.Key) && thisItem.Tag.Equals(item.Value))
                {
                    comboBox.Items.Remove(thisItem);
                }
            }
        }
    }
}

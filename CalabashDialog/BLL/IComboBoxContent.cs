namespace Calabash.Dialog.BLL
{
    /// <summary>
    /// ComboBox 选项：Key 是显示的文字，Value 存在选项的 Tag 里；由调用方实现
    /// </summary>
    public interface IComboBoxContent
    {
        string Key { get; }

        object Value { get; }
    }
}

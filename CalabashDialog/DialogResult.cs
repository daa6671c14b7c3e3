namespace Calabash.Dialog
{
    public enum DialogResult
    {
        Confirm,
        Cancel
    }
}

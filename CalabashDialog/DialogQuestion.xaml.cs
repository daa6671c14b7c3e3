using System;
using System.Windows;

namespace Calabash.Dialog
{
    /// <summary>
    /// 提问对话框：两个按钮，选择后调用 OnChosen 再关闭
    /// </summary>
    public partial class DialogQuestion : Window
    {
        public DialogQuestion()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 问题文字
        /// </summary>
        public new string Content
        {
            get { return this.QuestionTextBlock.Text; }
            set { this.QuestionTextBlock.Text = value; }
        }

        /// <summary>
        /// 确定、取消两个按钮的文字
        /// </summary>
        public Tuple<string, string> ButtonCouple
        {
            set
            {
                this.ConfirmButton.Content = value.Item1;
                this.CancelButton.Content = value.Item2;
            }
        }

        public Action<DialogResult> OnChosen { get; set; }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            this.Choose(Calabash.Dialog.DialogResult.Confirm);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Choose(Calabash.Dialog.DialogResult.Cancel);
        }

        private void Choose(DialogResult result)
        {
            this.OnChosen?.Invoke(result);
            this.Close();
        }
    }
}

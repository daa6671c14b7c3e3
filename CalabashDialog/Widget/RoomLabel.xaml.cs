/*
 * A clickable label with a remove button whose look switches between a selected style and an
 * unselected style. The text, colour, size and weight setters store the value and push it straight
 * to the inner TextBlock. Selected drives Stylee, which swaps the button styles on the dispatcher.
 * The control reports clicks, removal and selection through three parameterless events and does
 * not act on them itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Calabash.Dialog.Widget
{
    public partial class RoomLabel : UserControl
    {
        internal delegate void Click();
        internal delegate void Remove();
        internal delegate void MenuSelected();

        internal event Click OnClick;
        internal event Remove OnRemove;
        internal event MenuSelected OnSelected;

        /// <summary>
        /// These defaults are returned by the getters until a setter runs. The constructor does not
        /// push them to the TextBlock, which shows its XAML values in the meantime.
        /// </summary>
        private string _text = "";
        private string _textForeground = "#FF6E6E6E";
        private int _textFontSize = 12;
        private FontWeight _fontWeight = FontWeights.Normal;
        /// <summary>
        /// Resource key of the outer button's style in the selected state; it is read only when the
        /// deferred style change runs.
        /// </summary>
        private string _radiusStyle = "RadiusButtonStyle_blue";
        private string _style = "";
        private bool _selected = false;

        public RoomLabel()
        {
            this.InitializeComponent();
        }
        internal string Text
        {
            get { return this._text; }
            set
            {
                this._text = value;
                this.SubMenuContentTextBlock.Text = this._text;
            }
        }

        internal string TextForeground
        {
            get { return this._textForeground; }
            set
            {
                this._textForeground = value;
                // The string goes through ColorConverter, so it must be a form WPF parses, such as
                // #AARRGGBB hex; other text throws.
                this.SubMenuContentTextBlock.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this._textForeground));
            }
        }

        internal int TextFontSize
        {
            get
            {
                return this._textFontSize;
            }
            set
            {
                this._textFontSize = value;
                this.SubMenuContentTextBlock.FontSize = this._textFontSize;
            }
        }

        internal FontWeight TextFontWeight
        {
            get
            {
                return this._fontWeight;
            }
            set
            {
                this._fontWeight = value;
                this.SubMenuContentTextBlock.FontWeight = this._fontWeight;
            }
        }

        public string RadiusStyle
        {
            get
            {
                return this._radiusStyle;
            }
            set
            {
                this._radiusStyle = value;
            }
        }

        public string Stylee
        {
            get
            {
                return this._style;
            }
            set
            {
                this._style = value;
                // Matching ignores case. Any value other than selected or un_selected is stored
                // but changes nothing on screen.
                if (this._style.ToLower().Equals("selected"))
                {
                    // The style swap is queued on the dispatcher, so it applies after this setter
                    // returns and uses RadiusStyle as it is at that moment. FindResource throws if
                    // a key is missing from the resources in reach.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        this.SubMenuOutButton.Style = this.FindResource(this.RadiusStyle) as Style;
                        this.TextForeground = "#FFFFFFFF";
                        this.SubMenuRemoveButton.Style = this.FindResource("XRadiusButtonStyle_click") as Style;
                    }));
                }
                else if (this._style.ToLower().Equals("un_selected"))
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        this.SubMenuOutButton.Style = this.FindResource("RadiusButtonStyle_nx") as Style;
                        this.TextForeground = "#FF6E6E6E";
                        this.SubMenuRemoveButton.Style = this.FindResource("XRadiusButtonStyle") as Style;
                    }));
                }
            }
        }

        internal bool Selected
        {
            get
            {
                return this._selected;
            }
            set
            {
                this._selected = value;
                // The style is always re-applied, even when the value is unchanged.
                this.Stylee = this._selected ? "selected" : "un_selected";
                // OnSelected fires on every set to true, including repeated ones, and never on
                // false.
                if (value && null != this.OnSelected)
                {
                    this.OnSelected();
                }
            }
        }

        private void SubMenuOutButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.OnClick != null)
            {
                this.OnClick();
            }
        }

        /// <summary>
        /// Removal is left to OnRemove's subscribers; the control itself stays in place.
        /// </summary>
        private void SubMenuRemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (null != this.OnRemove)
            {
                this.OnRemove();
            }
        }

        /// <summary>
        /// Clicking the text acts the same as clicking the outer button.
        /// </summary>
        private void SubMenuContentTextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.OnClick != null)
            {
                this.OnClick();
            }
        }
    }
}

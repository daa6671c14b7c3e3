/*
 * Holds one set of text display options (font, colors, opacities, outline, extents, scrolling and
 * alignment), stores it in an INI section, and converts fonts and colors between WPF controls,
 * Windows Forms dialogs and System.Drawing types. FontSetting keeps its values in private fields
 * that start from public static defaults shared by every instance. SetDefault rewrites those
 * statics, and Load and Reverse fall back to them. Save and Load write and read one key per
 * property in a section named from "font" plus suffix, turning fonts and colors into JSON through
 * WpfFont and WpfColor. WpfFont and WpfColor are stateless static helpers around the WpfFontStyle,
 * Win32FontStyle and WpfColor holders.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace CalabashFont
{
    /// <summary>
    /// The statics below act as a template: instances copy them when constructed and copy them
    /// again in Reverse. The font and color defaults are reference types, so an instance built from
    /// them holds the very same objects as the statics until a property is reassigned. Changing a
    /// member of such an object, for example wpfFont.fontSize, is therefore seen by the statics and
    /// by every other instance still sharing it.
    /// </summary>
    public class FontSetting
    {
        /// <summary>
        /// 当前字体设置的后缀名
        /// </summary>
        public string suffix = "";
        /// <summary>
        /// 默认字体列表
        /// </summary>
        public static WpfFont.WpfFontStyle defaultWpfFont = generateWpfFontStyle(GalriVia.Encrypt.TEXT("Microsoft YaHei"));
        /// <summary>
        /// Black with a one-element custom color array. The three color defaults start as separate
        /// objects, but SetDefault makes them refer to whatever WpfColor objects the passed setting
        /// holds.
        /// </summary>
        public static WpfColor defaultFontColor = new WpfColor(System.Windows.Media.Color.FromRgb(0, 0, 0), new int[1]);
        /// <summary>
        /// These integer opacities are only stored and persisted in this file. Nothing here
        /// converts them to the 0–1 value that GetOpacitySolidColorBrush takes.
        /// </summary>
        public static int defaultTextOpacity = 100;
        public static int defaultScrollSpeed = 0;
        public static int defaultUserScrollSpeed = 50;
        public static bool defaultIsRandomColor = false;
        public static int defaultRandomColorStyle = 0;
        public static int defaultRandomColorFrequence = 0;
        public static bool defaultUnderline = false;
        public static bool defaultVertical = false;
        public static bool defaultIsBackgroundColor = false;
        public static WpfColor defaultBackgroundColor = new WpfColor(System.Windows.Media.Color.FromRgb(0, 0, 0), new int[1]);
        public static int defaultBackgroundAlpha = 100;
        public static bool defaultUseOutline = false;
        public static WpfColor defaultOuterColor = new WpfColor(System.Windows.Media.Color.FromRgb(0, 0, 0), new int[1]);
        public static int defaultOutlineSize = 0;
        public static int defaultOutlineOpacity = 100;
        public static bool defaultUseTextExtents = false;
        /// <summary>
        /// Extent width and height both start at 30 and are kept apart from the font size, which
        /// generateWpfFontStyle sets to 15.
        /// </summary>
        public static int defaultExtendWidth = 30;
        public static int defaultExtendHeight = 30;
        public static bool defaultWrap = false;
        public static bool defaultScrollMode = false;
        public static int defaultAlign = 0;

        /// <summary>
        /// 当前字体设置
        /// </summary>
        private WpfFont.WpfFontStyle _wpfFont = defaultWpfFont;
        /// <summary>
        /// Field initializers run before any constructor body, so these copies are taken from the
        /// statics as they stand at that moment, before any SetDefault call made by the
        /// constructor.
        /// </summary>
        private WpfColor _fontColor = defaultFontColor;
        private int _fontAlpha = defaultTextOpacity;
        private int _fontScroll = defaultScrollSpeed;//设定的滚动速度
        private int _userScrollSpeed = defaultUserScrollSpeed;
        private bool _isRandomColor = defaultIsRandomColor;
        private int _randomColorStyle = defaultRandomColorStyle;
        private int _randomColorFrequence = defaultRandomColorFrequence;

        private bool _underline = defaultUnderline;
        private bool _isVertical = defaultVertical;
        private bool _isBackgroundColor = defaultIsBackgroundColor;
        private WpfColor _backgroundColor = defaultBackgroundColor;
        private int _backgroundAlpha = defaultBackgroundAlpha;

        private bool _isOuterColor = defaultUseOutline;
        private WpfColor _outerColor = defaultOuterColor;
        private int _outerSize = defaultOutlineSize;
        private int _outerAlpha = defaultOutlineOpacity;


        private bool _isExtend = defaultUseTextExtents;
        private int _extendWidth = defaultExtendWidth;
        private int _extendHeight = defaultExtendHeight;
        private bool _isExtendWrap = defaultWrap;
        private bool _isExtendScroll = defaultScrollMode;
        private int _extendAlign = defaultAlign;

        /// <summary>
        /// By the time this body runs, the fields already hold the current defaults. Passing
        /// defaultFontSetting therefore leaves this instance's values as they are and replaces the
        /// shared statics instead, which affects instances created later and any later Reverse or
        /// Load fallback on any instance. Example: new FontSetting("2", s) with s.textOpacity at 60
        /// leaves this.textOpacity at the earlier default (100 at startup), while
        /// defaultTextOpacity becomes 60.
        /// </summary>
        public FontSetting(string suffix, FontSetting defaultFontSetting)
        {
            this.suffix = suffix;
            if (defaultFontSetting != null)
            {
                SetDefault(defaultFontSetting);
            }
        }

        /// <summary>
        /// Writes each property under the section formed by the TEXT result for "font" followed by
        /// suffix, so settings with different suffixes can share one IniFile without colliding.
        /// Fonts and colors go out as JSON strings and the rest as integers or booleans. Returns
        /// false for a null ini; if a write throws, it logs the exception, stops at that write and
        /// returns false.
        /// </summary>
        public bool Save(CalabashIni.IniFile ini)
        {
            try
            {
                if (ini == null)
                    return false;
                // The key names passed here must match the ones Load reads. If a key is renamed on
                // only one side, Load finds nothing under that name and uses the current static
                // default for it.
                ini.WriteString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("wpfFont"), WpfFont.ToSaveJsonString(wpfFont), "UTF-8");
                ini.WriteString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("fontColor"), WpfColor.ToSaveJsonString(fontColor), "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("textOpacity"), textOpacity, "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("scrollSpeed"), scrollSpeed, "UTF-8");
                ini.WriteBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("isRandomColor"), isRandomColor, "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("randomColorStyle"), randomColorStyle, "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("randomColorFrequence"), randomColorFrequence, "UTF-8");
                ini.WriteBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("underline"), underline, "UTF-8");
                ini.WriteBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("vertical"), vertical, "UTF-8");
                ini.WriteBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("isBackgroundColor"), isBackgroundColor, "UTF-8");
                ini.WriteString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("backgroundColor"), WpfColor.ToSaveJsonString(backgroundColor), "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("backgroundOpacity"), backgroundOpacity, "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("scrollSpeed"), scrollSpeed, "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("userScrollSpeed"), userScrollSpeed, "UTF-8");
                ini.WriteBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("useOutline"), useOutline, "UTF-8");
                ini.WriteString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("outlineColor"), WpfColor.ToSaveJsonString(outlineColor), "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("outlineSize"), outlineSize, "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("outlineOpacity"), outlineOpacity, "UTF-8");
                ini.WriteBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("useTextExtents"), useTextExtents, "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("extendWidth"), extendWidth, "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("extendHeight"), extendHeight, "UTF-8");
                ini.WriteBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("wrap"), wrap, "UTF-8");
                ini.WriteBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("scrollMode"), scrollMode, "UTF-8");
                ini.WriteInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("align"), align, "UTF-8");
                return true;
            }
            catch (Exception ex)
            {
                GalriVia.Log.Write(ex, GalriVia.Log.LogType.Error);
                return false;
            }
        }
        /// <summary>
        /// Reads back the keys Save writes, from the section for this suffix. For a font or color
        /// key, a missing or empty string yields the current static default object, shared rather
        /// than copied. Any other string goes to the JSON loaders, which return a fresh
        /// default-constructed object instead of throwing when parsing fails. Integer and boolean
        /// keys pass the current static as the fallback, so after SetDefault a missing key gives
        /// the last default that was set, not the startup value.
        /// </summary>
        public bool Load(CalabashIni.IniFile ini)
        {
            try
            {
                if (ini == null)
                    return false;
                string wpfFontstring = ini.ReadString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("wpfFont"), "", "UTF-8");
                // Example: a missing key gives defaultWpfFont (size 15 and normal weight at
                // startup). Malformed JSON gives an empty WpfFontStyle with a null Family and
                // fontSize 0, whose family and size setTextBlockFont then leaves untouched.
                if (string.IsNullOrEmpty(wpfFontstring))
                {
                    wpfFont = defaultWpfFont;
                }
                else
                {
                    wpfFont = WpfFont.LoadJsonString(wpfFontstring);
                }
                string fontColorstring = ini.ReadString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("fontColor"), "", "UTF-8");
                if (string.IsNullOrEmpty(fontColorstring))
                {
                    fontColor = defaultFontColor;
                }
                else
                {
                    // A string that cannot be parsed yields white with no custom colors, from the
                    // WpfColor parameterless constructor, not the black static default.
                    fontColor = WpfColor.LoadJsonString(ini.ReadString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("fontColor"), "", "UTF-8"));
                }
                textOpacity = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("textOpacity"), defaultTextOpacity, "UTF-8");
                scrollSpeed = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("scrollSpeed"), defaultScrollSpeed, "UTF-8");
                isRandomColor = ini.ReadBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("isRandomColor"), defaultIsRandomColor, "UTF-8");
                randomColorStyle = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("randomColorStyle"), defaultRandomColorStyle, "UTF-8");
                randomColorFrequence = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("randomColorFrequence"), defaultRandomColorFrequence, "UTF-8");
                underline = ini.ReadBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("underline"), defaultUnderline, "UTF-8");
                vertical = ini.ReadBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("vertical"), defaultVertical, "UTF-8");
                isBackgroundColor = ini.ReadBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("isBackgroundColor"), defaultIsBackgroundColor, "UTF-8");
                string backgroundColorstring = ini.ReadString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("backgroundColor"), "", "UTF-8");
                if (string.IsNullOrEmpty(backgroundColorstring))
                {
                    backgroundColor = defaultBackgroundColor;
                }
                else
                {
                    backgroundColor = WpfColor.LoadJsonString(ini.ReadString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("backgroundColor"), "", "UTF-8"));
                }
                // The fallback here is defaultBackgroundAlpha, which SetDefault fills from
                // backgroundOpacity, so the key and the default stay paired.
                backgroundOpacity = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("backgroundOpacity"), defaultBackgroundAlpha, "UTF-8");
                scrollSpeed = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("scrollSpeed"), defaultScrollSpeed, "UTF-8");
                userScrollSpeed = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("userScrollSpeed"), defaultUserScrollSpeed, "UTF-8");
                useOutline = ini.ReadBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("useOutline"), defaultUseOutline, "UTF-8");
                string outlineColorstring = ini.ReadString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("outlineColor"), "", "UTF-8");
                if (string.IsNullOrEmpty(outlineColorstring))
                {
                    outlineColor = defaultOuterColor;
                }
                else
                {
                    outlineColor = WpfColor.LoadJsonString(ini.ReadString(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("outlineColor"), "", "UTF-8"));
                }
                outlineSize = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("outlineSize"), defaultOutlineSize, "UTF-8");
                outlineOpacity = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("outlineOpacity"), defaultOutlineOpacity, "UTF-8");
                useTextExtents = ini.ReadBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("useTextExtents"), defaultUseTextExtents, "UTF-8");
                extendWidth = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("extendWidth"), defaultExtendWidth, "UTF-8");
                extendHeight = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("extendHeight"), defaultExtendHeight, "UTF-8");
                wrap = ini.ReadBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("wrap"), defaultWrap, "UTF-8");
                scrollMode = ini.ReadBool(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("scrollMode"), defaultScrollMode, "UTF-8");
                align = ini.ReadInteger(GalriVia.Encrypt.TEXT("font") + suffix, GalriVia.Encrypt.TEXT("align"), defaultAlign, "UTF-8");
                return true;
            }
            catch (Exception ex)
            {
                GalriVia.Log.Write(ex, GalriVia.Log.LogType.Error);
                return false;
            }
        }
        /// <summary>
        /// Restores each property from the current statics, which equal the startup values only if
        /// SetDefault has never run. These are reference assignments, so afterwards this instance
        /// shares the default font and color objects with the statics.
        /// </summary>
        public bool Reverse()
        {
            try
            {
                wpfFont = defaultWpfFont;
                fontColor = defaultFontColor;
                textOpacity = defaultTextOpacity;
                scrollSpeed = defaultScrollSpeed;
                isRandomColor = defaultIsRandomColor;
                randomColorStyle = defaultRandomColorStyle;
                randomColorFrequence = defaultRandomColorFrequence;
                underline = defaultUnderline;
                vertical = defaultVertical;
                isBackgroundColor = defaultIsBackgroundColor;
                backgroundColor = defaultBackgroundColor;
                backgroundOpacity = defaultBackgroundAlpha;
                scrollSpeed = defaultScrollSpeed;
                userScrollSpeed = defaultUserScrollSpeed;
                useOutline = defaultUseOutline;
                outlineColor = defaultOuterColor;
                outlineSize = defaultOutlineSize;
                outlineOpacity = defaultOutlineOpacity;
                useTextExtents = defaultUseTextExtents;
                extendWidth = defaultExtendWidth;
                extendHeight = defaultExtendHeight;
                wrap = defaultWrap;
                scrollMode = defaultScrollMode;
                align = defaultAlign;
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Copies each property of fontSetting into the static defaults, changing the template for
        /// all instances at once while no instance's current values change. The font and color
        /// objects are shared by reference, so later edits to members of fontSetting.wpfFont or its
        /// colors also alter the defaults. A null fontSetting throws on the first read, before any
        /// static is touched, and is reported as false.
        /// </summary>
        public bool SetDefault(FontSetting fontSetting)
        {
            try
            {
                defaultWpfFont = fontSetting.wpfFont;
                defaultFontColor = fontSetting.fontColor;
                defaultTextOpacity = fontSetting.textOpacity;
                defaultScrollSpeed = fontSetting.scrollSpeed;
                defaultIsRandomColor = fontSetting.isRandomColor;
                defaultRandomColorStyle = fontSetting.randomColorStyle;
                defaultRandomColorFrequence = fontSetting.randomColorFrequence;
                defaultUnderline = fontSetting.underline;
                defaultVertical = fontSetting.vertical;
                defaultIsBackgroundColor = fontSetting.isBackgroundColor;
                defaultBackgroundColor = fontSetting.backgroundColor;
                defaultBackgroundAlpha = fontSetting.backgroundOpacity;
                defaultScrollSpeed = fontSetting.scrollSpeed;
                defaultUserScrollSpeed = fontSetting.userScrollSpeed;
                defaultUseOutline = fontSetting.useOutline;
                defaultOuterColor = fontSetting.outlineColor;
                defaultOutlineSize = fontSetting.outlineSize;
                defaultOutlineOpacity = fontSetting.outlineOpacity;
                defaultUseTextExtents = fontSetting.useTextExtents;
                defaultExtendWidth = fontSetting.extendWidth;
                defaultExtendHeight = fontSetting.extendHeight;
                defaultWrap = fontSetting.wrap;
                defaultScrollMode = fontSetting.scrollMode;
                defaultAlign = fontSetting.align;
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Builds a style with the given family, size 15 and normal weight. Style, FontColor and
        /// TDC keep their type defaults, so TDC is null and FontColor has all four channels at 0,
        /// alpha included; Convert2Win32Font carries that zero alpha over.
        /// </summary>
        public static WpfFont.WpfFontStyle generateWpfFontStyle(string familyName)
        {
            return new WpfFont.WpfFontStyle()
            {
                Family = new System.Windows.Media.FontFamily(familyName),
                fontSize = 15,
                Weight = FontWeights.Normal
            };
        }
        /// <summary>
        /// 字体及各项操作
        /// </summary>
        public WpfFont.WpfFontStyle wpfFont { get => _wpfFont; set => _wpfFont = value; }
        public WpfColor fontColor { get => _fontColor; set => _fontColor = value; }
        public int textOpacity { get => _fontAlpha; set => _fontAlpha = value; }
        public int scrollSpeed { get => _fontScroll; set => _fontScroll = value; }
        public int userScrollSpeed { get => _userScrollSpeed; set => _userScrollSpeed = value; }
        public bool isRandomColor { get => _isRandomColor; set => _isRandomColor = value; }
        public int randomColorStyle { get => _randomColorStyle; set => _randomColorStyle = value; }
        public int randomColorFrequence { get => _randomColorFrequence; set => _randomColorFrequence = value; }
        public bool underline { get => _underline; set => _underline = value; }
        public bool vertical { get => _isVertical; set => _isVertical = value; }
        public bool isBackgroundColor { get => _isBackgroundColor; set => _isBackgroundColor = value; }
        public WpfColor backgroundColor { get => _backgroundColor; set => _backgroundColor = value; }
        public int backgroundOpacity { get => _backgroundAlpha; set => _backgroundAlpha = value; }
        public bool useOutline { get => _isOuterColor; set => _isOuterColor = value; }
        public WpfColor outlineColor { get => _outerColor; set => _outerColor = value; }
        public int outlineSize { get => _outerSize; set => _outerSize = value; }
        public int outlineOpacity { get => _outerAlpha; set => _outerAlpha = value; }
        public bool useTextExtents { get => _isExtend; set => _isExtend = value; }
        public int extendWidth { get => _extendWidth; set => _extendWidth = value; }
        public int extendHeight { get => _extendHeight; set => _extendHeight = value; }
        public bool wrap { get => _isExtendWrap; set => _isExtendWrap = value; }
        public bool scrollMode { get => _isExtendScroll; set => _isExtendScroll = value; }
        public int align { get => _extendAlign; set => _extendAlign = value; }
        /// <summary>
        /// 字体转为Json字符串
        /// </summary>
        public string ToJson()
        {
            // Newtonsoft serializes public instance members, so the output holds suffix and the
            // public properties but none of the static defaults.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

    }
    /// <summary>
    /// Only static methods and two nested holder types. No instance of WpfFont is ever needed.
    /// </summary>
    public class WpfFont
    {
        /// <summary>
        /// 将字体序列化为字符串
        /// </summary>
        public static string ToSaveJsonString(WpfFont.WpfFontStyle w)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(w);
        }
        /// <summary>
        /// 将字符串解析为字体
        /// </summary>
        public static WpfFont.WpfFontStyle LoadJsonString(string json)
        {
            // An empty string returns an empty style rather than null, and so does any
            // deserialization exception, so Load gets a non-null object in both cases.
            if (string.IsNullOrEmpty(json))
                return new WpfFontStyle();
            try
            {
                Newtonsoft.Json.JsonSerializer jsonSerializer = new Newtonsoft.Json.JsonSerializer();
                System.IO.StringReader sr = new System.IO.StringReader(json);
                // The cast yields the deserialized object, and the JSON literal null deserializes
                // to null, which is passed straight back.
                return jsonSerializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(CalabashFont.WpfFont.WpfFontStyle)) as CalabashFont.WpfFont.WpfFontStyle;
            }
            catch
            {
                return new WpfFontStyle();
            }

        }
        /// <summary>
        /// 为按钮等文本标签赋字体
        /// </summary>
        public static void setContentControlFont(System.Windows.Controls.ContentControl c, WpfFont.WpfFontStyle font)
        {
            // A null font leaves the control as it is, and c must be non-null whenever font is. A
            // missing Family falls back to a fixed family name. fontSize is applied only when
            // positive, so the zero size of an empty style keeps the control's current size. Style
            // and weight are always applied, while TDC and FontColor are not used here.
            if (font != null)
            {
                if (font.Family == null)
                {
                    c.FontFamily = new System.Windows.Media.FontFamily("Microsoft YaHei");

                }
                else
                {
                    c.FontFamily = font.Family;
                }
                if (font.fontSize > 0)
                {
                    c.FontSize = font.fontSize;
                }
                c.FontStyle = font.Style;
                c.FontWeight = font.Weight;
            }
        }
        /// <summary>
        /// 为主窗口赋字体
        /// </summary>
        public static void setTextBlockFont(System.Windows.Controls.TextBlock c, WpfFont.WpfFontStyle font)
        {
            // Unlike setContentControlFont, a null Family leaves the TextBlock's family unchanged
            // instead of applying a fallback. Decorations are copied whenever TDC is non-null, and
            // FontColor is not applied.
            if (font == null || c == null)
                return;
            if (font.Family != null)
            {
                c.FontFamily = font.Family;
            }
            if (font.fontSize > 0)
            {
                c.FontSize = font.fontSize;
            }
            if (font.Style != null)
            {
                c.FontStyle = font.Style;
            }
            if (font.Weight != null)
            {
                c.FontWeight = font.Weight;
            }
            if (font.TDC != null)
                c.TextDecorations = font.TDC;
        }
        /// <summary>
        /// 将自定义的WpfFont转换为win32下的Font
        /// </summary>
        public static Win32FontStyle Convert2Win32Font(WpfFont.WpfFontStyle _wpfFont)
        {
            // Null input returns an empty Win32FontStyle: null Family, size 0, Regular style and
            // an empty color. Example: a Bold weight, Italic style and TDC holding Baseline give
            // Bold | Italic | Underline. Weights other than exactly FontWeights.Bold, such as
            // SemiBold, add no Bold flag.
            Win32FontStyle win32Font = new Win32FontStyle();
            if (_wpfFont != null)
            {
                // The fallback family is written into the caller's _wpfFont, so the caller's
                // object keeps it after this call returns.
                if (_wpfFont.Family == null || _wpfFont.Family.Source == null)//检查当前字体是不是为空
                {
                    _wpfFont.Family = new System.Windows.Media.FontFamily("Microsoft YaHei");
                }
                // The System.Drawing.FontFamily constructor throws ArgumentException for a family
                // that is not installed. That exception is not caught here.
                win32Font.Family = new System.Drawing.FontFamily(_wpfFont.Family.Source);


                // The double size is narrowed to float and not checked, so a size of 0 from an
                // empty style is carried over as 0.
                win32Font.Size = (float)_wpfFont.fontSize;
                win32Font.FontColor = System.Drawing.Color.FromArgb(_wpfFont.FontColor.A, _wpfFont.FontColor.R, _wpfFont.FontColor.G, _wpfFont.FontColor.B);

                // A new Win32FontStyle starts at Regular (0), so this assignment and the later |=
                // steps build the flag combination.
                if (_wpfFont.Weight == FontWeights.Bold)
                {
                    win32Font.Style = System.Drawing.FontStyle.Bold;
                }

                if (_wpfFont.Style == FontStyles.Italic)
                {
                    win32Font.Style |= System.Drawing.FontStyle.Italic;
                }

                // Only entries matching the Strikethrough and Baseline decorations set flags.
                // Baseline maps to Underline, the inverse of Convert2WpfFont, so an underline
                // survives a round trip.
                if (_wpfFont.TDC != null && _wpfFont.TDC.Count > 0)
                {
                    foreach (var t in _wpfFont.TDC)
                    {
                        if (t == TextDecorations.Strikethrough[0])
                        {
                            win32Font.Style |= System.Drawing.FontStyle.Strikeout;
                        }
                        if (t == TextDecorations.Baseline[0])
                        {
                            win32Font.Style |= System.Drawing.FontStyle.Underline;
                        }
                    }
                }
            }
            return win32Font;
        }
        /// <summary>
        /// 将win32下的Font转换为自定义的WpfFont
        /// </summary>
        public static WpfFont.WpfFontStyle Convert2WpfFont(WpfFont.Win32FontStyle _win32Font)
        {
            // Null input gives an empty WpfFontStyle, and a non-null _win32Font must have a
            // non-null Family. Regular (0) gives normal style and weight with an empty decoration
            // collection; any other value is decoded flag by flag. Example: Bold | Underline
            // (value 5) sets a Bold weight, leaves Style at its default and builds TDC from the
            // Baseline decoration.
            WpfFont.WpfFontStyle font = new WpfFont.WpfFontStyle();
            if (_win32Font != null)
            {
                font.Family = new System.Windows.Media.FontFamily(_win32Font.Family.Name);
                font.FontColor = System.Windows.Media.Color.FromArgb(_win32Font.FontColor.A, _win32Font.FontColor.R, _win32Font.FontColor.G, _win32Font.FontColor.B);
                font.fontSize = _win32Font.Size;
                switch (_win32Font.Style)
                {
                    case System.Drawing.FontStyle.Regular:
                        {
                            font.Style = FontStyles.Normal;
                            font.Weight = FontWeights.Normal;
                            font.TDC = new TextDecorationCollection();
                            break;
                        }
                    default:
                        {
                            if ((_win32Font.Style & System.Drawing.FontStyle.Italic) != 0)
                            {
                                font.Style = FontStyles.Italic;
                            }
                            if ((_win32Font.Style & System.Drawing.FontStyle.Bold) != 0)
                            {
                                font.Weight = FontWeights.Bold;
                            }
                            // A new collection is built on each call, so the returned style shares
                            // no decorations with any other font.
                            TextDecorationCollection tc = new TextDecorationCollection();
                            if ((_win32Font.Style & System.Drawing.FontStyle.Strikeout) != 0)
                            {
                                // This overload adds the entries of the static Strikethrough
                                // collection into tc.
                                tc.Add(TextDecorations.Strikethrough);
                            }
                            if ((_win32Font.Style & System.Drawing.FontStyle.Underline) != 0)
                            {
                                tc.Add(TextDecorations.Baseline);
                            }
                            font.TDC = tc;
                            break;
                        }
                }
            }
            return font;
        }
        /// <summary>
        /// 获取字体对话框的字体
        /// </summary>
        public static Win32FontStyle GetWin32Font(System.Windows.Forms.FontDialog _dialog)
        {
            // The dialog keeps its color separately from its Font, so both are read here; family,
            // size and style come from the Font.
            if (_dialog != null)
            {
                return new Win32FontStyle()
                {
                    FontColor = _dialog.Color,
                    Family = _dialog.Font.FontFamily,
                    Size = _dialog.Font.Size,
                    Style = _dialog.Font.Style
                };
            }
            else
            {
                throw new ArgumentNullException("Win32AndWpfFontStyle.GetWin32Font(FontDialog)");
            }
        }
        /// <summary>
        /// 为字体对话框赋字体
        /// </summary>
        public static void SetWin32Font(System.Windows.Forms.FontDialog _dialog, Win32FontStyle _win32Font)
        {
            // Neither argument is checked, and _win32Font.Family must be non-null for the
            // System.Drawing.Font constructor to succeed.
            _dialog.Font = new System.Drawing.Font(_win32Font.Family, _win32Font.Size, _win32Font.Style);
            _dialog.Color = _win32Font.FontColor;
        }
        /// <summary>
        /// 获取主窗口的字体
        /// </summary>
        public static WpfFontStyle GetWpfFont(System.Windows.Controls.TextBox _textBox)
        {
            // Foreground must be a SolidColorBrush, or the cast throws InvalidCastException.
            // Family and TDC are taken by reference from the text box, not copied.
            if (_textBox != null)
            {
                return new WpfFontStyle()
                {
                    Family = _textBox.FontFamily,
                    FontColor = ((SolidColorBrush)_textBox.Foreground).Color,
                    fontSize = _textBox.FontSize,
                    Style = _textBox.FontStyle,
                    Weight = _textBox.FontWeight,
                    TDC = _textBox.TextDecorations
                };
            }
            else
            {
                throw new ArgumentNullException("Win32AndWpfFontStyle.GetWpfFont(TextBox)");
            }
        }
        /// <summary>
        /// 为主窗口赋字体
        /// </summary>
        public static void SetWpfFont(System.Windows.Controls.TextBox _textBox, CalabashFont.WpfFont.WpfFontStyle _wpfFont)
        {
            // Unlike setTextBlockFont, every member is applied without checks, so the style should
            // be fully populated, for example by GetWpfFont. Each call creates a new foreground
            // brush from FontColor.
            _textBox.FontSize = _wpfFont.fontSize;
            _textBox.FontFamily = _wpfFont.Family;
            _textBox.FontStyle = _wpfFont.Style;
            _textBox.FontWeight = _wpfFont.Weight;
            _textBox.TextDecorations = _wpfFont.TDC;
            _textBox.Foreground = new SolidColorBrush(_wpfFont.FontColor);
        }
        /// <summary>
        /// win32下字体结构类
        /// </summary>
        public class Win32FontStyle
        {
            /// <summary>
            /// These members mirror what GetWin32Font reads from a FontDialog: family, size and
            /// style from its Font, and its separate Color.
            /// </summary>
            public System.Drawing.FontFamily Family { get; set; }
            public float Size { get; set; }
            public System.Drawing.FontStyle Style { get; set; }
            public System.Drawing.Color FontColor { get; set; }
        }
        /// <summary>
        /// 在WPF下的字体
        /// </summary>
        public class WpfFontStyle
        {
            /// <summary>
            /// These public properties are what ToSaveJsonString writes and LoadJsonString reads
            /// back.
            /// </summary>
            public System.Windows.Media.FontFamily Family { get; set; }
            /// <summary>
            /// setContentControlFont and setTextBlockFont treat a non-positive fontSize as unset
            /// and keep the control's current size.
            /// </summary>
            public double fontSize { get; set; }
            public System.Windows.Media.Color FontColor { get; set; }
            public System.Windows.FontStyle Style { get; set; }
            public System.Windows.FontWeight Weight { get; set; }
            public System.Windows.TextDecorationCollection TDC { get; set; }
            public bool Underline { get; set; }
            public bool Strikethrough { get; set; }
        }
    }
    /// <summary>
    /// WpfColor结构体便于存储颜色而已
    /// </summary>
    public class WpfColor
    {
        /// <summary>
        /// customColors is handed to ColorDialog.CustomColors and color is the selected color. Both
        /// are public fields, which is what Newtonsoft writes in ToSaveJsonString.
        /// </summary>
        public int[] customColors;
        public System.Windows.Media.Color color;
        /// <summary>
        /// White with an empty custom color list. This is also what LoadJsonString returns for
        /// empty or unparseable input.
        /// </summary>
        public WpfColor()
        {
            customColors = new int[] { };
            color = System.Windows.Media.Color.FromRgb(255, 255, 255);
        }
        public WpfColor(System.Windows.Media.Color color)
        {
            customColors = new int[] { };
            this.color = color;
        }
        /// <summary>
        /// The array reference is stored as given, without a copy. Null is accepted, and
        /// generateColorDialog checks for it before using it.
        /// </summary>
        public WpfColor(System.Windows.Media.Color color, int[] customColors)
        {
            this.customColors = customColors;
            this.color = color;
        }
        /// <summary>
        /// 用于序列化颜色
        /// </summary>
        public static string ToSaveJsonString(WpfColor w)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(w);
        }
        /// <summary>
        /// 将序列化的颜色解析出来
        /// </summary>
        public static WpfColor LoadJsonString(string json)
        {
            // Empty input and parse failures both return white instead of null. The JSON literal
            // null, however, deserializes to null and is returned as is.
            if (string.IsNullOrEmpty(json))
                return new WpfColor();
            try
            {
                Newtonsoft.Json.JsonSerializer jsonSerializer = new Newtonsoft.Json.JsonSerializer();
                System.IO.StringReader sr = new System.IO.StringReader(json);
                return jsonSerializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(CalabashFont.WpfColor)) as CalabashFont.WpfColor;
            }
            catch
            {
                return new WpfColor();
            }
        }
        /// <summary>
        /// 将WpfColor颜色转为画刷
        /// </summary>
        public static System.Windows.Media.SolidColorBrush Convert2SolidColorBrush(Color c)
        {
            return new System.Windows.Media.SolidColorBrush() { Color = c };
        }
        /// <summary>
        /// Opacity is the brush's own 0–1 multiplier, applied on top of the alpha already in c.
        /// </summary>
        public static System.Windows.Media.SolidColorBrush GetOpacitySolidColorBrush(Color c, double opacity)
        {
            return new System.Windows.Media.SolidColorBrush() { Color = c, Opacity = opacity };
        }
        /// <summary>
        /// 将wpf颜色转为绘图颜色
        /// </summary>
        public static System.Drawing.Color Convert2DrawingColor(Color c)
        {
            // Copies the channels one for one, alpha included. Convrt2WpfColor below does the
            // reverse, so a round trip keeps all four values.
            return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
        }
        public static Color Convrt2WpfColor(System.Drawing.Color c)
        {
            return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }
        /// <summary>
        /// 快捷生成wpfColor
        /// </summary>
        public static Color generateWpfColor(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }
        /// <summary>
        /// 为颜色对话框赋初值
        /// </summary>
        public static WpfColor generateColorDialog(WpfColor settingColor, System.Windows.Shapes.Rectangle preview)
        {
            // Opens a modal dialog seeded with settingColor's color and custom colors. On OK it
            // fills preview with a new brush and returns a new WpfColor holding the chosen color
            // and the dialog's custom colors. Any other result returns null and leaves preview
            // untouched. settingColor must be non-null, and preview must be non-null when OK is
            // chosen.
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
            colorDialog.FullOpen = true;
            WpfColor newcolor = new WpfColor();
            newcolor.customColors = settingColor.customColors;
            newcolor.color = settingColor.color;
            // A null list skips the setter, so the dialog keeps its own custom colors.
            if (newcolor.customColors != null)
                colorDialog.CustomColors = newcolor.customColors;
            colorDialog.Color = Convert2DrawingColor(newcolor.color);
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush();
                brush.Color = Convrt2WpfColor(colorDialog.Color);
                preview.Fill = brush;
                newcolor.color = Convrt2WpfColor(colorDialog.Color);
                // Replaces the array that newcolor briefly shared with settingColor.
                // settingColor's own fields are never reassigned in this method.
                newcolor.customColors = colorDialog.CustomColors;
                return newcolor;
            }
            return null;
        }
    }
}

// Stand-in for DevExpress WinForms (DevExpress.Utils), written from the project's calls: appearance and format
// settings, image collections and tool tips, kept as plain values that the stand-in controls apply to their
// WinForms base controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindowsLogo }

    /// <summary>How a value is turned into text: a .NET format string applied by FormatType.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;

        public string GetDisplayText(object value)
        {
            if (value == null) return string.Empty;
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is IFormattable f)
                return f.ToString(FormatString, null);
            return value.ToString();
        }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
        public bool UseBorderColor { get; set; }
    }

    /// <summary>Colors and font of a control part; Changed tells the owning control to apply them.</summary>
    public class AppearanceObject
    {
        Font font; Color backColor = Color.Empty, foreColor = Color.Empty;
        public event EventHandler Changed;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Font Font { get => font; set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BorderColor { get; set; }
        public Image Image { get; set; }
        public Image DisabledImage { get; set; }
        public Image HoverImage { get; set; }
        public Image PressedImage { get; set; }
        public int FontSizeDelta { get; set; }
        public FontStyle FontStyleDelta { get; set; }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
        public Font GetFont() => font ?? Control.DefaultFont;

        /// <summary>The text layout of TextOptions as a StringFormat.</summary>
        public StringFormat GetStringFormat()
        {
            var f = new StringFormat();
            f.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            f.LineAlignment = TextOptions.VAlignment == VertAlignment.Center ? StringAlignment.Center : TextOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Near;
            if (TextOptions.WordWrap == WordWrap.NoWrap) f.FormatFlags |= StringFormatFlags.NoWrap;
            if (TextOptions.Trimming == Trimming.EllipsisCharacter) f.Trimming = StringTrimming.EllipsisCharacter;
            return f;
        }
        void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>Applies the set values to a WinForms control.</summary>
        internal void ApplyTo(Control c)
        {
            if (font != null) c.Font = font;
            if (!backColor.IsEmpty) c.BackColor = backColor;
            if (!foreColor.IsEmpty) c.ForeColor = foreColor;
        }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    /// <summary>A list of images addressed by index, as an ImageList keeps them.</summary>
    public class ImageCollection : Component
    {
        readonly ImageList list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageList.ImageCollection Images => list.Images;
        public Size ImageSize { get => list.ImageSize; set => list.ImageSize = value; }
        public ImageList ImageList => list;
        public void AddImage(Image image) => list.Images.Add(image);
        public void AddImage(Image image, string name) => list.Images.Add(name, image);
    }

    /// <summary>Tool tips of controls, through a WinForms ToolTip.</summary>
    public class ToolTipController : Component
    {
        readonly ToolTip tip = new ToolTip();
        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }
        public void SetToolTip(Control control, string text) => tip.SetToolTip(control, text);
        public void SetTitle(Control control, string title) => tip.ToolTipTitle = title;
        public void SetToolTipIconType(Control control, ToolTipIconType type)
            => tip.ToolTipIcon = type == ToolTipIconType.Error ? ToolTipIcon.Error : type == ToolTipIconType.Warning || type == ToolTipIconType.Exclamation ? ToolTipIcon.Warning
             : type == ToolTipIconType.Information || type == ToolTipIconType.Asterisk ? ToolTipIcon.Info : ToolTipIcon.None;
        public void SetAllowHtmlText(Control control, DefaultBoolean allow) { }
        protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
    }

    public class SuperToolTip
    {
        public List<ToolTipItem> Items { get; } = new List<ToolTipItem>();
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>A vector image; the stand-in keeps it only as a value (WinForms draws the bitmaps).</summary>
    public class SvgImage { }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>What shows the context menus of editors (the bar manager).</summary>
    public interface IDXMenuManager { }

    /// <summary>A control that a drop-down button can show (a popup menu or a popup container).</summary>
    public interface IDXDropDownControl { }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Brushes and pens by color, kept until disposed.</summary>
    public class GraphicsCache : IDisposable
    {
        readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();
        readonly Dictionary<Color, Pen> pens = new Dictionary<Color, Pen>();
        public SolidBrush GetSolidBrush(Color color) => brushes.TryGetValue(color, out SolidBrush b) ? b : brushes[color] = new SolidBrush(color);
        public Pen GetPen(Color color) => pens.TryGetValue(color, out Pen p) ? p : pens[color] = new Pen(color);
        public void Dispose() { foreach (SolidBrush b in brushes.Values) b.Dispose(); foreach (Pen p in pens.Values) p.Dispose(); }
    }

    public class XPaint
    {
        public void FillRectangle(Graphics g, Brush brush, Rectangle r) => g.FillRectangle(brush, r);
        public void DrawRectangle(Graphics g, Pen pen, Rectangle r) => g.DrawRectangle(pen, r);
    }

    /// <summary>What an editor painter draws with.</summary>
    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(object viewInfo, GraphicsCache cache, Rectangle bounds, Graphics graphics) { ViewInfo = viewInfo; Cache = cache; Bounds = bounds; Graphics = graphics; }
        public object ViewInfo { get; }
        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public Graphics Graphics { get; }
        public XPaint Paint { get; } = new XPaint();
    }
}

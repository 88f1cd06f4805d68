// Stand-in for Xceed.Wpf.Toolkit, written from the project's calls: BusyIndicator lays a message over its content
// while IsBusy; RichTextBox is the WPF rich text box whose Text is read and written through its TextFormatter (RTF).
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>Shows BusyContent over the (disabled) content while IsBusy is set.</summary>
    [ContentProperty("Content")]
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false, (d, e) => ((BusyIndicator)d).Update()));
        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register("BusyContent", typeof(object), typeof(BusyIndicator), new PropertyMetadata("Please wait...", (d, e) => ((BusyIndicator)d).Update()));

        private readonly ContentPresenter _Content = new ContentPresenter();
        private readonly Border _Overlay = new Border { Background = new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF)), Visibility = Visibility.Collapsed };
        private readonly ContentPresenter _Message = new ContentPresenter { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

        public BusyIndicator()
        {
            _Overlay.Child = _Message;
            Template = new ControlTemplate(typeof(BusyIndicator)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };
            base.Content = new Grid { Children = { _Content, _Overlay } };
        }

        public new object Content { get { return _Content.Content; } set { _Content.Content = value; } }
        public bool IsBusy { get { return (bool)GetValue(IsBusyProperty); } set { SetValue(IsBusyProperty, value); } }
        public object BusyContent { get { return GetValue(BusyContentProperty); } set { SetValue(BusyContentProperty, value); } }

        private void Update()
        {
            _Message.Content = BusyContent;
            _Overlay.Visibility = IsBusy ? Visibility.Visible : Visibility.Collapsed;
            _Content.IsEnabled = !IsBusy;
        }
    }

    public interface ITextFormatter
    {
        string GetText(FlowDocument document);
        void SetText(FlowDocument document, string text);
    }

    public class RtfFormatter : ITextFormatter
    {
        public string GetText(FlowDocument document)
        {
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            using (var stream = new MemoryStream())
            {
                range.Save(stream, DataFormats.Rtf);
                return Encoding.Default.GetString(stream.ToArray());
            }
        }

        public void SetText(FlowDocument document, string text)
        {
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            if (string.IsNullOrEmpty(text)) { range.Text = string.Empty; return; }
            using (var stream = new MemoryStream(Encoding.Default.GetBytes(text)))
                range.Load(stream, DataFormats.Rtf);
        }
    }

    public class PlainTextFormatter : ITextFormatter
    {
        public string GetText(FlowDocument document) => new TextRange(document.ContentStart, document.ContentEnd).Text;
        public void SetText(FlowDocument document, string text) => new TextRange(document.ContentStart, document.ContentEnd).Text = text ?? string.Empty;
    }

    /// <summary>A WPF rich text box whose Text goes through TextFormatter (plain text unless set).</summary>
    /// <summary>A rich text box whose Text (bindable, two-way) is its document in the form of its TextFormatter.</summary>
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RichTextBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RichTextBox)d).ShowText()));

        private ITextFormatter _TextFormatter = new PlainTextFormatter();
        private bool _Updating;

        public ITextFormatter TextFormatter { get { return _TextFormatter; } set { _TextFormatter = value ?? new PlainTextFormatter(); ShowText(); } }
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }

        private void ShowText()
        {
            if (_Updating) return;
            _Updating = true;
            try { TextFormatter.SetText(Document, Text ?? string.Empty); }
            finally { _Updating = false; }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_Updating) return;
            _Updating = true;
            try { SetCurrentValue(TextProperty, TextFormatter.GetText(Document)); }
            finally { _Updating = false; }
        }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid { internal static class NamespaceMarker { } }

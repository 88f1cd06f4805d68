// Stand-in for DevExpress.Xpf.RichEdit and the colour bar item of DevExpress.Xpf.Office.UI, written from the project's
// calls: RichEditControl is the WPF RichTextBox with its document read and written as RTF, plain text and simple
// HTML (paragraphs with bold, italic and underlined runs); the UI commands run the WPF editing commands on the
// control given as parameter.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.RichEdit
{
    public class RichEditControl : RichTextBox
    {
        public event EventHandler RtfTextChanged;

        private TextRange All => new TextRange(Document.ContentStart, Document.ContentEnd);

        public string RtfText
        {
            get { using (var s = new MemoryStream()) { All.Save(s, DataFormats.Rtf); return Encoding.Default.GetString(s.ToArray()); } }
            set { if (string.IsNullOrEmpty(value)) All.Text = string.Empty; else using (var s = new MemoryStream(Encoding.Default.GetBytes(value))) All.Load(s, DataFormats.Rtf); }
        }

        public string Text { get { return All.Text; } set { All.Text = value ?? string.Empty; } }

        public string HtmlText
        {
            get
            {
                var html = new StringBuilder("<html><body>");
                foreach (var paragraph in Document.Blocks.OfType<Paragraph>())
                {
                    html.Append("<p>");
                    foreach (var run in paragraph.Inlines.OfType<Run>())
                    {
                        string text = WebUtility.HtmlEncode(run.Text);
                        if (run.FontWeight == FontWeights.Bold) text = "<b>" + text + "</b>";
                        if (run.FontStyle == FontStyles.Italic) text = "<i>" + text + "</i>";
                        if (run.TextDecorations == TextDecorations.Underline) text = "<u>" + text + "</u>";
                        html.Append(text);
                    }
                    html.Append("</p>");
                }
                return html.Append("</body></html>").ToString();
            }
            set
            {
                Document.Blocks.Clear();
                var body = Regex.Replace(value ?? string.Empty, @"(?is)^.*<body[^>]*>|</body>.*$", string.Empty);
                foreach (var part in Regex.Split(body, @"(?i)</p>|<br\s*/?>"))
                {
                    var paragraph = new Paragraph();
                    foreach (Match m in Regex.Matches(part, @"(?is)(<(b|strong|i|em|u)>)?([^<]+)"))
                    {
                        var run = new Run(WebUtility.HtmlDecode(m.Groups[3].Value));
                        var tag = m.Groups[2].Value.ToLowerInvariant();
                        if (tag == "b" || tag == "strong") run.FontWeight = FontWeights.Bold;
                        if (tag == "i" || tag == "em") run.FontStyle = FontStyles.Italic;
                        if (tag == "u") run.TextDecorations = TextDecorations.Underline;
                        paragraph.Inlines.Add(run);
                    }
                    if (paragraph.Inlines.Count > 0) Document.Blocks.Add(paragraph);
                }
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            RtfTextChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The commands of the rich edit bar; each runs on the RichEditControl given as command parameter.</summary>
    public class RichEditUICommand
    {
        public ICommand FileNew { get; } = Run(c => c.Document.Blocks.Clear());
        public ICommand FileOpen { get; } = Run(c => { var d = new Microsoft.Win32.OpenFileDialog { Filter = "Rich Text (*.rtf)|*.rtf|Text (*.txt)|*.txt" }; if (d.ShowDialog() == true) using (var s = File.OpenRead(d.FileName)) new TextRange(c.Document.ContentStart, c.Document.ContentEnd).Load(s, d.FilterIndex == 1 ? DataFormats.Rtf : DataFormats.Text); });
        public ICommand FileSaveAs { get; } = Run(c => { var d = new Microsoft.Win32.SaveFileDialog { Filter = "Rich Text (*.rtf)|*.rtf|Text (*.txt)|*.txt" }; if (d.ShowDialog() == true) using (var s = File.Create(d.FileName)) new TextRange(c.Document.ContentStart, c.Document.ContentEnd).Save(s, d.FilterIndex == 1 ? DataFormats.Rtf : DataFormats.Text); });
        public ICommand FilePrint { get; } = Run(c => { var d = new PrintDialog(); if (d.ShowDialog() == true) d.PrintDocument(((IDocumentPaginatorSource)c.Document).DocumentPaginator, "Text"); });
        public ICommand FilePrintPreview { get; } = Run(c => { var d = new PrintDialog(); if (d.ShowDialog() == true) d.PrintDocument(((IDocumentPaginatorSource)c.Document).DocumentPaginator, "Text"); });
        public ICommand EditUndo { get; } = Routed(ApplicationCommands.Undo);
        public ICommand EditRedo { get; } = Routed(ApplicationCommands.Redo);
        public ICommand EditCut { get; } = Routed(ApplicationCommands.Cut);
        public ICommand EditCopy { get; } = Routed(ApplicationCommands.Copy);
        public ICommand EditPaste { get; } = Routed(ApplicationCommands.Paste);
        public ICommand FormatFontName { get; } = Run((c, v) => { if (v != null) c.Selection.ApplyPropertyValue(TextElement.FontFamilyProperty, new FontFamily(v.ToString())); });
        public ICommand FormatFontSize { get; } = Run((c, v) => { if (v != null && double.TryParse(v.ToString(), out var size)) c.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, size * 96 / 72); });
        public ICommand FormatFontBold { get; } = Routed(EditingCommands.ToggleBold);
        public ICommand FormatFontItalic { get; } = Routed(EditingCommands.ToggleItalic);
        public ICommand FormatFontUnderline { get; } = Routed(EditingCommands.ToggleUnderline);
        public ICommand FormatFontForeColor { get; } = Run((c, v) => { if (v is Color color) c.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(color)); });
        public ICommand FormatFontBackColor { get; } = Run((c, v) => { if (v is Color color) c.Selection.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(color)); });
        public ICommand ShowFontForm { get; } = Run(c => { });
        public ICommand FormatParagraphAlignLeft { get; } = Routed(EditingCommands.AlignLeft);
        public ICommand FormatParagraphAlignCenter { get; } = Routed(EditingCommands.AlignCenter);
        public ICommand FormatParagraphAlignRight { get; } = Routed(EditingCommands.AlignRight);
        public ICommand FormatParagraphAlignJustify { get; } = Routed(EditingCommands.AlignJustify);
        public ICommand FormatFontStyle { get; } = Run(c => { });
        public ICommand ShowEditStyleForm { get; } = Run(c => { });

        private static ICommand Routed(RoutedCommand command) => new EditCommand((c, v) => command.Execute(null, c));
        private static ICommand Run(Action<RichEditControl> action) => new EditCommand((c, v) => action(c));
        private static ICommand Run(Action<RichEditControl, object> action) => new EditCommand(action);

        /// <summary>The value a bar edit or colour item hands to the next command it runs.</summary>
        internal static object PendingValue;

        /// <summary>The parameter is the control; the value comes from PendingValue.</summary>
        private class EditCommand : ICommand
        {
            private readonly Action<RichEditControl, object> _Action;
            public EditCommand(Action<RichEditControl, object> action) { _Action = action; }
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) => parameter is RichEditControl;
            public void Execute(object parameter)
            {
                if (!(parameter is RichEditControl control)) return;
                var value = PendingValue;
                PendingValue = null;
                _Action(control, value);
            }
        }
    }

    public class RichEditFontSizeEditSettings : ComboBoxEditSettings
    {
        public RichEditFontSizeEditSettings() { ItemsSource = new[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 36, 48, 72 }; }
        public RichEditControl RichEditControl { get; set; }
    }

    public class RichEditStyleEditSettings : ComboBoxEditSettings
    {
        public RichEditStyleEditSettings() { ItemsSource = new[] { "Normal", "Heading 1", "Heading 2", "Heading 3" }; }
        public RichEditControl RichEditControl { get; set; }
    }
}

namespace DevExpress.Xpf.Office.UI
{
    /// <summary>A bar button whose popup is a colour list; the chosen colour goes to the command.</summary>
    public class BarSplitButtonColorEditItem : DevExpress.Xpf.Bars.BarSplitButtonItem
    {
        public BarSplitButtonColorEditItem()
        {
            var colors = new ColorEdit { Width = 200, Height = 120 };
            colors.ColorChanged += (s, e) =>
            {
                DevExpress.Xpf.RichEdit.RichEditUICommand.PendingValue = colors.Color;
                if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
            };
            PopupControl = new DevExpress.Xpf.Bars.PopupMenu { Items = { colors } };
        }
    }
}

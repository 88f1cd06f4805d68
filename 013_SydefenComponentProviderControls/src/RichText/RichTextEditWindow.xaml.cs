/*
 * Modal editor for RTF content: the caller seeds richEdit, sizes the window and shows it as a
 * dialog. OK copies the editor's RTF into RtfText, sends RTF, plain text and HTML to the view
 * model's command, and closes with a true result. Cancel and CloseWithCancel close with false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.Xpf.Core;
using Sydefen.ComponentProvider.ViewModelVisible.RichText;
using DevExpress.XtraRichEdit.API.Native;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.RichText
{
  public partial class RichTextEditWindow : DXWindow
  {
    private double _WndHeight = 200;
    private double _WndWidth = 200;
    private string _rtfText = "";

    public RichTextViewModel vm { get; set; }
    public double WndHeight
    {
      get
      {
        return _WndHeight;
      }
      set
      {
        _WndHeight = value;
      }
    }

    public double WndWidth
    {
      get
      {
        return _WndWidth;
      }
      set
      {
        _WndWidth = value;
      }
    }

    public string RtfText
    {
      get
      {
        return _rtfText;
      }
      set
      {
        _rtfText = value;
      }
    }

    public RichTextEditWindow()
      : base()
    {
      var s = DataContext;
      InitializeComponent();
    }

    protected override void OnInitialized(EventArgs e)
    {
      base.OnInitialized(e);

      try
      {
        // The editor font is set after the XAML has been applied, and any failure here is ignored.
        richEdit.FontFamily = new FontFamily("Arial");
      }
      catch { };
    }

    /// <summary>
    /// Setzen der Fenstergrösse
    /// </summary>
    /// <param name="Height">Höhe des Fensters bzw. Höhe des sichtbaren Bereichs</param>
    /// <param name="Width">Breite des Fensters bzw. sichtbare Breite</param>
    public void SetWindowSize(double Height, double Width)
    {
      // Fixed allowances are added to the visible area: 115 to the height and 25 to the width.
      this.Height = Height + 115;
      this.Width = Width + 25;
    }

    private void btnOk_Click(object sender, RoutedEventArgs e)
    {
      RtfText = richEdit.RtfText;
      // The receiver gets the list in the order RTF, plain text, HTML.
      vm.RtfTextChangedCommand.Execute(new List<string>() { richEdit.RtfText, richEdit.Text, richEdit.HtmlText });
      // Setting DialogResult on a window shown with ShowDialog closes it, and ShowDialog then
      // returns to the caller.
      this.DialogResult = true;
    }

    public void CloseWithCancel()
    {
      // The host calls this before a page change, and it follows the same close path as Cancel.
      this.DialogResult = false;
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      this.DialogResult = false;
    }

    private void richEdit_RtfTextChanged(object sender, EventArgs e)
    {
      // This keeps RtfText in step with every edit, not only on OK.
      RtfText = richEdit.RtfText;
    }
  }
}

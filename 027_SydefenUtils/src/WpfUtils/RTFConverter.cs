/*
 * Converts between HTML, RTF and plain text by loading the input into one shared DevExpress
 * RichEditControl and reading it back in another format. Every call overwrites that control's
 * content, and any failure is logged and yields an empty string.
 */
using System;
using System.Windows.Forms;
using DevExpress.Xpf.RichEdit;
using Sydefen.Definitions;

namespace Sydefen.Utils.WpfUtils
{
    public class RtfConverter
    {
        /// <summary>
        /// Created once by the static constructor and reused by all conversions.
        /// </summary>
        private static readonly RichEditControl RtfCtrl;

        // if a instance is created it initializes the static member
        static RtfConverter()
        {
            // Runs once, before the first conversion method is used.
            if (RtfCtrl == null)
            {
                RtfCtrl = new RichEditControl();
            }
        }

        public static string HtmlToRichText(string HTML)
        {
            string RtfText = string.Empty;
            try
            {
                // Setting HtmlText replaces the document; reading RtfText then serializes that
                // same document as RTF.
                RtfCtrl.HtmlText = HTML;
                RtfText = RtfCtrl.RtfText;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return RtfText;
        }

        public static string RtfToPlainText(string RtfText)
        {
            string PlainText = string.Empty;
            try
            {
                RtfCtrl.RtfText = RtfText;
                // Text gives the document's characters without formatting.
                PlainText = RtfCtrl.Text;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return PlainText;
        }

        public static string RtfToHtml(string RtfText)
        {
            string HtmlText = string.Empty;
            try
            {
                RtfCtrl.RtfText = RtfText;
                HtmlText = RtfCtrl.HtmlText;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return HtmlText;
        }

        /// <summary>
        /// Same as RtfToPlainText but parses HTML as input.
        /// </summary>
        public static string HtmlToPlainText(string Html)
        {
            string PlainText = string.Empty;
            try
            {
                RtfCtrl.HtmlText = Html;
                PlainText = RtfCtrl.Text;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return PlainText;
        }
    }
}

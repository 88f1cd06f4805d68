/*
 * Holds an RTF input text and the HTML text converted from it.
 */
namespace Sydefen.ComponentProvider.Components.FaultManager
{
    public class ConvertRtfToHtmlThreadData
    {
        public string RtfText { get; set; }
        public string HtmlText { get; set; }
    }
}

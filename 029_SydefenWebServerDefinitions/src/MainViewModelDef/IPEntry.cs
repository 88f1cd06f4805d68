/*
 * Holds one IP address with its type, a selection flag and a WPF Visibility value for display.
 */
using System.Windows;
using static Sydefen.Definitions.WebServer.WebServerDef;

namespace Sydefen.WebServer.Definitions.MainViewModelDef
{
    public class IPEntry
    {
        public eIPType IPType { get; set; }
        public bool Selected { get; set; }
        public string IPAddress { get; set; }
        public Visibility IsVisible { get; set; }
    }
}

/*
 * Plain data holder for one log write: the text line, target file name, a log number, append and
 * header flags with the header text, and a shared property, all settable with no logic.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DataPoints;
using Sydefen.Definitions.Filter;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.MAB;
using Sydefen.Definitions.Sorter;
using Sydefen.Resources;
using Sydefen.Utilities;

namespace Sydefen.ComponentProvider.Components.FileLogger
{
    public class LogEntry
    {
        public string Line {  get; set; }
        public string FileName { get; set; }
        public long LogNumber { get; set; }

        public bool AppendMode { get; set; }

        public bool LogHeader { get; set; }
        public string Header { get; set; }

        public SharedProperty spDebug { get; set; }
    }
}

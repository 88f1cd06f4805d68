using System.Collections.Generic;
using System.Linq;
using System.Net;
using Sydefen.Definitions.ZWave;
using Sydefen.Utils.ZWave.FibaroHomeCenter;

namespace Sydefen.Editors.ZWave
{
    /// <summary>
    /// Dialog that edits a ZWaveSectionList (the Home Center's sections).
    /// </summary>
    public class ZWaveSectionListEditorForm : ZWaveEntryListEditorForm<ZWaveSection, ZWaveSectionList>
    {
        public ZWaveSectionListEditorForm() : base("sections") { }

        protected override int KeyOf(ZWaveSection entry) { return entry.SectionId; }

        protected override ConnectionConfig GetConnection(ZWaveSectionList list) { return list.Connection; }

        protected override void SetConnection(ZWaveSectionList list, ConnectionConfig connection) { list.Connection = connection; }

        protected override List<ZWaveSection> Read(ConnectionConfig connection, out string error)
        {
            if (!ZWaveFunctions.GetSections(connection, out FibaroJsonSectionList sections, out string url, out string response, out error, out HttpStatusCode statusCode) || sections?.sections == null)
            {
                return null;
            }
            return sections.sections.Select(s => new ZWaveSection { SectionId = s.id, SectionName = s.name, Name = s.name }).ToList();
        }
    }
}

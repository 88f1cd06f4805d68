using Sydefen.Definitions.Common;
using Sydefen.Definitions.DBLogger;

namespace Sydefen.Editors.DBLogger
{
    /// <summary>
    /// Dialog of the database logger's entries (one row an entry, by name; a new entry logs a
    /// number). The list's names that may not be given are handed on as they came.
    /// </summary>
    public class DBLoggerLogEntryListEditorForm : ChannelGridEditorForm<DBLoggerLogEntryList, DBLoggerLogEntry>
    {
        private StringList _UnallowedNames;

        public DBLoggerLogEntryListEditorForm()
            : base("Database logger")
        {
        }

        public new DBLoggerLogEntryList EditValue
        {
            get
            {
                DBLoggerLogEntryList list = base.EditValue;
                list.UnallowedNames = _UnallowedNames ?? list.UnallowedNames;
                return list;
            }
            set
            {
                _UnallowedNames = value?.UnallowedNames;
                base.EditValue = value;
            }
        }
    }
}

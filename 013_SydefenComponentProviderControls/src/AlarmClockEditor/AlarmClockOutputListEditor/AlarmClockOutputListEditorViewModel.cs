/*
 * Turns an AlarmClockOutputList into an observable collection of editor items, and back again. The
 * constructor fills the collection once from the list's Values. GetOutputList builds a new list
 * from whatever items the collection holds when it is called, so the source list is never changed.
 * The collection is exposed only as IEnumerable.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmClockEditor.AlarmClockOutputListEditor
{
    public class AlarmClockOutputListEditorViewModel : NotificationObject
    {
        private ObservableCollection<AlarmClockOutputListEditorItem> _Items = new ObservableCollection<AlarmClockOutputListEditorItem>();

        public IEnumerable<AlarmClockOutputListEditorItem> Items
        {
            get { return _Items; }
        }

        public AlarmClockOutputListEditorViewModel(AlarmClockOutputList list)
        {
            Initialize(list);
        }

        private void Initialize(AlarmClockOutputList list)
        {
            // A null list leaves Items empty instead of throwing.
            if (list == null)
            {
                return;
            }
            foreach (var output in list.Values)
            {
                _Items.Add(new AlarmClockOutputListEditorItem(output));
            }
        }

        /// <summary>
        /// Each item becomes a new AlarmClockOutput, keyed by the text of its ID.
        /// </summary>
        public AlarmClockOutputList GetOutputList()
        {
            AlarmClockOutputList list = new AlarmClockOutputList();
            foreach (var it in Items)
            {
                AlarmClockOutput output = new AlarmClockOutput();
                // An exception while copying or adding one item is traced and that item is
                // dropped, so the result can hold fewer entries than Items.
                try
                {
                    output.Name = it.Name;
                    output.TimeOffsetMinutes = it.TimeOffsetMinutes;
                    output.ActiveTimeMinutes = it.ActiveTimeMinutes;
                    output.ValueActive = it.ValueActive;
                    output.ValueNotActive = it.ValueNotActive;
                    output.ActiveInSummer = it.ActiveInSummer;
                    output.ActiveInWinter = it.ActiveInWinter;
                    output.SPID = it.SPID;
                    output.ID = it.ID;
                    list.Add(output.ID.ToString(), output);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
            return list;
        }
    }
}

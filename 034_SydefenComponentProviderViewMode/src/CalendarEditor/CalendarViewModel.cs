/*
 * Holds the calendar editor's data types: label definitions, output resources, resize data and the
 * SydefenAppointment model the editor binds to. SydefenAppointment raises change notifications
 * through BindableObject for most of its fields and resolves its label name from a LabelCollection
 * it is given. Its two IsEqual overloads compare it field by field, either with a DevExpress
 * AppointmentItem (including that item's custom fields) or with another SydefenAppointment, and
 * both return false when a comparison throws. The Clone methods make shallow copies.
 */
using DevExpress.Xpf.Scheduling;
using DevExpress.XtraScheduler;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor
{
    /// <summary>
    /// Describes one appointment label; SydefenAppointment.Label holds an Id, and LabelName looks
    /// up the matching entry by that Id.
    /// </summary>
    public class AppointmentLabel
    {
        public bool OutputVisible { get; set; } = true;
        public int Id { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }
        public string ChannelId { get; set; }

        /// <summary>
        /// Every member is a value type or a string, so this shallow MemberwiseClone copy can be
        /// changed without affecting the original.
        /// </summary>
        public AppointmentLabel Clone()
        {
            return MemberwiseClone() as AppointmentLabel;
        }
    }

    /// <summary>
    /// A resource entry whose Id, name and colour raise change notifications; Id is typed object,
    /// like SydefenAppointment.ResourceId.
    /// </summary>
    public class AppointmentOutputResource : BindableObject
    {
        private object _Id;
        public object Id
        {
            get { return _Id; }
            set { _Id = value; OnPropertyChanged("Id"); }
        }

        private string _AppointmentOutputName;
        public string AppointmentOutputName
        {
            get { return _AppointmentOutputName; }
            set { _AppointmentOutputName = value; OnPropertyChanged("AppointmentOutputName"); }
        }

        public AppointmentOutputResource()
        {

        }

        private Color _OutputColor;
        public Color OutputColor
        {
            get { return _OutputColor; }
            set { _OutputColor = value; OnPropertyChanged("OutputColor"); }
        }

        /// <summary>
        /// Writes the backing fields directly, so construction raises no PropertyChanged for Id or
        /// AppointmentOutputName, and OutputColor keeps its default value.
        /// </summary>
        public AppointmentOutputResource(object Id, string Name)
        {
            _Id = Id;
            _AppointmentOutputName = Name;
        }
    }

    /// <summary>
    /// Carries the start and end of a resize alongside the DevExpress resize event arguments.
    /// </summary>
    public class AppointmentResizeData
    {
        public DateTime Start
        {
            get;
            set;
        }

        public DateTime End
        {
            get;
            set;
        }

        public AppointmentItemResizeEventArgs ResizeEventArgs
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Change-notifying appointment model; uniqueName, not the int Id, is the value compared with a
    /// DevExpress item's Id.
    /// </summary>
    public class SydefenAppointment : BindableObject
    {
        private string _uniqueName = string.Empty;
        public string uniqueName
        {
            get { return _uniqueName; }
            set { _uniqueName = value; OnPropertyChanged("uniqueName"); }
        }

        public int Id
        {
            get;
            set;
        }

        private DateTime _StartTime;

        public DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; OnPropertyChanged("StartTime"); }
        }

        private DateTime _EndTime;
        public DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; OnPropertyChanged("EndTime"); }
        }

        private string _Subject;
        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; OnPropertyChanged("Subject"); }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged("Description"); }
        }

        private int _Label;
        public int Label
        {
            get { return _Label; }
            set { _Label = value; OnPropertyChanged("Label"); }
        }

        private int _EventType;
        public int EventType
        {
            get { return _EventType; }
            set { _EventType = value; OnPropertyChanged("EventType"); }
        }

        public string RecurrenceInfoId
        {
            get;
            set;
        }

        private RecurrenceInfo _RecurrenceInfo;
        public RecurrenceInfo RecurrenceInfo
        {
            get { return _RecurrenceInfo; }
            set { _RecurrenceInfo = value; OnPropertyChanged("RecurrenceInfo"); }
        }

        private string _RecurrenceInfoXml;
        public string RecurrenceInfoXml
        {
            get { return _RecurrenceInfoXml; }
            set { _RecurrenceInfoXml = value; OnPropertyChanged("RecurrenceInfoXml"); }
        }

        private object _ResourceId;
        public object ResourceId
        {
            get { return _ResourceId; }
            set { _ResourceId = value; OnPropertyChanged("ResourceId"); }
        }

        private bool _StartValue;
        public bool StartValue
        {
            get { return _StartValue; }
            set { _StartValue = value; OnPropertyChanged("StartValue"); }
        }

        private bool _EndValue;

        public bool EndValue
        {
            get { return _EndValue; }
            set { _EndValue = value; }
        }

        /// <summary>
        /// SyncOutlook, iCalImport and LocationField start as empty strings rather than null, and
        /// the IsEqual overloads call Equals on them.
        /// </summary>
        private string _SyncOutlook = string.Empty;

        public string SyncOutlook
        {
            get { return _SyncOutlook; }
            set { _SyncOutlook = value; }
        }

        private string _iCalImport = string.Empty;

        public string iCalImport
        {
            get { return _iCalImport; }
            set { _iCalImport = value; }
        }

        private string _LocationField = string.Empty;

        public string LocationField
        {
            get { return _LocationField; }
            set { _LocationField = value; OnPropertyChanged("LocationField"); }
        }

        /// <summary>
        /// LabelName reads its labels from here; when the collection is null, the ?. operator gives
        /// an empty name instead of an exception.
        /// </summary>
        public ObservableCollection<AppointmentLabel> LabelCollection
        {
            get;
            set;
        }

        private string _LabelName = string.Empty;
        /// <summary>
        /// The getter always derives the name from Label through GetLabelNameFromId: with Label 2
        /// and an entry {Id 2, Name "Meeting"} it returns "Meeting", and with no match it returns
        /// an empty string.
        /// </summary>
        public string LabelName
        {
            get { return GetLabelNameFromId(Label); }
            set { _LabelName= value; }
        }

        /// <summary>
        /// Returns the Name of the first label with the given Id; when Ids are duplicated, the
        /// first one wins. A null collection or no match gives an empty string.
        /// </summary>
        private string GetLabelNameFromId(int LabelId)
        {
            string ret = string.Empty;

            try
            {
                AppointmentLabel Label = LabelCollection?.FirstOrDefault(x => x.Id == LabelId);

                if (Label != null) ret = Label.Name;
            }
            catch (Exception ex)
            {
              Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }

            return ret;

        }
        /// <summary>
        /// Shallow copy: the copy shares the LabelCollection and RecurrenceInfo objects with the
        /// original, so changes inside those objects show in both.
        /// </summary>
        public SydefenAppointment Clone()
        {
            return MemberwiseClone() as SydefenAppointment;
        }

        /// <summary>
        /// Compares with a DevExpress AppointmentItem. LabelName is matched against the item's
        /// Location, and Type and LabelId are converted to int first. The custom fields StartValue,
        /// EndValue, SyncOutlook, iCalImport and LocationField must hold non-null values: a null
        /// one throws, the exception is logged and the result is false.
        /// </summary>
        public bool IsEqual(AppointmentItem appItem)
        {
            bool isEqual = false;

            try
            {


                isEqual = (uniqueName == appItem.Id.ToString()
                        && StartTime == appItem.Start
                        && EndTime == appItem.End
                        && Subject == appItem.Subject
                        && Description == appItem.Description
                        && EventType == System.Convert.ToInt32(appItem.Type)
                        && Label == System.Convert.ToInt32(appItem.LabelId)
                        && LabelName == appItem.Location
                        && IsRecurrenceInfoEqual(appItem)

                        && StartValue == (bool)appItem.CustomFields["StartValue"]
                        && EndValue == (bool)appItem.CustomFields["EndValue"]
                        && this.SyncOutlook.Equals(appItem.CustomFields["SyncOutlook"].ToString())
                        && this.iCalImport.Equals(appItem.CustomFields["iCalImport"].ToString())
                        && this.LocationField.Equals(appItem.CustomFields["LocationField"].ToString())
                        );
            }
            catch (Exception ex)
            {
              Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }

            return isEqual;
        }

        /// <summary>
        /// Compares content only: uniqueName, Id, ResourceId and RecurrenceInfoId are left out, so
        /// two appointments with different identities can still be equal. Recurrence is compared
        /// through the RecurrenceInfoXml strings, where two nulls are equal. A null argument throws
        /// inside the try, is logged and gives false.
        /// </summary>
        public bool IsEqual(SydefenAppointment EisApp)
        {
            bool isEqual = false;

            try
            {
                isEqual = (StartTime == EisApp.StartTime
                        && EndTime == EisApp.EndTime
                        && Subject == EisApp.Subject
                        && Description == EisApp.Description
                        && EventType == EisApp.EventType
                        && Label == EisApp.Label
                        && LabelName == EisApp.LabelName
                        && RecurrenceInfoXml == EisApp.RecurrenceInfoXml                        

                        && StartValue == EisApp.StartValue
                        && EndValue == EisApp.EndValue
                        && this.SyncOutlook.Equals(EisApp.SyncOutlook)
                        && this.iCalImport.Equals(EisApp.iCalImport)
                        && this.LocationField.Equals(EisApp.LocationField)
                        );
            }
            catch (Exception ex)
            {
              Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }

            return isEqual;
        }

        /// <summary>
        /// A null XML string on this side and a null RecurrenceInfo on the item both become empty
        /// strings, so two non-recurring appointments compare equal. Otherwise the stored XML must
        /// match the item's ToXml output exactly.
        /// </summary>
        private bool IsRecurrenceInfoEqual(AppointmentItem appItem)
        {
            bool isEqual = false;

            try
            {
                string CurrentRecInfoXml = this.RecurrenceInfoXml == null ? string.Empty : this.RecurrenceInfoXml;
                string newRecInfoXml = appItem.RecurrenceInfo == null ? string.Empty : appItem.RecurrenceInfo.ToXml();

                if (CurrentRecInfoXml.Equals(newRecInfoXml))
                {
                    isEqual = true;
                }
            }
            catch (Exception ex)
            {
              Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }

            return isEqual;
        }
    }
}

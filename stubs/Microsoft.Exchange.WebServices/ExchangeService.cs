// Plain stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data): the service, credentials, folder and
// calendar views, property sets and schemas, folders, appointments and the recurrence enums 007's calendar import
// uses. The Exchange Web Services SOAP protocol is not in it: FindFolders and FindAppointments throw
// ServiceRequestException, as when the Exchange server cannot be reached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion { Exchange2007_SP1, Exchange2010, Exchange2010_SP1, Exchange2010_SP2, Exchange2013, Exchange2013_SP1 }

    public enum WellKnownFolderName { Calendar, Contacts, DeletedItems, Drafts, Inbox, Journal, Notes, Outbox, SentItems, Tasks, MsgFolderRoot, PublicFoldersRoot, Root, JunkEmail, SearchFolders, VoiceMail }

    public enum FolderTraversal { Shallow, Deep, SoftDeleted }

    public enum AppointmentType { Single, Occurrence, Exception, RecurringMaster }

    public enum DayOfTheWeek { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Day, Weekday, WeekendDay }

    public enum DayOfTheWeekIndex { First, Second, Third, Fourth, Last }

    public class ServiceRequestException : Exception
    {
        public ServiceRequestException(string message) : base(message) { }
    }

    public abstract class ExchangeCredentials
    {
    }

    public class WebCredentials : ExchangeCredentials
    {
        public WebCredentials(string username, string password, string domain) { User = username; Password = password; Domain = domain; }

        public string User { get; private set; }
        public string Password { get; private set; }
        public string Domain { get; private set; }
    }

    public class ExchangeService
    {
        public ExchangeService(ExchangeVersion requestedServerVersion) { RequestedServerVersion = requestedServerVersion; }

        public ExchangeVersion RequestedServerVersion { get; private set; }
        public ExchangeCredentials Credentials { get; set; }
        public Uri Url { get; set; }

        /// <summary>Throws: the stand-in does not speak EWS.</summary>
        public FindFoldersResults FindFolders(WellKnownFolderName parentFolderName, FolderView view)
        {
            throw Unavailable();
        }

        internal ServiceRequestException Unavailable()
        {
            return new ServiceRequestException("The request failed: the Exchange Web Services client is not available in the stand-in (" + (Url == null ? "no URL" : Url.ToString()) + ").");
        }
    }

    // ---- property definitions and sets ----

    public abstract class PropertyDefinitionBase
    {
        protected PropertyDefinitionBase(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    public class PropertyDefinition : PropertyDefinitionBase
    {
        internal PropertyDefinition(string name) : base(name) { }
    }

    public class PropertySet : IEnumerable<PropertyDefinitionBase>
    {
        private readonly List<PropertyDefinitionBase> _properties;

        public PropertySet(params PropertyDefinitionBase[] additionalProperties)
        {
            _properties = new List<PropertyDefinitionBase>(additionalProperties ?? new PropertyDefinitionBase[0]);
        }

        public IEnumerator<PropertyDefinitionBase> GetEnumerator() { return _properties.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class FolderSchema
    {
        public static readonly PropertyDefinition FolderClass = new PropertyDefinition("FolderClass");
        public static readonly PropertyDefinition DisplayName = new PropertyDefinition("DisplayName");
        public static readonly PropertyDefinition TotalCount = new PropertyDefinition("TotalCount");
        public static readonly PropertyDefinition ParentFolderId = new PropertyDefinition("ParentFolderId");
    }

    public static class ItemSchema
    {
        public static readonly PropertyDefinition Subject = new PropertyDefinition("Subject");
        public static readonly PropertyDefinition Body = new PropertyDefinition("Body");
    }

    public static class AppointmentSchema
    {
        public static readonly PropertyDefinition Start = new PropertyDefinition("Start");
        public static readonly PropertyDefinition End = new PropertyDefinition("End");
        public static readonly PropertyDefinition Duration = new PropertyDefinition("Duration");
        public static readonly PropertyDefinition IsAllDayEvent = new PropertyDefinition("IsAllDayEvent");
        public static readonly PropertyDefinition IsRecurring = new PropertyDefinition("IsRecurring");
        public static readonly PropertyDefinition Location = new PropertyDefinition("Location");
        public static readonly PropertyDefinition AppointmentType = new PropertyDefinition("AppointmentType");
    }

    // ---- views and results ----

    public abstract class ViewBase
    {
        public PropertySet PropertySet { get; set; }
    }

    public class FolderView : ViewBase
    {
        public FolderView(int pageSize) { PageSize = pageSize; }

        public int PageSize { get; set; }
        public FolderTraversal Traversal { get; set; }
    }

    public class CalendarView : ViewBase
    {
        public CalendarView(DateTime startDate, DateTime endDate, int maxItemsReturned) { StartDate = startDate; EndDate = endDate; MaxItemsReturned = maxItemsReturned; }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int? MaxItemsReturned { get; set; }
    }

    public sealed class FindFoldersResults : IEnumerable<Folder>
    {
        internal FindFoldersResults(IList<Folder> folders) { Folders = new Collection<Folder>(folders); }

        public Collection<Folder> Folders { get; private set; }
        public IEnumerator<Folder> GetEnumerator() { return Folders.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class FindItemsResults<TItem> : IEnumerable<TItem> where TItem : Item
    {
        private readonly List<TItem> _items;

        internal FindItemsResults(IList<TItem> items) { _items = new List<TItem>(items); }

        public IEnumerator<TItem> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // ---- folders and items ----

    public class Folder
    {
        internal Folder(ExchangeService service) { Service = service; }

        internal ExchangeService Service { get; private set; }
        public string DisplayName { get; set; }
    }

    public class CalendarFolder : Folder
    {
        internal CalendarFolder(ExchangeService service) : base(service) { }

        /// <summary>Throws: the stand-in does not speak EWS.</summary>
        public FindItemsResults<Appointment> FindAppointments(CalendarView view)
        {
            throw Service.Unavailable();
        }
    }

    public sealed class MessageBody
    {
        public string Text { get; set; }

        public static implicit operator string(MessageBody messageBody) { return messageBody == null ? null : messageBody.Text; }
        public override string ToString() { return Text ?? ""; }
    }

    public abstract class Item
    {
        internal Item(ExchangeService service) { Service = service; }

        internal ExchangeService Service { get; private set; }
        public string Subject { get; set; }
        public MessageBody Body { get; set; }

        /// <summary>Throws: the stand-in does not speak EWS.</summary>
        public void Load(PropertySet propertySet) { throw Service.Unavailable(); }
    }

    public class Appointment : Item
    {
        internal Appointment(ExchangeService service) : base(service) { }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeSpan Duration { get { return End - Start; } }
        public bool IsAllDayEvent { get; set; }
        public string Location { get; set; }
        public AppointmentType AppointmentType { get; set; }
    }

    public sealed class DayOfTheWeekCollection : IEnumerable<DayOfTheWeek>
    {
        private readonly List<DayOfTheWeek> _days = new List<DayOfTheWeek>();

        public IEnumerator<DayOfTheWeek> GetEnumerator() { return _days.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

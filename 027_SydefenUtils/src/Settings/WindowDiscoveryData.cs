/*
 * Describes one discovered server entry and notifies bound listeners when its AutoStart or Type
 * changes. Only those two properties raise PropertyChanged; the other properties are plain
 * auto-properties and change silently. Equality is based on seven string identity fields, so
 * entries that differ only in port, mode, flags or type compare equal.
 */
using System;
using System.ComponentModel;

namespace Sydefen.Utils.Settings
{
    public class WindowDiscoveryData : INotifyPropertyChanged
    {
        /// <summary>
        /// Auto-properties like this one raise no PropertyChanged, so a bound view does not refresh
        /// when they are set after binding.
        /// </summary>
        public string ComputerName { get; set; }
        public string SolutionName { get; set; }
        public string ProjectName { get; set; }
        public string ServerAddress { get; set; }
        public string ServerAddressCommunication { get; set; }
        public string BindingTypeDownload { get; set; }
        public string BindingTypeCommunication { get; set; }
        public int PingPort { get; set; }
        
        private bool _AutoStart;
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the new value equals the old one.
        /// </summary>
        public bool AutoStart
        {
            get { return _AutoStart; }
            set
            {
                _AutoStart = value;
                OnPropertyChanged("AutoStart");
            }
        }

        private ServerType _Type;
        public ServerType Type
        {
            get { return _Type; }
            set
            {
                _Type = value;
                OnPropertyChanged("Type");
            }
        }
        public bool IsHttpSecure { get; set; }
        public bool IsDebugServer { get; set; }
        public string ServerMode { get; set; }

        /// <summary>
        /// Compares by content instead of by reference; a null or non-WindowDiscoveryData argument
        /// makes the cast yield null, the member access throws, the error is traced, and false is
        /// returned.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool b = false;
            try
            {
                WindowDiscoveryData wdd = obj as WindowDiscoveryData;
                // PingPort, AutoStart, Type, IsHttpSecure, IsDebugServer and ServerMode do not
                // take part, so changing only those keeps two entries equal.
                b = ComputerName == wdd.ComputerName && SolutionName == wdd.SolutionName && ProjectName == wdd.ProjectName && ServerAddress == wdd.ServerAddress && ServerAddressCommunication == wdd.ServerAddressCommunication && BindingTypeDownload == wdd.BindingTypeDownload && BindingTypeCommunication == wdd.BindingTypeCommunication;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
            return b;
        }

        /// <summary>
        /// Sends the given property name to every subscriber and does nothing when there are none;
        /// the name must match the property name exactly for bindings to refresh.
        /// </summary>
        public void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}

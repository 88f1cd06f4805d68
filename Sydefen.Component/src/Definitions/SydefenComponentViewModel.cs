using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Base of the view models, the editor and client side of a component. Like the component it
    /// keeps its properties (AddProperty, GetValue/SetValue, set from outside through
    /// TriggerValue) and has a life cycle the view model layer drives.
    /// </summary>
    public class SydefenComponentViewModel : INotifyPropertyChanged, IDisposable, ISydefenComponentViewModel
    {
        #region Attributes
        private readonly PropertyStore _Properties = new PropertyStore();
        #endregion Attributes

        #region Constructors
        public SydefenComponentViewModel()
        {
            Name = string.Empty;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// ID of the component the view model shows.
        /// </summary>
        public PPCID ID { get; set; }

        /// <summary>
        /// ID of the page or container the component lies on.
        /// </summary>
        public PPCID Parent { get; set; }

        /// <summary>
        /// Name of the component.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Layer of the page the component lies in (its component info's LayerID).
        /// </summary>
        public byte LayerID { get; set; }

        /// <summary>
        /// Z index of the component on its parent; 0 where the view model has no Z property.
        /// </summary>
        public int Z
        {
            get
            {
                object value = GetValue("Z");
                return value is int ? (int)value : 0;
            }
            set { SetValue("Z", value); OnPropertyChanged("Z"); }
        }

        /// <summary>
        /// The component lies on a master page (shown below other pages); saved with the view
        /// model.
        /// </summary>
        public bool IsMasterPageComponent
        {
            get { return (bool)GetValue("IsMasterPageComponent"); }
            set { SetValue("IsMasterPageComponent", value); OnPropertyChanged("IsMasterPageComponent"); }
        }

        /// <summary>
        /// Position and size of a visible component's view; registered by the visible view
        /// models (SydefenVisibleComponentViewModel), read here by the editor's page tools.
        /// </summary>
        public int X
        {
            get { return (int)GetValue("X"); }
            set { SetValue("X", value); OnPropertyChanged("X"); }
        }

        public int Y
        {
            get { return (int)GetValue("Y"); }
            set { SetValue("Y", value); OnPropertyChanged("Y"); }
        }

        public int Width
        {
            get { return (int)GetValue("Width"); }
            set { SetValue("Width", value); OnPropertyChanged("Width"); }
        }

        public int Height
        {
            get { return (int)GetValue("Height"); }
            set { SetValue("Height", value); OnPropertyChanged("Height"); }
        }

        /// <summary>
        /// The control that shows the view model on a page of the editor or the client, set by the
        /// page's view creator. Kept as object: a field of a WPF type would keep the class from
        /// loading where WPF is missing (server runtime under Mono).
        /// </summary>
        private object _Ctrl;
        public System.Windows.Controls.Control Ctrl
        {
            get { return (System.Windows.Controls.Control)_Ctrl; }
            set { _Ctrl = value; }
        }

        // The page tools' view of the control, as object: an interface member of a WPF type would keep the
        // class from loading where WPF is missing.
        object ISydefenComponentViewModel.Ctrl
        {
            get { return _Ctrl; }
        }
        #endregion Properties

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells bound views that a property of the view model changed (by default the calling
        /// property).
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged

        #region Property store
        /// <summary>
        /// Registers a property with its type, flags and default value.
        /// </summary>
        public void AddProperty(string sInternalPropertyName, Type type, ushort flags, object defaultValue)
        {
            _Properties.Add(sInternalPropertyName, type, flags, defaultValue);
        }

        /// <summary>
        /// The current value of a property (by default the one of the calling property's name);
        /// null for a name that was never registered.
        /// </summary>
        public object GetValue([CallerMemberName] string sInternalPropertyName = null)
        {
            return _Properties.GetValue(sInternalPropertyName, this);
        }

        /// <summary>
        /// Sets the value of a registered property; a name that was never registered is refused
        /// and traced.
        /// </summary>
        public void SetValue(string sInternalPropertyName, object value)
        {
            _Properties.SetValue(sInternalPropertyName, value, this);
        }

        /// <summary>
        /// Sets a property from outside; each view model handles its own names after the base.
        /// The base handles no name.
        /// </summary>
        public virtual bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            return false;
        }

        /// <summary>
        /// Sets the Z index through TriggerValue (the Z setter where TriggerValue leaves "Z" to the
        /// base), so the view takes its new place.
        /// </summary>
        public bool TriggerZValue(int nZ, out string ErrorMessage)
        {
            ErrorMessage = string.Empty;
            if (!TriggerValue("Z", nZ, ref ErrorMessage) && string.IsNullOrEmpty(ErrorMessage))
            {
                Z = nZ;
            }
            return string.IsNullOrEmpty(ErrorMessage);
        }

        /// <summary>
        /// Tells the bound view every property once more, and the visibility that follows from
        /// them (a view connected after the values were set shows them then).
        /// </summary>
        public void TriggerVisiblePropertyValues()
        {
            foreach (string sName in GetStoredPropertyNames())
            {
                OnPropertyChanged(sName);
            }
            OnPropertyChanged("Visibility");
        }

        /// <summary>
        /// Names of the registered properties; the runtime saves and loads their values.
        /// </summary>
        public List<string> GetStoredPropertyNames()
        {
            return _Properties.GetNames();
        }

        /// <summary>
        /// The type a property was registered with; null for a name that was never registered.
        /// </summary>
        public Type GetStoredPropertyType(string sInternalPropertyName)
        {
            return _Properties.GetPropertyType(sInternalPropertyName);
        }

        /// <summary>
        /// The flags a property was registered with; 0 for a name that was never registered.
        /// </summary>
        public ushort GetStoredPropertyFlags(string sInternalPropertyName)
        {
            return _Properties.GetFlags(sInternalPropertyName);
        }

        /// <summary>
        /// The registered properties with their current values (a copy).
        /// </summary>
        public Dictionary<string, object> GetPropertyBag()
        {
            return _Properties.GetValues();
        }
        #endregion Property store

        #region Life cycle
        /// <summary>
        /// Registers the view model's properties; subclasses call the base first.
        /// </summary>
        public virtual void InitStaticProperties()
        {
            AddProperty("IsMasterPageComponent", typeof(bool), 0, false);
        }

        /// <summary>
        /// Called when the project is loaded and all properties are set.
        /// </summary>
        public virtual void AfterLoad()
        {
        }

        public virtual void Dispose()
        {
        }
        #endregion Life cycle
    }
}

/*
 * Wraps one fault message definition so WPF can bind to it and validate it. Scalar properties read
 * and write the wrapped definition directly and raise change notifications. When no definition is
 * present, getters return fallback values and setters do nothing. The constructor creates range
 * and confirmation editor adapters and fills in missing mail and print settings on the definition
 * before wrapping them in child models. Validation through IDataErrorInfo checks that the name is
 * non-empty and unique within the owning display view model's list, and passes on range editor
 * errors. Update swaps in another definition and pushes it to every child model.
 */
using Sydefen.Components.Resources;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    public class FaultManagerMessageDefinitionModel : BindableObject, IDataErrorInfo
    {
        private FaultManagerMessageMailSettingsModel _EMailSettings;
        private FaultManagerMessagePrintSettingsModel _PrintSettings;
        private RangeEditorAdapter _RangeEditor;
        private ConfirmationEditorAdapter _ConfirmationEditor;
        private FaultManagerDisplayViewModel _FaultManagerDisplayViewModel;
        private FaultManagerMessageDefinition _SelectedRow;
        private ObservableCollection<SelectedUser> _SelectedUserCollection = new ObservableCollection<SelectedUser>();

        /// <summary>
        /// Private, so Import is the way to create an instance. The definition is assigned first
        /// because both adapters and the settings imports read it.
        /// </summary>
        private FaultManagerMessageDefinitionModel(FaultManagerMessageDefinition definition, FaultManagerDisplayViewModel faultManagerDisplayViewModel)
        {
            FaultManagerMessageDefinition = definition;
            _FaultManagerDisplayViewModel = faultManagerDisplayViewModel;

            RangeEditor = new RangeEditorAdapter(FaultManagerMessageDefinition);
            // The forwarding handler is attached only outside the designer. In design mode, range
            // editor changes are not re-raised as RangeEditor changes.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                RangeEditor.PropertyChanged += HandleRangeAdapterChanged;

            ConfirmationEditor = new ConfirmationEditorAdapter(FaultManagerMessageDefinition);

            // Missing settings are created on the definition itself, so the child model wraps the
            // same instance that the definition holds and Export returns.
            if (FaultManagerMessageDefinition.EMailSettings == null)
                FaultManagerMessageDefinition.EMailSettings = new FaultManagerMessageMailSettings();
            EMailSettings = FaultManagerMessageMailSettingsModel.Import(FaultManagerMessageDefinition.EMailSettings);

            if (FaultManagerMessageDefinition.PrintSettings == null)
                FaultManagerMessageDefinition.PrintSettings = new FaultManagerMessagePrintSettings();
            PrintSettings = FaultManagerMessagePrintSettingsModel.Import(FaultManagerMessageDefinition.PrintSettings);

            // The users are copied once here. Update leaves this collection as it is.
            foreach (var item in FaultManagerMessageDefinition.SelectedUsers)
            {
                _SelectedUserCollection.Add(item);
            }
        }

        /// <summary>
        /// Detaches the range editor handler subscribed in the constructor.
        /// </summary>
        ~FaultManagerMessageDefinitionModel()
        {
            if (RangeEditor != null)
                RangeEditor.PropertyChanged -= HandleRangeAdapterChanged;
        }

        /// <summary>
        /// Returns an empty string when no definition is wrapped. The setter ignores writes in that
        /// case and notifies only when the value really changes.
        /// </summary>
        public String Name
        {
            get
            {
                if (FaultManagerMessageDefinition == null)
                    return string.Empty;
                else
                    return FaultManagerMessageDefinition.Name;
            }
            set
            {
                if (FaultManagerMessageDefinition == null)
                    return;
                if (FaultManagerMessageDefinition.Name != value)
                {
                    FaultManagerMessageDefinition.Name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Returns -1 without a definition. Unlike the other forwarding setters, this one raises no
        /// change notification.
        /// </summary>
        public int ID
        {
            get
            {
                if (FaultManagerMessageDefinition == null)
                    return -1;
                else
                    return FaultManagerMessageDefinition.ID;
            }
            set
            {
                if (FaultManagerMessageDefinition == null)
                    return;
                if (FaultManagerMessageDefinition.ID != value)
                {
                    FaultManagerMessageDefinition.ID = value;
                }
            }
        }

        /// <summary>
        /// Besides explicit assignment, this property is also re-announced through
        /// HandleRangeAdapterChanged whenever the adapter raises any change. This lets bindings on
        /// the adapter and on the RangeEditor error re-evaluate.
        /// </summary>
        public RangeEditorAdapter RangeEditor
        {
            get { return _RangeEditor; }
            set
            {
                if (_RangeEditor != value)
                {
                    _RangeEditor = value;
                    OnPropertyChanged(nameof(RangeEditor));
                }
            }
        }

        public ConfirmationEditorAdapter ConfirmationEditor
        {
            get { return _ConfirmationEditor; }
            set
            {
                if (_ConfirmationEditor != value)
                {
                    _ConfirmationEditor = value;
                    OnPropertyChanged(nameof(ConfirmationEditor));
                }
            }
        }

        public string MalfunctionDetailedInfo
        {
            get
            {
                if (FaultManagerMessageDefinition == null)
                    return string.Empty;
                else
                    return FaultManagerMessageDefinition.MalfunctionDetailedInfo;
            }
            set
            {
                if (FaultManagerMessageDefinition == null)
                    return;
                if (FaultManagerMessageDefinition.MalfunctionDetailedInfo != value)
                {
                    FaultManagerMessageDefinition.MalfunctionDetailedInfo = value;
                    OnPropertyChanged(nameof(MalfunctionDetailedInfo));
                }
            }
        }

        /// <summary>
        /// The comparison reads through the getter, so assigning the same model instance raises
        /// nothing.
        /// </summary>
        public FaultManagerMessageMailSettingsModel EMailSettings
        {
            get { return _EMailSettings; }
            set
            {
                if (EMailSettings != value)
                {
                    _EMailSettings = value;
                    OnPropertyChanged(nameof(EMailSettings));
                }
            }
        }

        /// <summary>
        /// Falls back to Error when no definition is wrapped.
        /// </summary>
        public MalfunctionMessageValueStates LastValueState
        {
            get
            {
                if (this.FaultManagerMessageDefinition == null)
                    return MalfunctionMessageValueStates.Error;
                else
                    return this.FaultManagerMessageDefinition.LastValueState;
            }
            set
            {
                if (this.FaultManagerMessageDefinition == null)
                    return;
                if (this.FaultManagerMessageDefinition.LastValueState != value)
                {
                    this.FaultManagerMessageDefinition.LastValueState = value;
                    OnPropertyChanged(nameof(LastValueState));
                }
            }
        }

        /// <summary>
        /// Falls back to Log when no definition is wrapped.
        /// </summary>
        public MalfunctionMessagePriority MessagePriority
        {
            get
            {
                if (this.FaultManagerMessageDefinition == null)
                    return MalfunctionMessagePriority.Log;
                else
                    return this.FaultManagerMessageDefinition.MessagePriority;
            }
            set
            {
                if (this.FaultManagerMessageDefinition == null)
                    return;
                if (this.FaultManagerMessageDefinition.MessagePriority != value)
                {
                    this.FaultManagerMessageDefinition.MessagePriority = value;
                    OnPropertyChanged(nameof(MessagePriority));
                }
            }
        }

        public FaultManagerMessagePrintSettingsModel PrintSettings
        {
            get { return _PrintSettings; }
            set
            {
                if (_PrintSettings != value)
                {
                    _PrintSettings = value;
                    OnPropertyChanged(nameof(PrintSettings));
                }
            }
        }

        /// <summary>
        /// Assigning null is ignored, so SPID cannot be cleared through this property. A value is
        /// stored and announced only when it differs from the current one.
        /// </summary>
        public SharedPropertyID? SPID
        {
            get
            {
                if (this.FaultManagerMessageDefinition == null)
                    return null;
                else
                    return this.FaultManagerMessageDefinition.SPID;
            }
            set
            {
                if (this.FaultManagerMessageDefinition == null)
                    return;
                if (value.HasValue)
                {
                    if (this.FaultManagerMessageDefinition.SPID != value.Value)
                    {
                        this.FaultManagerMessageDefinition.SPID = value.Value;
                        OnPropertyChanged(nameof(SPID));
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the indexer messages for Name and RangeEditor and joins them with a comma. For
        /// example, an empty name plus a range error gives the two messages separated by ",". A
        /// valid model gives an empty string.
        /// </summary>
        public String Error
        {
            get
            {
                List<String> errors = new List<string>(2);
                if (!string.IsNullOrEmpty(this[nameof(Name)]))
                    errors.Add(this[nameof(Name)]);
                if (!string.IsNullOrEmpty(this[nameof(RangeEditor)]))
                    errors.Add(this[nameof(RangeEditor)]);
                return string.Join(",", errors);
            }
        }

        /// <summary>
        /// Reads the list straight from the wrapped definition, with no null fallback.
        /// </summary>
        public SelectedUserList SelectedUsers
        {
            get { return FaultManagerMessageDefinition.SelectedUsers; }
            set
            {
                SelectedUserList selectedUsers = value;
            }
        }

        /// <summary>
        /// Observable copy of the selected users, built once in the constructor for binding.
        /// </summary>
        public ObservableCollection<SelectedUser> SelectedUserCollection
        {
            get { return _SelectedUserCollection; }
            set { _SelectedUserCollection = value; }
        }

        /// <summary>
        /// Set only by the constructor and Update. Export hands out this same instance.
        /// </summary>
        private FaultManagerMessageDefinition FaultManagerMessageDefinition
        {
            get;
            set;
        }

        #region IDataErrorInfo Members
        /// <summary>
        /// For Name, the checks run in order: empty, then duplicate, then longer than 255
        /// characters. The first failing check returns its message. For RangeEditor, the adapter's
        /// own Error is returned. Any other column name yields an empty string.
        /// </summary>
        public string this[String columnName]
        {
            get
            {
                if (columnName == nameof(Name))
                {
                    if (string.IsNullOrEmpty(Name))
                    {
                        return ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_TxtEmptyValueError_Text_Property");
                    }

                    // Without a view model or list, both the uniqueness and the length checks are
                    // skipped.
                    if (_FaultManagerDisplayViewModel == null
                        || _FaultManagerDisplayViewModel.MessageDefinitionList == null)
                        return string.Empty;
                    else if (_FaultManagerDisplayViewModel.MessageDefinitionList.Where(md => (md != this)).Any(md => md.Name == Name))
                    {
                        return ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_TxtDuplicateValueError_Text_Property");
                    }

                    // Reached only when the list exists and no other entry has the same name.
                    if (Name.Length > 255)
                    {
                        return ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_TxtDuplicateValueError_Text_Property");
                    }
                }

                if (columnName == nameof(RangeEditor))
                {
                    if (!string.IsNullOrEmpty(RangeEditor.Error))
                        return RangeEditor.Error;
                }

                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Factory that creates a model around the given definition and the view model used for
        /// duplicate-name checks.
        /// </summary>
        public static FaultManagerMessageDefinitionModel Import(FaultManagerMessageDefinition definition, FaultManagerDisplayViewModel faultManagerDisplayViewModel)
        {
            return new FaultManagerMessageDefinitionModel(definition, faultManagerDisplayViewModel);
        }

        /// <summary>
        /// Returns the wrapped instance itself. Edits made through this model are already applied
        /// to it.
        /// </summary>
        public FaultManagerMessageDefinition Export()
        {
            return FaultManagerMessageDefinition;
        }

        /// <summary>
        /// Not stored in the wrapped definition. The setter notifies on every assignment, even when
        /// the value is the same.
        /// </summary>
        public FaultManagerMessageDefinition SelectedRow
        {
            get
            {
                return _SelectedRow;
            }
            set
            {
                _SelectedRow = value;
                OnPropertyChanged(nameof(SelectedRow));
            }
        }

        /// <summary>
        /// The definition must be non-null, since its PrintSettings is read. The mail model
        /// receives the whole definition, while the print model receives only its print settings.
        /// Missing settings are not filled in here as they are in the constructor.
        /// </summary>
        public void Update(FaultManagerMessageDefinition definition)
        {
            this.FaultManagerMessageDefinition = definition;
            ConfirmationEditor.Update(definition);
            RangeEditor.Update(definition);
            EMailSettings.Update(definition);
            PrintSettings.Update(definition.PrintSettings);

            // Update without parameter is possible, since models are build from object and not vice versa!
            OnPropertyChanged(String.Empty);
        }

        /// <summary>
        /// Re-raises any adapter change as a RangeEditor change. Error depends on the adapter, so
        /// its validation gets refreshed.
        /// </summary>
        private void HandleRangeAdapterChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(RangeEditor));
        }
    }
}

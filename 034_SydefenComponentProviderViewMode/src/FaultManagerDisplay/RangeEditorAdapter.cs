/*
 * Wraps one fault-message definition so a grid cell can edit its allowed-value settings (bool or
 * numeric range, cycle time, trigger duration) in place. Each property reads from or writes to the
 * wrapped definition and raises change notifications for itself and for values derived from it,
 * including the summary text in CellDisplayInformation. Validation comes from the string indexer,
 * and Error reports the first message it finds. BeginEdit snapshots the current values into
 * Storage, CancelEdit writes them back, and CheckIsChanged compares live values against that
 * snapshot, so it only works between BeginEdit and EndEdit or CancelEdit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Sydefen.Components.Resources;
using Sydefen.Definitions.FaultManager;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    public class RangeEditorAdapter : BindableObject, IDataErrorInfo, IEditableObject, IChangeAware
    {
        /// <summary>
        /// May be null, either from the constructor or from Update. Every property getter then
        /// returns a fixed default and every setter does nothing, so the adapter can stay bound
        /// without a definition. Setters write straight into this object rather than into a copy.
        /// </summary>
        private FaultManagerMessageDefinition _FaultManagerMessageDefinition;
        
        public RangeEditorAdapter(FaultManagerMessageDefinition faultManagerMessageDefinition)
        {
            this.Storage                      = new Dictionary<string, Object>();
            _FaultManagerMessageDefinition    = faultManagerMessageDefinition;
        }

        /// <summary>
        /// Asks the indexer about each property in turn and returns the first non-empty message.
        /// When nothing fails, the last lookup's string.Empty is returned.
        /// </summary>
        public string Error
        {
            get
            {
                string errorText;
                errorText = this["AllowedIntervalValueFrom"];
                if (!String.IsNullOrEmpty(errorText))
                {
                    return errorText;
                }
                errorText = this["AllowedIntervalValueTo"];
                if (!String.IsNullOrEmpty(errorText))
                {
                    return errorText;
                }
                errorText = this["AllowedValueType"];
                if (!String.IsNullOrEmpty(errorText))
                {
                    return errorText;
                }
                errorText = this["AllowedValueBool"];
                return errorText;
            }
        }

        public double AllowedIntervalValueFrom
        {
            get
            {
                if (_FaultManagerMessageDefinition == null)
                    return 0.0;

                return _FaultManagerMessageDefinition.AllowedIntervalValueFrom;
            }
            set
            {
                if (_FaultManagerMessageDefinition == null)
                    return;

                // Equal values return early with no notifications, which keeps bindings from
                // looping when they write back the same value.
                if (_FaultManagerMessageDefinition.AllowedIntervalValueFrom != value)
                {
                    // Keeps the range ordered from this side. For example, with To = 3, setting
                    // From = 5 first raises To to 5, so the pair becomes 5..5.
                    if (_FaultManagerMessageDefinition.AllowedIntervalValueTo < value)
                    {
                        _FaultManagerMessageDefinition.AllowedIntervalValueTo = value;
                    }

                    _FaultManagerMessageDefinition.AllowedIntervalValueFrom = value;

                    OnPropertyChanged("AllowedIntervalValueFrom");
                    // To may have just changed, and the validation of both bounds and of
                    // AllowedValueType depends on the pair, so all of them are re-raised.
                    OnPropertyChanged("AllowedIntervalValueTo");
                    OnPropertyChanged("AllowedValueType");
                    OnPropertyChanged("CellDisplayInformation");
                }
            }
        }

        public Int32 CyclicalMonitoring
        {
            get
            {
                if (_FaultManagerMessageDefinition == null)
                    return 0;

                return _FaultManagerMessageDefinition.CyclicalMonitoring;
            }
            set
            {
                if (_FaultManagerMessageDefinition == null)
                    return;

                if (_FaultManagerMessageDefinition.CyclicalMonitoring != value)
                {
                    _FaultManagerMessageDefinition.CyclicalMonitoring = value;
                    OnPropertyChanged("CyclicalMonitoring");
                    OnPropertyChanged("CellDisplayInformation");
                }
            }
        }

        /// <summary>
        /// Not part of CellDisplayInformation, so this setter only notifies its own property.
        /// </summary>
        public Int32 MinimumTriggerDuration
        {
            get
            {
                if (_FaultManagerMessageDefinition == null)
                    return 0;

                return _FaultManagerMessageDefinition.MinimumTriggerDuration;
            }
            set 
            {
                if (_FaultManagerMessageDefinition == null)
                    return;

                if (_FaultManagerMessageDefinition.MinimumTriggerDuration != value)
                {
                    _FaultManagerMessageDefinition.MinimumTriggerDuration = value;
                    OnPropertyChanged("MinimumTriggerDuration");
                }
            }
        }

        public double AllowedIntervalValueTo
        {
            get 
            {
                if (_FaultManagerMessageDefinition == null)
                    return 0.0;

                return _FaultManagerMessageDefinition.AllowedIntervalValueTo;
            }
            set 
            {
                if (_FaultManagerMessageDefinition == null)
                    return;

                // Unlike the From setter, this does not move From. Setting To = 1 while From = 4
                // leaves 4..1, and the indexer then reports the error on both bounds.
                if (_FaultManagerMessageDefinition.AllowedIntervalValueTo != value)
                {
                    _FaultManagerMessageDefinition.AllowedIntervalValueTo = value;
                    OnPropertyChanged("AllowedIntervalValueTo");
                    OnPropertyChanged("AllowedIntervalValueFrom");
                    OnPropertyChanged("AllowedValueType");
                    OnPropertyChanged("CellDisplayInformation");
                }
            }
        }

        public bool AllowedValueBool
        {
            get 
            {
                if (_FaultManagerMessageDefinition == null)
                    return false;

                return _FaultManagerMessageDefinition.AllowedValueBool;
            }
            set 
            {
                if (_FaultManagerMessageDefinition == null)
                    return;

                if (_FaultManagerMessageDefinition.AllowedValueBool != value)
                {
                    _FaultManagerMessageDefinition.AllowedValueBool = value;
                    OnPropertyChanged("AllowedValueBool");
                    OnPropertyChanged("CellDisplayInformation");
                }
            }
        }

        public AllowedValueType AllowedValueType
        {
            get
            {
                // With no definition, the type falls back to Bool. CellDisplayInformation then
                // shows the other defaults, for example "False, 0 min.".
                if (_FaultManagerMessageDefinition == null)
                    return AllowedValueType.Bool;
                
                return _FaultManagerMessageDefinition.AllowedValueType;
            }
            set 
            {
                if (_FaultManagerMessageDefinition == null)
                    return;
                
                if (_FaultManagerMessageDefinition.AllowedValueType != value)
                {
                    _FaultManagerMessageDefinition.AllowedValueType = value;
                    OnPropertyChanged("AllowedValueType");
                    OnPropertyChanged("CellDisplayInformation");   
                }
            }
        }

        /// <summary>
        /// Builds the text shown in the cell from the current properties. For example, Bool/true
        /// with cycle 5 gives "True, 5 min.", while Range 1.5..3 with cycle 10 gives " Min: 1.5
        /// Max: 3, Cycl.: 10 min.". The numbers are formatted with the current culture by ToString.
        /// </summary>
        public string CellDisplayInformation
        {
            get
            {
                string return_value = null;

                if (AllowedValueType == AllowedValueType.Bool)
                {
                    return_value = AllowedValueBool.ToString() + ", "
                        + CyclicalMonitoring.ToString() + " min.";
                }
                else
                {
                    return_value = " Min: " + AllowedIntervalValueFrom.ToString() + " Max: "
                        + AllowedIntervalValueTo.ToString() + ", Cycl.: "
                        + CyclicalMonitoring.ToString() + " min.";
                }
                return return_value;
            }
        }

        /// <summary>
        /// Guards the edit methods so that repeated BeginEdit calls keep the first snapshot and
        /// End/Cancel without a Begin do nothing.
        /// </summary>
        private bool IsEditing { get; set; }

        /// <summary>
        /// Holds the values captured by StoreData, keyed by property name. It is empty outside an
        /// edit because EndEdit and RestoreData both clear it.
        /// </summary>
        private Dictionary<string, Object> Storage { get; set; }

        #region IDataErrorInfo

        /// <summary>
        /// Returns a validation message for the named property, or string.Empty. Messages appear
        /// only in Range mode, where From must not exceed To; in Bool mode no property is ever
        /// reported, whatever the bounds hold.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // A row-level check on AllowedValueType, so the type column also shows the bound
                // error. The message is taken from the resource cache by section and key.
                if (columnName == "AllowedValueType" && this.AllowedValueType == AllowedValueType.Range)
                {
                    if (this.AllowedIntervalValueFrom > this.AllowedIntervalValueTo)
                    {
                        return ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_TxtAllowedIntervalValueFromError_Text_Property");
                    }
                    if (this.AllowedIntervalValueTo < this.AllowedIntervalValueFrom)
                    {
                        return ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_TxtAllowedIntervalValueToError_Text_Property");
                    }
                }

                if (columnName == "AllowedIntervalValueFrom" && this.AllowedValueType == AllowedValueType.Range)
                {
                    if (this.AllowedIntervalValueFrom > this.AllowedIntervalValueTo)
                    {
                        return ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_TxtAllowedIntervalValueFromError_Text_Property");
                    }
                }

                if (columnName == "AllowedIntervalValueTo" && this.AllowedValueType == AllowedValueType.Range)
                {
                    if (this.AllowedIntervalValueTo < this.AllowedIntervalValueFrom)
                    {
                        return ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_TxtAllowedIntervalValueToError_Text_Property");
                    }
                }

                return string.Empty;
            }
        }

        #endregion IDataErrorInfo

        #region IEditableObject

        /// <summary>
        /// The snapshot is taken only on the first call. A second BeginEdit in the same edit does
        /// not overwrite the original values.
        /// </summary>
        public void BeginEdit()
        {
            if (!this.IsEditing)
            {
                this.IsEditing = true;
                this.StoreData();
            }
        }

        /// <summary>
        /// Accepts the current values by dropping the snapshot. The edits already live in the
        /// definition, so nothing else needs to be written.
        /// </summary>
        public void EndEdit()
        {
            if (this.IsEditing)
            {
                this.IsEditing = false;
                this.ClearData();
            }
        }

        /// <summary>
        /// Reverts through the public setters, so the usual change notifications fire for each
        /// restored value.
        /// </summary>
        public void CancelEdit()
        {
            if (this.IsEditing)
            {
                this.IsEditing = false;
                this.RestoreData();
            }
        }

        #endregion IEditableObject

        /// <summary>
        /// Swaps the wrapped definition, possibly to null. Storage is left untouched, so a snapshot
        /// taken before the swap still holds the old definition's values.
        /// </summary>
        public void Update(FaultManagerMessageDefinition definition)
        {
            _FaultManagerMessageDefinition = definition;
            // Passes an empty property name, the INotifyPropertyChanged convention for telling
            // bindings that every property changed.
            OnPropertyChanged(String.Empty);
        }

        /// <summary>
        /// Needs a snapshot in Storage. Called after EndEdit, CancelEdit or before any BeginEdit,
        /// the dictionary lookup fails with KeyNotFoundException. The result is true if any of the
        /// six values differs from the snapshot.
        /// </summary>
        public bool CheckIsChanged()
        {
            bool isDirty = this.AllowedIntervalValueFrom != (Double)this.Storage["AllowedIntervalValueFrom"];
            isDirty |= this.AllowedIntervalValueTo != (Double)this.Storage["AllowedIntervalValueTo"];
            isDirty |= this.AllowedValueBool != (Boolean)this.Storage["AllowedValueBool"];
            isDirty |= this.AllowedValueType != (AllowedValueType)this.Storage["AllowedValueType"];
            isDirty |= this.CyclicalMonitoring != (Int32)this.Storage["CyclicalMonitoring"];
            isDirty |= this.MinimumTriggerDuration != (Int32)this.Storage["MinimumTriggerDuration"];
            return isDirty;
        }
        
        /// <summary>
        /// Boxes each value under its property name. The casts in CheckIsChanged and RestoreData
        /// unbox to exactly these types (double, bool, the enum, int), so the two lists must stay
        /// in step.
        /// </summary>
        private void StoreData()
        {
            this.Storage.Clear();
            this.Storage.Add("AllowedIntervalValueFrom", this.AllowedIntervalValueFrom);
            this.Storage.Add("AllowedIntervalValueTo", this.AllowedIntervalValueTo);
            this.Storage.Add("AllowedValueBool", this.AllowedValueBool);
            this.Storage.Add("AllowedValueType", this.AllowedValueType);
            this.Storage.Add("CyclicalMonitoring", this.CyclicalMonitoring);
            this.Storage.Add("MinimumTriggerDuration", this.MinimumTriggerDuration);
        }

        private void ClearData()
        {
            this.Storage.Clear();
        }

        private void RestoreData()
        {
            // From is restored before To on purpose. For example, with live 0..1 and a stored
            // 3..4, setting From = 3 first pushes To up to 3, and then To = 4 restores the stored
            // pair exactly.
            this.AllowedIntervalValueFrom = (Double)this.Storage["AllowedIntervalValueFrom"];
            this.AllowedIntervalValueTo = (Double)this.Storage["AllowedIntervalValueTo"];
            this.AllowedValueBool = (Boolean)this.Storage["AllowedValueBool"];
            this.AllowedValueType = (AllowedValueType)this.Storage["AllowedValueType"];
            this.CyclicalMonitoring = (Int32)this.Storage["CyclicalMonitoring"];
            this.MinimumTriggerDuration = (Int32)this.Storage["MinimumTriggerDuration"];
            // Clearing here ends the edit with no snapshot, just as EndEdit does.
            this.Storage.Clear();
        }
    }
}

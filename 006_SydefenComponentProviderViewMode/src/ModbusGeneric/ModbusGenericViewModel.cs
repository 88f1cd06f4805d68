/*
 * Keeps a device type in the base property store and, only in the editor, derives a preview image
 * path from it. It does this by matching a .modbus file in the installation's devices folder. The
 * path is refreshed after DeviceType is registered in InitStaticProperties, after AfterLoad, and
 * on each DeviceType trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using System.IO;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ModbusGeneric
{
    public class ModbusGenericViewModel : InvisibleComponentViewModel
    {
        #region Public

        public string DeviceType
        {
            get { return GetValue("DeviceType") as string; }
            set { SetValue("DeviceType", value); }
        }

        /// <summary>
        /// Held in a private field, not the property store. Every set raises a change notification,
        /// even when the value is unchanged.
        /// </summary>
        public string ImageUrl
        {
            get { return this._ImageUrl; }
            set
            {
                this._ImageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }
        #endregion
        #region Override
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            this.AddProperty("DeviceType", typeof(System.String), Sydefen.Definitions.PropertyOptions.Public, null);
            SetImageUrl(this.DeviceType);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            this.SetImageUrl(DeviceType);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base call runs first for any property. For DeviceType, its result is then
            // replaced by TriggerDeviceTypeChanged's. Exceptions here are only logged.
            bool bResult = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            try
            {
                if (sInternalPropertyName.Equals("DeviceType"))
                {
                    bResult = this.TriggerDeviceTypeChanged(Value, ref ErrorMessage);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bResult; 
        }
        #endregion
        #region Trigger

        /// <summary>
        /// Convert.ToString turns a null Value into an empty string. SetImageUrl's result is
        /// ignored, so this returns true unless storing throws, in which case ErrorMessage gets the
        /// exception message.
        /// </summary>
        private bool TriggerDeviceTypeChanged(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {
                DeviceType = Convert.ToString(Value);

                SetImageUrl(DeviceType);

                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;

        }
        #endregion
        #region Private
        private string _ImageUrl = string.Empty;
        /// <summary>
        /// Outside the editor this returns true and leaves ImageUrl alone. Otherwise each file name
        /// without extension is compared case-sensitively to deviceType; for example,
        /// devices\pump.modbus with "pump" gives the same path ending in .png. Each non-matching
        /// file clears ImageUrl, so it ends empty when nothing matches, while a missing folder
        /// keeps the old value. Returns false only when the lookup throws.
        /// </summary>
        private bool SetImageUrl(string deviceType)
        {
            bool bResult = true;
            if (!AppFunctions.IsEditor())
            {
                return true;
            }
            try
            {
                if (Directory.Exists(PathDef.InstallalationPath + "\\devices"))
                {
                    List<string> PossibleFiles = Directory.GetFiles(PathDef.InstallalationPath + "\\devices", "*.modbus").ToList();
                    foreach (string File in PossibleFiles)
                    {
                        FileInfo fInfo = new FileInfo(File);
                        if (fInfo.Name.Replace(fInfo.Extension, "").Equals(deviceType))
                        {
                            this.ImageUrl = fInfo.FullName.Replace(fInfo.Extension, ".png");
                            break;
                        }
                        this.ImageUrl = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                SimpleTrace.DebugError(ex.ToString());
            }
            return bResult;
        }
        #endregion
        public ModbusGenericViewModel() { }

    }

  
}

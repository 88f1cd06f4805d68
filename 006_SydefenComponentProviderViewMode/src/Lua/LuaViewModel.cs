/*
 * Exposes a string property stored in the base property bag under "BuildInModules" and keeps
 * ImageUrl in step with it. The image is found by looking in the install path's devices folder for
 * a .lua script whose name equals that value and pointing at a .png beside it. The lookup reruns
 * after static properties are registered, after loading, and whenever a value for that key is
 * triggered. When AppFunctions.IsEditor returns false the lookup is skipped and ImageUrl keeps its
 * current value.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Sydefen.ComponentProvider.ViewModelInvisible.Lua
{
    public class LuaViewModel : InvisibleComponentViewModel
    {
        /// <summary>
        /// Wraps the bag entry registered in InitStaticProperties; the getter yields null when the
        /// stored value is not a string.
        /// </summary>
        public string DeviceType
        {
            get
            {
                return GetValue("BuildInModules") as string;
            }
            set
            {
                SetValue("BuildInModules", value);
            }           
        }

        /// <summary>
        /// Stays empty until a lookup runs in the editor with an existing devices folder.
        /// </summary>
        private string _ImageUrl = string.Empty;
        public string ImageUrl
        {
            get
            {
                return _ImageUrl;
            }
            set
            {
                _ImageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }


        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The property must be added before SetImageUrl reads DeviceType through it on the
            // next line.
            AddProperty("BuildInModules", typeof(string), 512, null);
            SetImageUrl(DeviceType);
        }

        public override void AfterLoad()
        {
            // Reruns the lookup after loading so ImageUrl follows the loaded value rather than the
            // one seen during setup.
            base.AfterLoad();
            SetImageUrl(DeviceType);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base result is kept for every other property name; for "BuildInModules" it is
            // replaced by TriggerDeviceTypeChanged's outcome.
            bool bRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            try
            {
              
                if (sInternalPropertyName.Equals("BuildInModules"))
                {
                    bRet = TriggerDeviceTypeChanged(Value, ref ErrorMessage);
                }               
               
            }
            catch (Exception ex)
            {
                // Any exception here, including one from a null property name, is only logged and
                // the current result is returned.
                SimpleTrace.DebugError(ex.ToString());
            }

            return bRet;
        }
        /// <summary>
        /// Returns false and fills ErrorMessage only if storing or the lookup throws; SetImageUrl's
        /// own false result is not checked.
        /// </summary>
        private bool TriggerDeviceTypeChanged(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                // Convert.ToString turns a null value into an empty string, so DeviceType is never
                // set to null here.
                DeviceType = Convert.ToString(Value);
                SetImageUrl(DeviceType);


                bRet = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRet;
        }

        /// <summary>
        /// Returns true when skipped or completed, and false only when the folder scan throws.
        /// </summary>
        private bool SetImageUrl(String deviceType)
        {
            bool bRet = true;
            if (!AppFunctions.IsEditor())
            {
                return true;
            }
            try
            {
                // ImageUrl setzen  
                if (System.IO.Directory.Exists(PathDef.InstallalationPath + "\\devices"))
                {
                    // Lowering the whole path makes the extension test case-insensitive, so
                    // "Pump.LUA" is included.
                    List<string> luaFiles = Directory.GetFiles(PathDef.InstallalationPath + "\\devices", "*.*").Where(file => file.ToLower().EndsWith(".lua")).ToList();
                    String sFound = String.Empty;
                    foreach (string filename in luaFiles)
                    {
                        FileInfo fi = new FileInfo(filename);
                        // The base-name comparison is case-sensitive: for "Pump.lua" the name
                        // becomes "Pump", matching deviceType "Pump" but not "pump"; the first
                        // match wins.
                        if (fi.Name.Replace(fi.Extension, "").Equals(deviceType))
                        {
                            // For devices\Pump.lua this gives devices\Pump.png; whether that image
                            // exists is not checked.
                            sFound = fi.FullName.Replace(fi.Extension, ".png");
                            break;
                        }
                    }

                    // An empty string clears an earlier image when no script matches; a missing
                    // folder leaves ImageUrl unchanged.
                    ImageUrl = sFound;
                }
              

              
            }
            catch (Exception ex)
            {
                bRet = false;
                SimpleTrace.DebugError(ex.ToString());
            }

            return bRet;
        }
        #region Properties
        #endregion
    }


}

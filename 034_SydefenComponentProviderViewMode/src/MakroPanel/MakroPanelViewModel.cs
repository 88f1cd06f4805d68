/*
 * View model for a container panel that can export itself and all nested components as a macro
 * file. Its property bag holds the child container, a password kept both as an AuthPwd and as an
 * AES-encrypted string, an edit-mode flag, a loaded-macro flag with content GUID, and a lock flag.
 * Runtime triggers are routed through TriggerValue. Setting a password re-encrypts it and calls
 * OnSaveAsMakro, which exports only while EditMode is true. The export collects the panel ID plus
 * its descendants ordered parent before child, hands them to ComponentModelFacade.ExportMakro and
 * then leaves edit mode.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Ink;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.Shared;
using Sydefen.Definitions.Multiconverter;

using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;

using Sydefen.Component.Definitions;


using Sydefen.Utils.Conversion;
using Sydefen.Utils.WpfUtils;
using Sydefen.Utils.StringHandlerringHelper;
using Sydefen.Utils.Settings;


using hsa = System.Security.Cryptography;
using Sydefen.Definitions.Shared.Function;
using Sydefen.Component.Definitions.Editor;

namespace Sydefen.ComponentProvider.ViewModelVisible.MakroPanel
{
    public class MakroPanelViewModel : SydefenVisibleComponentViewModel, IViewModelContainer, IHasEditMode
    {
        #region Properties


        public ViewModelContainer Container
        {
            get { return (ViewModelContainer)GetValue("ViewModelContainer"); }
            set { SetValue("ViewModelContainer", value); }
        }

        public String PwdCrypted
        {
            get { return (String)GetValue("PwdCrypted"); }
            set { SetValue("PwdCrypted", value); }
        }

        public AuthPwd Pwd
        {
            get { return (AuthPwd)GetValue("Pwd"); }
            set { SetValue("Pwd", value); }
        }

        /// <summary>
        /// Read-only view of the plain password held in Pwd; no change notification is raised for
        /// it.
        /// </summary>
        public string BindedPwd
        {
            get { return this.Pwd.Pwd; }
        }

        public Boolean EditMode
        {
            get { return (Boolean)GetValue("EditMode"); }
            set
            {
                SetValue("EditMode", value);
                OnPropertyChanged("EditMode");
                EditModeChanged(value);
            }
        }

        /// <summary>
        /// Has no setter; the value is registered as internal-only and changes only through the
        /// property store.
        /// </summary>
        public Boolean IsLoadedMakro
        {
            get { return (Boolean)GetValue("IsLoadedMakro"); }
        }

        public Guid ContentGuid
        {
            get { return (Guid)GetValue("ContentGuid"); }
            set { SetValue("ContentGuid", value); }
        }    

        public GraphicInfo CurrentBackground
        {
            get { return _CurrentBackground; }
            set
            {
                _CurrentBackground = value;
                OnPropertyChanged("CurrentBackground");
            }
        }

        public Boolean LockedProperty
        {
            get { return (Boolean)GetValue("LockedProperty"); }
            set { SetValue("LockedProperty", value); }
        }
        #endregion Properties

        #region Interface Implementation
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("ViewModelContainer", typeof(ViewModelContainer), (UInt16)(PropertyFlag.Normal), new ViewModelContainer());
            AddProperty("Pwd", typeof(AuthPwd), (UInt16)(PropertyFlag.Normal), new AuthPwd());
            AddProperty("PwdCrypted", typeof(String), (UInt16)(PropertyFlag.Normal), String.Empty);
            AddProperty("IsLoadedMakro", typeof(bool), (UInt16)(PropertyFlag.InternalOnly), false);
            // EditMode defaults to true, so a newly created panel starts editable, while AfterLoad
            // turns it off for loaded panels.
            AddProperty("EditMode", typeof(Boolean), (UInt16)(PropertyFlag.Invisible), true);
            AddProperty("ContentGuid", typeof(Guid), (UInt16)(PropertyFlag.InternalOnly), Guid.Empty);
            AddProperty("LockedProperty", typeof(bool), (UInt16)(PropertyFlag.Normal), false);

            SetRightsActivationFlags();

            // Rebuilds the plain password from PwdCrypted right after registration; AfterLoad
            // repeats the decryption once the persisted value has been loaded.
            this.Pwd.Pwd = Crypto.DecryptStringAES(this.PwdCrypted, "YOUR_AES_KEY");
            Initialize();
        }

        private void Initialize()
        {
            TextFormat.FontAlignment = System.Windows.TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
            SetValue("BackgroundBrush", SydefenBrushes.Transparent);
            EditModeChanged(EditMode);
        }

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = (byte)(UserConfigAppSelectionFunction.Client | UserConfigAppSelectionFunction.ClientAdvanced);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            SetRightsActivationFlags();
            this.Pwd.Pwd = Crypto.DecryptStringAES(this.PwdCrypted, "YOUR_AES_KEY");
            // Goes through the EditMode setter, so PropertyChanged fires and EditModeChanged runs.
            EditMode = false;
        }

        public override void TurnOn()
        {
            
            base.TurnOn();
        }

        public override void TurnOff()
        {
            base.TurnOff();
        }

        public void EditModeChanged(Boolean bEditMode)
        {
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (sInternalPropertyName.Equals("Pwd"))
            {
                // For these three names the specific handler's result replaces the base result.
                bRetVal = TriggerPwd(Value, ref ErrorMessage);
            }
            else if (sInternalPropertyName.Equals("EditMode"))
            {
                bRetVal = TriggerEditMode(Value, ref ErrorMessage);
            }
            else if (sInternalPropertyName.Equals("LockedProperty"))
            {
                bRetVal = TriggerLockedProperty(Value, ref ErrorMessage);
            }

            return bRetVal;
        }

        /// <summary>
        /// Uses Convert.ToBoolean, so strings such as "true" and numbers are accepted; the
        /// IsLockedBySp indicator is Visible when locked and Collapsed otherwise.
        /// </summary>
        public bool TriggerLockedProperty(object value, ref String errMsg)
        {
            bool bRetVal = false;

            try
            {
                this.LockedProperty = Convert.ToBoolean(value);
                if (this.LockedProperty)
                {
                    this.IsLockedBySp = Visibility.Visible;
                }
                else
                {
                    this.IsLockedBySp = Visibility.Collapsed;
                }


                bRetVal = true;
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                SimpleTrace.DebugError(e.ToString());
            }

            return bRetVal;
        }

        public bool TriggerEditMode(object value, ref String errMsg)
        {
            bool bRetVal = true;

            try
            {
                // Strict cast: only a boxed bool succeeds, and anything else returns false with
                // the exception message.
                bool bEditMode = (bool)value;
                this.EditMode = bEditMode;
            }
            catch (Exception e)
            {
                bRetVal = false;
                errMsg = e.Message;
                SimpleTrace.DebugError(e.ToString());
            }

            return bRetVal;
        }
        public bool TriggerPwd(object Value, ref String errMsg)
        {
            bool bRetVal = true;
            try
            {
                // A value that is not an AuthPwd is ignored and still reports success.
                AuthPwd o = Value as AuthPwd;
                if (o != null)
                {
                    this.Pwd.Pwd = o.Pwd;
                    this.PwdCrypted = Crypto.EncryptStringAES(o.Pwd, "YOUR_AES_KEY");
                    // Passing true keeps the ContentGuid of a loaded macro, so the password change
                    // writes to the same file name instead of a new one.
                    OnSaveAsMakro(true);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                errMsg = e.Message;
                bRetVal = false;
            }
            return bRetVal;
        }

        public void OnSaveAsMakro(Boolean bSameGuid = false)
        {
            try
            {
                // Outside edit mode nothing is exported; because a save ends with EditMode false,
                // a second call does nothing until edit mode is turned on again.
                if (!EditMode)
                {
                    return;
                }
                // The configured macro path wins; only a null or empty setting falls back to
                // PathDef.CompanyPersonalMakroPath.
                String savePath = String.IsNullOrEmpty(EditorConfigSettingsManager.Singleton.GetMakroPath()) ? PathDef.CompanyPersonalMakroPath : EditorConfigSettingsManager.Singleton.GetMakroPath();
                Guid id = Guid.Empty;
                // A fresh GUID is used unless this panel came from a loaded macro and the caller
                // asked to keep its identity.
                if (IsLoadedMakro && bSameGuid)
                {
                    //Generiere GUID nur einmal
                    id = this.ContentGuid;
                }
                else
                {
                    id = Guid.NewGuid();
                }

                // The GUID in the file name keeps panels with the same name from overwriting each
                // other, for example "Panel (guid).SydeFenMakro".
                String fileName = string.Format("{0} ({1}).SydeFenMakro", this.Name, id.ToString());
                String filePath = System.IO.Path.Combine(savePath, fileName);
                // The export list starts with the panel itself, followed by its descendants sorted
                // parent first. Example: panel P holding container A (with A1) and B gives lst
                // [A1, A, B], sorted [A, B, A1], exported [P, A, B, A1].
                PPCIDList ppcids = new PPCIDList();
                ppcids.Add(this.ID);
                PPCIDList lst = new PPCIDList();
                GetChildList(this.Container.GetIDs(), lst);
                PPCIDList iDList = new PPCIDList();
                SortComponentsFromRootToTop(lst, iDList, this.ID);

                ppcids.AddRange(iDList);

                // Export runs before edit mode is switched off, so if it throws, the panel stays
                // in edit mode and the error is only traced.
                ComponentModelFacade.Singleton.ExportMakro(filePath, ppcids);

                EditMode = false;
            }
            catch (Exception e)
            {

                SimpleTrace.DebugError(e.ToString());
            }
        }
            

        /// <summary>
        /// Appends every component whose view model's Parent equals iD, then recurses into each of
        /// them, so every parent precedes its children; components whose parent chain does not
        /// reach iD are not added.
        /// </summary>
        public void SortComponentsFromRootToTop(PPCIDList UnsortedCompList, PPCIDList SortedCompList, PPCID iD)
        {
            PPCIDList parents = GetSpecificComponentsFromCurrentSelection(UnsortedCompList, id => ComponentModelFacade.Singleton.GetViewModel(id).Parent == iD);
            SortedCompList.AddRange(parents);
            foreach (PPCID id_ in parents)
            {
                SortComponentsFromRootToTop(UnsortedCompList, SortedCompList, id_);
            }

        }

        /// <summary>
        /// Keeps the input order and returns an empty list when nothing matches.
        /// </summary>
        private PPCIDList GetSpecificComponentsFromCurrentSelection(PPCIDList compList, Predicate<PPCID> pred)
        {
            PPCIDList ppcids = new PPCIDList();
            foreach (PPCID id in compList)
            {
                if (pred(id))
                {
                    ppcids.Add(id);
                }
            }

            return ppcids;
        }

        /// <summary>
        /// Post-order walk: a container's children, recursively, are appended before the
        /// container's own ID.
        /// </summary>
        private void GetChildList(PPCIDList ppcids, PPCIDList lst)
        {
            foreach (var id in ppcids)
            {
                SydefenComponentViewModel viewModel = ComponentModelFacade.Singleton.GetViewModel(id);
                if (viewModel as IViewModelContainer != null)
                {
                    GetChildList((viewModel as IViewModelContainer).Container.GetIDs(), lst);
                }

                lst.Add(id);
            }
        }

        #endregion Interface Implementation
        #region Fields
        private GraphicInfo _BackgroundBrush;
        private GraphicInfo _CurrentBackground = SydefenBrushes.Transparent;
        private GraphicInfo _EditBackground = SydefenBrushes.PanelBackground;
        #endregion Fields



    }
}

/*
 * Holds switch-matrix settings: the BarManagerSettings byte array, the ThreeStages flag and the
 * MainGroup and MiddleGroup numbers. It serializes them by hand through ISerializable.
 * GetObjectData first raises OnBeforeSettingsSave, letting subscribers update the fields before
 * they are written. The protected constructor then reads back the same four keys.
 */
using System;
using Sydefen.CYTEZA;
using System.Runtime.Serialization;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Customization;
using DevExpress.XtraBars.Dock;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.Utils;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.SwitchMatrix
{
    #region EIBSwitchMatrixSettings (Class)

    [Serializable]	
    public class EIBSwitchMatrixSettings : ISerializable
    {

        #region public class members

        public byte[] BarManagerSettings;
        public bool ThreeStages = true;

        public event EventHandler OnBeforeSettingsSave;

        #endregion public class members


        #region ISerializable member

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // A failing handler is only logged, so the four values are still written
                // afterwards.
                if (OnBeforeSettingsSave != null)
                    OnBeforeSettingsSave(this, new EventArgs());
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            info.AddValue("BarManagerSettings", BarManagerSettings);
            info.AddValue("ThreeStages", ThreeStages);
            info.AddValue("MainGroup", MainGroup);
            info.AddValue("MiddleGroup", MiddleGroup);
        }

        /// <summary>
        /// These have no initializers, so after the parameterless constructor both are 0 until set.
        /// </summary>
        public int  MainGroup, MiddleGroup;

        /// <summary>
        /// Each of the four keys written by GetObjectData must be present, because
        /// SerializationInfo throws on a missing name.
        /// </summary>
        protected EIBSwitchMatrixSettings(SerializationInfo info, StreamingContext context)
        {
            BarManagerSettings = (byte[])info.GetValue("BarManagerSettings", typeof(byte[]));
            ThreeStages = info.GetBoolean("ThreeStages");

            MainGroup = info.GetInt32("MainGroup");
            MiddleGroup = info.GetInt32("MiddleGroup");
        }

        /// <summary>
        /// Leaves ThreeStages true, BarManagerSettings null and both groups 0.
        /// </summary>
        public EIBSwitchMatrixSettings() { }
	

        #endregion ISerializable member

    }

    #endregion EIBSwitchMatrixSettings (Class)
}

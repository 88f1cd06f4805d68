using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using DevExpress.Utils.Extensions;
using Sydefen;
namespace Sydefen.CYTEZA
{
    /// <summary>
    /// This class contains a custom editor for the device list property.
    /// </summary>
    public class EIBDeviceListEditor : UITypeEditor
    {
        public EIBDeviceListEditor()
            : base()
        {
            // Class constructor, nothing to do here	
        }

        [
        System.Security.Permissions.PermissionSet(
            System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The modal style shows a button with an ellipsis on the property field.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// The dialog works on the list instance itself, not a copy. On OK the dialog's list is
        /// returned. Otherwise the address structure saved beforehand is restored and the original
        /// value is returned.
        /// </summary>
        [
        System.Security.Permissions.PermissionSet(
            System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // We have to be sure we are working with the correct value.
            if (!(value is EIBDeviceList))
            {
                // Any value that is not an EIBDeviceList is handed back unchanged, and no dialog
                // is shown.
                return value;
            }

            // Get IWindowsFormsEditorService service interface.
            // This service let us create inside our .NET application a form view, by calling its
            // ShowDialog method.
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));


            // Be sure we have the interface and then show the dialog on screen.
            if (edSvc != null)
            {
                using (EIBConnectionMenu editorDialog = new EIBConnectionMenu())
                {
                    //Ursprüngliche Struktur merken falls das Modal mit Abbrechen beendet wurde.
                    Sydefen.CYTEZA.ETSImport.ETSDef.GroupAddressStructure astruct = ((EIBDeviceList)value).AddressStructure;

                    //Get the EIBDeviceList from the property, and give it to the editorDialog.
                    editorDialog.deviceList = (EIBDeviceList)value;
                    //Show the dialog

                    DialogResult res = edSvc.ShowDialog(editorDialog);

                    //Check result
                    if (res == DialogResult.OK)
                    {
                        return editorDialog.deviceList;
                    }
                    ((EIBDeviceList)value).AddressStructure = astruct;
                }
                // This runs only when the editor service was available, after the dialog has been
                // disposed.
                GC.Collect(GC.MaxGeneration);
            }

            // No properties are changed, return the original value.
            return value;
        }

        public object InvokeDeviceListEditorForm()
        {
            return null;
        }

    }
}

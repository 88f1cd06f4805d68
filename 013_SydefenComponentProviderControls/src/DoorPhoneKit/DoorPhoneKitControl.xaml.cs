/*
 * Binds the door phone kit view to page switching and to its settings dialog. The constructor
 * subscribes to OnShowSettingsDialog when the view model implements IVoipClientMachineSettings.
 * The handler opens a modal VoipSettingsDialog on the same DataContext and, if the dialog is
 * accepted, passes GetSettings() to ApplySettingsCommand. Leaving the page cancels a dialog that
 * is still open and stops the camera stream in doorPhoneControlKitUC. Entering the page restarts
 * the stream if StartStop is false. Dispose undoes the subscription and releases the child control
 * and the template before base.Dispose.
 */
using Sydefen.Component.Definitions;
using Sydefen.Utils.VoIP;
using System;
using IDs = Sydefen.Definitions.IDs;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.MVVM;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhone;
using Sydefen.ComponentProvider.ViewModelVisible.DoorPhoneKit;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhoneKit
{
    /// <summary>
    /// SydefenControl für das Türsprechanlagen-Kit
    /// </summary>
    public partial class DoorPhoneKitControl : SydefenControl
    {
        /// <summary>
        /// Non-null only between creation and the end of SettingsDialogShow, and PrepareSwitchPage
        /// relies on this to find an open dialog.
        /// </summary>
        private VoipSettingsDialog wnd;

        #region Dispose
        //*********************************************************************
        /// <summary>
        /// Konstruktor des DoorPhoneKitControl Komponenten
        /// </summary> 
        /// <param name="ecvm"></param>
        public DoorPhoneKitControl(SydefenComponentViewModel ecvm)
            : base(ecvm)
        {

            #region Default
            //*** TEMPLATE 3.3 : 0 - SydefenControl mit PrepareSwitchPage / AfterSwitchPageCrtl / Dispose

            InitializeComponent();


            var vm = this.DataContext as IVoipClientMachineSettings;

            if (vm != null)
            {
                // The -= before += prevents a second registration of the same handler on the same
                // view model.
                vm.OnShowSettingsDialog -= vm_OnShowSettingsDialog;
                vm.OnShowSettingsDialog += vm_OnShowSettingsDialog;
            }
            #endregion
        }

        private void vm_OnShowSettingsDialog()
        {
            SettingsDialogShow();
        }


        //*********************************************************************
        /// <summary>
        /// Shows the Dialog
        /// </summary>
        public void SettingsDialogShow()
        {
            try
            {

                wnd = new VoipSettingsDialog();

                wnd.DataContext = this.DataContext;
                wnd.Owner = Window.GetWindow(this);
                wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // A null or false result from ShowDialog means the dialog was not accepted, and
                // the view model is left unchanged.
                if (wnd.ShowDialog().Equals(true))
                {
                    // ApplySettingsCommand is reached through the same interface used for the
                    // subscription, so settings can be applied on any view model that can raise
                    // the request.
                    var vm = this.DataContext as IVoipClientMachineSettings;

                    if (vm != null)
                        vm.ApplySettingsCommand.Execute(wnd.GetSettings());
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                wnd = null;
            }
        }


        //*********************************************************************
        /// <summary>
        /// wird vom PageContainer aufgerufen
        /// ev. aktuelle Aktionen im Control beenden
        /// </summary>
        public override void PrepareSwitchPage(IDs.PPCID PageID)
        {
            base.PrepareSwitchPage(PageID);

            try
            {
                // The dialog is cancelled before the stream is stopped. An exception in either
                // step is logged and skips the rest of the try block.
                wnd?.CloseWithCancel();
                doorPhoneControlKitUC.UcIpCamViewer.StopVideoStream();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        //*********************************************************************
        /// <summary>
        /// ist nun live,
        /// Aktionen anwerfen, Polling,...
        /// </summary>
        public override void AfterSwitchPageCrtl(IDs.PPCID PageID)
        {
            //* Base zumindest einmal ausführen, damit auch das Basis-Control über die Geschehnisse bescheid weiß
            base.AfterSwitchPageCrtl(PageID);

            try
            {
                // Starting only while StartStop is false leaves the viewer untouched when
                // StartStop is already true.
                if (doorPhoneControlKitUC.UcIpCamViewer.StartStop == false)
                {
                    doorPhoneControlKitUC.UcIpCamViewer.StartVideoStream();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }


        }

        //*********************************************************************
        /// <summary>
        /// wird aufgerufen, wenn die Componente nicht mehr benötigt wird
        /// Vor allem für Warum-nicht-aufgeräumt-suche
        /// </summary>
        public override void Dispose()
        {
            //*** Alles, was bei Dispose gelöscht werden soll, kommt hier rein, 

            var vm = this.DataContext as IVoipClientMachineSettings;

            if (vm != null)
            {
                vm.OnShowSettingsDialog -= vm_OnShowSettingsDialog;
            }


            // The child control is released before the template and the base class, and the
            // template reference is then cleared so this control no longer points to it.
            doorPhoneControlKitUC.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
            base.Dispose();
        }


        #endregion
    }

  
}

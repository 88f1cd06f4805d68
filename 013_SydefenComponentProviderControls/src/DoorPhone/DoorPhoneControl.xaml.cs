/*
 * Hosts the door phone view on a page and ties its life cycle to page switching. The constructor
 * hooks the view model's settings request event, so a request from the view model opens a modal
 * VoipSettingsDialog that shares this control's DataContext, and accepted settings go back through
 * ApplySettingsCommand. PrepareSwitchPage cancels any open dialog and stops the IP camera stream
 * in doorPhoneControlUC. AfterSwitchPageCrtl restarts that stream when the page is shown again.
 * Dispose unhooks the event, then disposes the child control and the template before the base
 * class.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhoneKit;
using Sydefen.ComponentProvider.ViewModelVisible.DoorPhone;
using Sydefen.ComponentProvider.ViewModelVisible.DoorPhoneKit;
using Sydefen.Definitions;
using Sydefen.Definitions.MVVM;
using Sydefen.Utils.VoIP;
using Ozeki.Media.Video.Controls;
using System;
using IDs = Sydefen.Definitions.IDs;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhone
{
    /// <summary>
    /// SydefenControl für die Türsprechanlage
    /// </summary>
    public partial class DoorPhoneControl : SydefenControl, IDisposable
    {

        /// <summary>
        /// Holds the settings dialog only while SettingsDialogShow runs and is reset to null
        /// afterwards, so PrepareSwitchPage can cancel a dialog that is still open.
        /// </summary>
        private VoipSettingsDialog wnd;

        #region Dispose
        //*********************************************************************
        /// <summary>
        /// Konstruktor des DoorPhoneControl Komponenten
        /// </summary> 
        /// <param name="ecvm"></param>
        public DoorPhoneControl(SydefenComponentViewModel ecvm)
            : base(ecvm)
        {

            #region Default
            //*** TEMPLATE 3.3 : 0 - SydefenControl mit PrepareSwitchPage / AfterSwitchPageCrtl / Dispose

            InitializeComponent();


            // When the DataContext does not implement IVoipClientMachineSettings, the as-cast
            // yields null and no settings request is hooked.
            var vm = this.DataContext as IVoipClientMachineSettings;

            if (vm != null)
            {
                // Removing before adding keeps the handler registered once, even if this control
                // already hooked the same view model.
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

                // The dialog binds to the same view model as this control, and Owner plus
                // CenterOwner center it over the window that contains this control.
                wnd.DataContext = this.DataContext;
                wnd.Owner = Window.GetWindow(this);
                wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // ShowDialog returns a nullable bool, and Equals(true) treats both false and null
                // as cancel, so settings are applied only when the dialog is accepted.
                if (wnd.ShowDialog().Equals(true))
                {
                    var vm = this.DataContext as DoorPhoneViewModel;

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
                // Clearing the field in finally, even after an exception, marks that no dialog is
                // open any more.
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
                // Both steps share one try block, so an exception from closing the dialog skips
                // stopping the stream and is only logged.
                wnd?.CloseWithCancel();
                doorPhoneControlUC.UcIpCamViewer.StopVideoStream();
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
                if(doorPhoneControlUC.UcIpCamViewer.StartStop == false)
                {
                    doorPhoneControlUC.UcIpCamViewer.StartVideoStream();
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

            var vm = this.DataContext as DoorPhoneViewModel;

            if(vm != null)
            {
                vm.OnShowSettingsDialog -= vm_OnShowSettingsDialog;
            }

            doorPhoneControlUC.Dispose();

            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;

            base.Dispose();
        }
        #endregion

    }

  
}

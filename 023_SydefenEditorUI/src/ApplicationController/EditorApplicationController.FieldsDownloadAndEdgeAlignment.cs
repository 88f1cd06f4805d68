/*
 * Holds part of the editor application controller's state together with two kinds of action:
 * downloading a solution from a server, and the four outermost-edge alignment commands.
 * DownloadSolution runs in a fixed order. It closes any open solution with the user's consent,
 * asks for a target folder, discovers a server and downloads into that folder, then opens a
 * solution file found there. The popup window is shown through UpdateUI before each long step and
 * closed in a finally block. The edge-alignment methods forward to the shared _PageDesigner and
 * only log what it throws, so nothing from them reaches the caller.
 */
using Sydefen.ComponentModel;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.Facade;
using Sydefen.Configuration;
using Sydefen.Configuration.Access;
using Sydefen.Configuration.Demo;
using Sydefen.Component.Definitions.Component;
using Sydefen.Component.Definitions.Component.ComponentDescriptions;
using Sydefen.Component.Definitions.Component.Converter;
using Sydefen.Component.Definitions.Component.Property;
using Sydefen.Component.Definitions.Features;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Component.Features;
using Sydefen.ComponentModel.Extensions;
using Sydefen.ComponentProviderRepository.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Components;
using Sydefen.Definitions.Exceptions;
using Sydefen.Definitions.Facade;
using Sydefen.Definitions.Features;
using Sydefen.Definitions.Helper;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.ParameterStructures;
using Sydefen.Definitions.Serializables;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Actions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.Facade;
using Sydefen.Editor.Definitions.Operations;
using Sydefen.Editor.Definitions.SimulationOperation;
using Sydefen.Editor.UI.Commands;
using Sydefen.Editor.UI.Export;
using Sydefen.Editor.UI.Operations;
using Sydefen.Editor.Definitions.Export_Import;
using Sydefen.Editor.UI;
using Sydefen.Editor.UI.ActionManager;
using Sydefen.Editor.UI.LayerControlWindow;
using Sydefen.Editor.UI.TranslatorDictionaryControl;
using Sydefen.Editor.UI.Pages;
using Sydefen.Editor.UI.PopUpWindow;
using Sydefen.Editor.UI.ProjectWindow;
using Sydefen.Editor.UI.ServerDiscovery;
using Sydefen.Editor.UI.UndoRedo;
using Sydefen.Editor.Tools.EditorFileManager;
using Sydefen.Editor.Tools.MostRecentFiles;
using Sydefen.Editor.WpfControls;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Global.Debug;
using Sydefen.Tools.Facade;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraBars.Ribbon;
using Sydefen.Component.Communication.Facade;
using Sydefen.ComponentProvider.BasicControls;
using Sydefen.ComponentProvider.BasicControls.WPF.UIElementWrapper;
using Sydefen.ComponentProviderRepository.Repository.SydefenComponentInfoRepository;
using Sydefen.ComponentProviderRepository.Repository.ToolComponentInfoRepository;
using Sydefen.Component.Definitions.Property;
using Sydefen.Component.Definitions.Web;
using Sydefen.Component.Definitions.WebMask;
using Sydefen.ComponentModel.Container;
using Sydefen.DataPackets;
using Sydefen.CYTEZA.Datapoints;
using Sydefen.WcfService.ServiceContracts;
using ParamsInputDialog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using Sydefen.Editor.UI.ComponentWindow;
using Sydefen.Editor.UI.CommunicationWindow;
using Sydefen.Editor.UI.NetWindow;
using Sydefen.Editor.UI.ComponentPropertiesWindow;
using Sydefen.Editor.UI.DatapointListWindow;
using Sydefen.Editor.UI.FilesWindow;
using Sydefen.Editor.UI.ColorsWindow;
using Sydefen.UI.Resources;
using Sydefen.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using Sydefen.Component.Communication.Modul.Interfaces;
using Sydefen.Component.Definitions.Component.SinglePropertyToolComponent;
using Sydefen.Definitions.IDs.VisualChildControl;
using Sydefen.Definitions.Info.Language;
using Sydefen.Editor.UI.PopUpWindow.Factories;
using Sydefen.Utils;
using Sydefen.Editors;
using Sydefen.Utils.Settings;
using System.Timers;
using Sydefen.Component.Communication.Facade.MediaModule;
using Sydefen.Editor.UI.Commands.TypeConverter;
using Sydefen.CYTEZA;
using Image = System.Drawing.Image;
using Size = System.Windows.Size;
using Timer = System.Timers.Timer;
using Sydefen.Layer.Communication.ClientModul;

namespace Sydefen.Editor.UI.ApplicationController
{
    public partial class EditorApplicationController : IEditorApplicationController
    {
        /// <summary>
        /// Readonly and created together with the controller, so the same list object exists for
        /// the controller's whole lifetime and is never null.
        /// </summary>
        private readonly IDockingWindowPresenterList _Presenters = new IDockingWindowPresenterList();

        /// <summary>
        /// Created together with the controller, which lets the four alignment methods below call
        /// it without a null check.
        /// </summary>
        private PageDesigner _PageDesigner = new PageDesigner();

        private PageViewsCollection _PageViews = new PageViewsCollection();

        private int _VisiblePageCount = 10;

        /// <summary>
        /// This is a System.Timers.Timer through the alias at the top. It is created stopped, and
        /// it raises Elapsed on a thread-pool thread unless a SynchronizingObject is set, so a
        /// handler that touches WinForms or WPF controls has to marshal back to the UI thread.
        /// </summary>
        private Timer _DemoModusTimer = new Timer();

        private int pastePositionCounter = 1;


        /// <summary>
        /// Queue&lt;T&gt; does no synchronization of its own, so any access from more than one
        /// thread needs an outside lock such as LockActionQueue around every Enqueue, Dequeue and
        /// Count.
        /// </summary>
        Queue<IEditorAction> _ActionQueue = new Queue<IEditorAction>();
        private object LockActionQueue = new object();
        /// <summary>
        /// Created unsignaled. Once Set, it stays signaled for every waiting or later-checking
        /// thread until Reset is called.
        /// </summary>
        private ManualResetEvent _StopActionThread = new ManualResetEvent(false);

        /// <summary>
        /// Seven property names kept in a list. List&lt;string&gt;.Contains uses ordinal,
        /// case-sensitive string equality, so an entry matches only a name with exactly the same
        /// casing.
        /// </summary>
        private List<string> _ExcludedProperties = new List<string>() { "ID", "ParentID", "MasterPageID", "Name", "Width", "Height", "ViewModels" };
        /// <summary>
        /// XAML markup for an EditorWrapperControl that wraps a TriStateButtonControl, with its
        /// template, reflection and shadow styles written inline and its parent and tag IDs stored
        /// as PPCID elements. Every quote inside is escaped for C#, so edits must keep each
        /// backslash-quote pair intact.
        /// </summary>
        private string sButton = "<EditorWrapperControl IsMasterPageControl=\"False\" IsSydefenContainerChild=\"False\" IsSydefenContainerControl=\"False\" Style=\"{av:DynamicResource SydefenWrapperControlSimulationOff}\" RenderTransformOrigin=\"0.5,0.5\" xmlns=\"clr-namespace:Sydefen.ComponentProvider.ControlsBase.WPF;assembly=Sydefen.ComponentProvider.ControlsBase.WPF\" xmlns:edid=\"clr-namespace:Sydefen.Definitions.IDs;assembly=Sydefen.Definitions\" xmlns:ecpcvwpfb=\"clr-namespace:Sydefen.ComponentProvider.ControlsVisible.WPF.Button;assembly=Sydefen.ComponentProvider.ControlsVisible.WPF\" xmlns:ecpbcwpf=\"clr-namespace:Sydefen.ComponentProvider.BasicControls.WPF;assembly=Sydefen.ComponentProvider.BasicControls.WPF\" xmlns:av=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"><EditorWrapperControl.ParentID><edid:PPCID ProjID=\"0\" PageID=\"0\" CompID=\"0\" /></EditorWrapperControl.ParentID><EditorWrapperControl.Tag><edid:PPCID ProjID=\"1\" PageID=\"1\" CompID=\"13\" /></EditorWrapperControl.Tag><ecpcvwpfb:TriStateButtonControl FileNameXaml=\"\" Name=\"SydefenControl\" ToolTip=\"{x:Null}\" AllowDrop=\"True\" Opacity=\"1\" Visibility=\"Visible\"><ecpcvwpfb:TriStateButtonControl.Tag><edid:PPCID ProjID=\"1\" PageID=\"1\" CompID=\"13\" /></ecpcvwpfb:TriStateButtonControl.Tag><ecpbcwpf:SydefenComponentControlTemplate IsShadowOn=\"False\" ShadowColor=\"#FF696969\" ShadowDirection=\"316\" ShadowDepth=\"14\" ShadwoBlurRadius=\"19\" ShadowOpacity=\"1\" IsReflectionVisible=\"False\" ReflectionOpacity=\"0.4\" ReflectionDistance=\"0\" CornerRadius=\"10\" BackgroundBrush=\"#FF8A2BE2\" BorderBrush=\"#FFFFFFFF\" BorderThickness=\"0,0,0,0\" IsTabStop=\"False\" Name=\"SydefenComponentControlTemplate\"><ecpbcwpf:SydefenComponentControlTemplate.Style><av:Style TargetType=\"ecpbcwpf:SydefenComponentControlTemplate\"><av:Style.Resources><av:ResourceDictionary /></av:Style.Resources><av:Setter Property=\"av:Control.Template\"><av:Setter.Value><av:ControlTemplate TargetType=\"ecpbcwpf:SydefenComponentControlTemplate\"><av:Grid Name=\"Grid\"><ecpbcwpf:ReflectionContainerControl IsReflectionVisible=\"False\" ReflectionDistance=\"1\" ReflectionOpacity=\"0.3\" IsTabStop=\"False\" Name=\"PART_ReflectionContainerControl\" FocusVisualStyle=\"{x:Null}\"><ecpbcwpf:ReflectionContainerControl.Style><av:Style TargetType=\"ecpbcwpf:ReflectionContainerControl\"><av:Style.Resources><av:ResourceDictionary /></av:Style.Resources><av:Setter Property=\"av:Control.Template\"><av:Setter.Value><av:ControlTemplate TargetType=\"ecpbcwpf:ReflectionContainerControl\"><av:Grid><av:Grid.RowDefinitions><av:RowDefinition /><av:RowDefinition MaxHeight=\"1\" /></av:Grid.RowDefinitions><av:Border BorderThickness=\"0,0,0,0\" av:Grid.Row=\"0\"><av:ContentPresenter Content=\"{av:TemplateBinding av:ContentControl.Content}\" Name=\"ContentControl\" HorizontalAlignment=\"Stretch\" VerticalAlignment=\"Stretch\" /></av:Border><av:Grid Visibility=\"Visible\" IsHitTestVisible=\"False\" av:Grid.Row=\"1\"><av:Grid.RowDefinitions><av:RowDefinition MaxHeight=\"Infinity\" /><av:RowDefinition /></av:Grid.RowDefinitions><av:Border BorderThickness=\"0,0,0,0\" Opacity=\"1\" av:Grid.Row=\"1\"><av:Border.Background><av:VisualBrush><av:VisualBrush.Visual><av:ContentPresenter Content=\"{av:TemplateBinding av:ContentControl.Content}\" Name=\"ContentControl\" HorizontalAlignment=\"Stretch\" VerticalAlignment=\"Stretch\" /></av:VisualBrush.Visual><av:VisualBrush.Transform><av:ScaleTransform ScaleY=\"-1.02\" CenterX=\"1\" CenterY=\"1\" /></av:VisualBrush.Transform></av:VisualBrush></av:Border.Background><av:Border.OpacityMask><av:LinearGradientBrush StartPoint=\"0,0\" EndPoint=\"0,1\"><av:LinearGradientBrush.GradientStops><av:GradientStop Color=\"#FF000000\" Offset=\"0\" /><av:GradientStop Color=\"#00FFFFFF\" Offset=\"0.8\" /></av:LinearGradientBrush.GradientStops></av:LinearGradientBrush></av:Border.OpacityMask></av:Border></av:Grid></av:Grid></av:ControlTemplate></av:Setter.Value></av:Setter></av:Style></ecpbcwpf:ReflectionContainerControl.Style><ecpbcwpf:BoarderAndRoundCornerContainerControl CutValue=\"0\" CornerRadius=\"0\" BackgroundBrush=\"#FF000000\" BorderBrush=\"{x:Null}\" BorderThickness=\"0,0,0,0\" IsTabStop=\"False\" Name=\"PART_BoarderAndRoundCornerContainerControl\" FocusVisualStyle=\"{x:Null}\"><ecpbcwpf:BoarderAndRoundCornerContainerControl.Style><av:Style TargetType=\"ecpbcwpf:BoarderAndRoundCornerContainerControl\"><av:Style.Resources><av:ResourceDictionary /></av:Style.Resources><av:Setter Property=\"av:Control.Template\"><av:Setter.Value><av:ControlTemplate TargetType=\"ecpbcwpf:BoarderAndRoundCornerContainerControl\"><av:Border BorderThickness=\"0,0,0,0\" CornerRadius=\"1,1,1,1\" BorderBrush=\"#FF000000\"><av:Border CornerRadius=\"1,1,1,1\" Width=\"{av:TemplateBinding ecpbcwpf:BoarderAndRoundCornerContainerControl.InnerWidth}\" Height=\"{av:TemplateBinding ecpbcwpf:BoarderAndRoundCornerContainerControl.InnerHeight}\"><av:Border.Clip><av:RectangleGeometry RadiusX=\"1\" RadiusY=\"1\" Rect=\"1,1,1,1\" /></av:Border.Clip><av:ContentPresenter Content=\"{av:TemplateBinding av:ContentControl.Content}\" /></av:Border></av:Border></av:ControlTemplate></av:Setter.Value></av:Setter></av:Style></ecpbcwpf:BoarderAndRoundCornerContainerControl.Style><av:ContentPresenter Content=\"{av:TemplateBinding av:ContentControl.Content}\" HorizontalAlignment=\"Stretch\" VerticalAlignment=\"Stretch\" /></ecpbcwpf:BoarderAndRoundCornerContainerControl></ecpbcwpf:ReflectionContainerControl></av:Grid><av:ControlTemplate.Triggers><av:MultiDataTrigger><av:MultiDataTrigger.Conditions><av:Condition Binding=\"{av:Binding Path=IsShadowOn, RelativeSource={av:RelativeSource Mode=Self}}\" Value=\"True\" /></av:MultiDataTrigger.Conditions><av:Setter Property=\"av:UIElement.Effect\" TargetName=\"Grid\"><av:Setter.Value><av:DropShadowEffect ShadowDepth=\"1\" Color=\"#FF808080\" Direction=\"1\" Opacity=\"1\" BlurRadius=\"1\" /></av:Setter.Value></av:Setter></av:MultiDataTrigger><av:MultiDataTrigger><av:MultiDataTrigger.Conditions><av:Condition Binding=\"{av:Binding Path=IsShadowOn, RelativeSource={av:RelativeSource Mode=Self}}\" Value=\"False\" /></av:MultiDataTrigger.Conditions><av:Setter Property=\"av:UIElement.Effect\" TargetName=\"Grid\"><av:Setter.Value><x:Null /></av:Setter.Value></av:Setter></av:MultiDataTrigger></av:ControlTemplate.Triggers></av:ControlTemplate></av:Setter.Value></av:Setter></av:Style></ecpbcwpf:SydefenComponentControlTemplate.Style><av:Grid Background=\"#FF8A2BE2\" Name=\"Grid1\"><av:TextBox TextWrapping=\"Wrap\" TextAlignment=\"Center\" Foreground=\"#FF000000\" FontFamily=\"Arial\" FontSize=\"12\" FontStyle=\"Normal\" FontWeight=\"Normal\" VerticalAlignment=\"Center\" IsHitTestVisible=\"False\" xml:space=\"preserve\"><av:TextBox.TextDecorations><x:Null /></av:TextBox.TextDecorations></av:TextBox></av:Grid></ecpbcwpf:SydefenComponentControlTemplate></ecpcvwpfb:TriStateButtonControl></EditorWrapperControl>";

        private string _LoginPwd = "PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Constructor
        /// </summary>
        public EditorApplicationController()
		{
		}

        /// <summary>
        /// Downloads a solution from a discovered server into a folder the user picks and then
        /// opens a matching solution file from that folder if one exists. Nothing is returned;
        /// every outcome reaches the user only through dialogs, message boxes and the trace.
        /// </summary>
        public void DownloadSolution()
        {
            // Any state other than NotOpen counts as an open solution that has to be closed before
            // downloading.
            SolutionState soltate = ComponentModelFacade.Singleton.GetSolutionState();

            // if a solution is open it have to be closed first
            DialogResult dr = DialogResult.Yes;
            // dr starts as Yes, so when no solution is open the download goes ahead without any
            // question.
            if (soltate != SolutionState.NotOpen)
            {
                dr = _UIFacade.YesNoQuestion(UserMessages.QUESTION_ASK_CLOSE_SOLUTION_FOR_DOWNLOAD);
                if (dr == DialogResult.Yes)
                {
                    // If the user agrees but CloseSolution returns false, dr becomes Abort and no
                    // download is attempted while the old solution is still open.
                    if (!CloseSolution())
                    {
                        dr = DialogResult.Abort;
                    }
                }
            }

            // close was confired by user or was no solution open, we are able to download
            bool bDatabaseDownloadDone = false;
            // Reached with Yes in two cases only: nothing was open, or the user agreed and the
            // close succeeded. A No answer or an Abort ends the method here.
            if (dr == DialogResult.Yes)
            {
                // Passed by ref to Discover, which can fill or replace it before the downloader
                // receives it.
                SydefenServerInfo esi = new SydefenServerInfo();
                bool bOpenSimulation = false;
                string sDownloadPath = String.Empty;

                // determine download path
                dr = _UIFacade.GetDirectory(_GSM.GetSolutionBasePath(), UserMessages.TITLE_DESTINATION_DIRECTORY_FOR_DOWNLOAD, ref sDownloadPath);
                // Only OK from the folder dialog continues. The dialog starts at the solution base
                // path and writes the chosen folder into sDownloadPath.
                if (dr == DialogResult.OK)
                {
                    // PRQA S 4040 1
                    bool bLoop = true;
                    // The loop ends when Discover returns false, when the download succeeds, or
                    // when Download returns false. An exception thrown inside Download itself
                    // leaves bLoop true, so after the warning the loop calls Discover again and
                    // the user can retry.
                    while (bLoop)
                    {
                        // get the server infos and download option
                        if (_Discovery.Discover(ref esi, ref bOpenSimulation, true))
                        {
                            // Every exception lands in the catch, including the one thrown below
                            // for a false result. The catch writes the full exception text to the
                            // trace but shows the user only the message.
                            try
                            {
                                // show the popup window to indicate what is done
                                UpdateUI(UIUpdateCommand.PopUpShow, null);

                                // let the downloader start the work
                                SolutionDownloader downloader = new SolutionDownloader();
                                // do the download
                                if (downloader.Download(esi, ComponentModelFacade.Singleton, sDownloadPath))
                                {
                                    // This flag is the only thing that enables the load step after
                                    // the loop.
                                    bDatabaseDownloadDone = true;
                                    bLoop = false;
                                }
                                else
                                {
                                    // terminate loop on error
                                    bLoop = false;
                                    // download failed
                                    throw new Exception(UserMessages.ERR_MSG_DURING_DOWNLOAD);
                                }
                            }
                            catch (Exception ex)
                            {
                                // close the popup window
                                UpdateUI(UIUpdateCommand.PopUpClose, null);
                                // output error message
                                SimpleTrace.Warning(ex.ToString());
                                MsgBoxes.Warning(ex.Message);
                            }
                            finally
                            {
                                // close the popup window
                                UpdateUI(UIUpdateCommand.PopUpClose, null);
                            }
                        }
                        else
                        {
                            // Discover returned false, so the loop ends with bDatabaseDownloadDone
                            // still false and nothing is opened.
                            bLoop = false;
                        }
                    }

                    if (bDatabaseDownloadDone)
                    {
                        DirectoryInfo di = new DirectoryInfo(sDownloadPath);
                        // Only the top level of the download folder is searched for names matching
                        // the load filter; subfolders are not looked at.
                        FileInfo[] fis = di.GetFiles(SolutionFileSelectHelper.GetLoadFileFilter());
                        // With several matches fis[0] is taken, and Directory.GetFiles makes no
                        // promise about order, so which file that is depends on the file system.
                        // With no match the downloaded data stays on disk and nothing is opened.
                        if (fis.GetLength(0) > 0)
                        {
                            // There is no catch here, so an exception from opening the solution
                            // reaches the caller after the finally has closed the popup.
                            try
                            {
                                // show the popup window to indicate what is done
                                UpdateUI(UIUpdateCommand.PopUpShow, null);

                                // there exist an editor file, so the load option will be offered
                                bool bLoadSuccess = OpenSolutionOnNoSolution(fis[0].FullName);
                                // if a successful was done the ui has to be updated
                                if (bLoadSuccess)
                                {
                                    // for the menu bar toolbar and status bar
                                    UpdateUI(UIUpdateCommand.UpdateSolutionName, ComponentModelFacade.Singleton.GetSolutionName());
                                    // The solution name and menu state are updated only after a
                                    // successful load, and the menu is switched to its
                                    // Communication state.
                                    UpdateUI(UIUpdateCommand.SetMainformMenuState, MainformMenuState.Communication);
                                }
                            }
                            finally
                            {
                                // close the popup window
                                UpdateUI(UIUpdateCommand.PopUpClose, null);
                            }   // try/finally
                        }   //  if (fis.GetLength(0) > 0)
                    }   //  if (bDatabaseDownloadDone)
                }   //  if (DialogResult.OK)
            }   //  if (DialogResult.Yes)
        }   //  public void DownloadSolution()

        /// <summary>
        /// Forwards to the page designer and swallows any exception after writing it to the trace,
        /// so a failed alignment never reaches the caller.
        /// </summary>
        public void OnAlignTopMost()
        {
            try
            {
                _PageDesigner.OnAlignTopMost();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Same forward-and-log pattern as OnAlignTopMost, for the left edge.
        /// </summary>
        public void OnAlignLeftMost()
        {
            try
            {
                _PageDesigner.OnAlignLeftMost();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Same forward-and-log pattern, for the right edge.
        /// </summary>
        public void OnAlignRightMost()
        {
            try
            {
                _PageDesigner.OnAlignRightMost();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Same forward-and-log pattern, for the bottom edge.
        /// </summary>
        public void OnAlignBottomMost()
        {
            try
            {
                _PageDesigner.OnAlignBottomMost();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
    }
}

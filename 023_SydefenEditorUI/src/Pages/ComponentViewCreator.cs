using System;
using System.IO;

using System.Windows.Markup;
using System.Windows.Controls;

using Sydefen.Utils.AssemblyTools;
using Sydefen.ComponentModel;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.ControlsBase.WPF;
using Sydefen.Definitions;

using Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage;

namespace Sydefen.Editor.UI.Pages
{
	/// <summary>
	/// Creates component views by their types at runtime and connects them to the page designer.
	/// </summary>
	public class ComponentViewCreator
    {
		#region Instance part

		/// <summary>
		/// Function must create the view represantation with some assambley types
		/// The created view reprasantation must registered in EditorView
		/// </summary>
		/// <param name="pagdes"></param>
		/// <param name="epv"></param>
		/// <param name="cti"></param>
		/// <param name="ecvm"></param>
		public static void CreateAndConnectComponentView(PageDesigner pagdes, IEditorPageView epv, IComponentTypeInfo cti, SydefenComponentViewModel ecvm)
		{
			// create control
			Control myCtrl = CreateComponentView(cti, ecvm);

			// CreateComponentView stores the wrapper in ecvm.Ctrl, and AddComponentViewToPageView
			// reads it from there rather than from myCtrl.
			if (myCtrl != null)
			{
                AddComponentViewToPageView(pagdes, epv, ecvm, false);
            }
            else
            {
                throw new InvalidOperationException("Component view could not be created.");
            }
        }

		/// <summary>
		/// Create a Component view bases on a ComponentTypeInfo. Special treatment for Central and Master Page components must be derived
		/// </summary>
		/// <param name="ctpi"></param>
		/// <param name="ecvm"></param>
		/// <returns></returns>
		public static Control CreateComponentView(IComponentTypeInfo ctpi, SydefenComponentViewModel ecvm)
		{
			Control myCtrl = CreateControl(ctpi, ecvm);
			if (myCtrl == null)
			{
				return null;
			}
			EditorWrapperControl ewc = new EditorWrapperControl(ecvm, myCtrl);
			
			// The wrapper and the inner control both carry the component ID in Tag, so either one
			// can be traced back to its view model.
			ewc.Tag = ecvm.ID;
			// ecvm.Ctrl must be set before the view is added or connected, because those steps
			// take the control from the view model.
			ecvm.Ctrl = ewc;
			myCtrl.Tag = ecvm.ID;// only for data binding

			return ewc;
		}

		/// <summary>
		/// Create a Component view based on its XAML representation
		/// </summary>
		/// <param name="sXamlRep"></param>
		/// <returns></returns>
		public static Control CreateComponentView(string sXamlRep, SydefenComponentViewModel ecvm)
		{
			StringReader stringReader = new StringReader(sXamlRep);

			System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(stringReader);
			
			Control myCtrl = (Control)XamlReader.Load(xmlReader);
			// A markup root that is not an EditorWrapperControl gives null here, and ecvm is then
			// left unchanged.
			EditorWrapperControl ewc = myCtrl as EditorWrapperControl;

			if (ewc != null)
			{				
				ewc.Tag = ecvm.ID;
				ecvm.Ctrl = ewc;
				// The wrapper's content is taken to be the inner component control, which gets the
				// same ID tag as in the type-based path.
				Control toTag = (Control)ewc.Content;
				toTag.Tag = ecvm.ID;
			}

			return ewc;
		}

		/// <summary>
		/// Is Copying component to avoid the container bindings
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static Control DeepCopy(Control element, ref string sXamlRepresentation)
		{
			try
			{
				// The markup is handed back through the ref parameter before loading, so the
				// caller gets it even when loading fails.
				sXamlRepresentation = System.Windows.Markup.XamlWriter.Save(element);
				StringReader stringReader = new StringReader(sXamlRepresentation);

				System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(stringReader);

				Control myCtrl = (Control)XamlReader.Load(xmlReader);
				
				return myCtrl;
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}

			// Any failure in saving or loading is logged as a warning and gives null instead of an
			// exception.
			return null;
		}

		/// <summary>
		/// Must be in respect of the component type
		/// </summary>
		/// <param name="ctp"></param>
		/// <param name="ecvm"></param>
		/// <returns></returns>
		private static Control CreateControl(IComponentTypeInfo ctp, SydefenComponentViewModel ecvm)
		{
			// create dynamically the wanted component with its type stored by its type information
			Control control = null;
			// The control type is resolved from the assembly file, namespace and name held in the
			// type information.
			Type type = AssemblyFunctions.GetTypeFromAssembly(ctp.ControlTypeAssemblyFile,
																ctp.ControlTypeNamespace, 
																ctp.ControlTypeName);
			try
			{
				// The control is built through a constructor that takes the view model as its only
				// argument. If construction or the cast fails, it is logged as an error and null
				// is returned.
				control = (UserControl)System.Activator.CreateInstance(type, ecvm);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

			return control;
		}

		/// <summary>
		/// Disposing of the entire view part with all tail into the EditorView including the part in PageDesigner (PageComponentViewModel)
		/// </summary>
		/// <param name="cpf"></param>
		/// <param name="ecvm"></param>
		public static void DisposeComponentView(PageDesigner pagdes, IEditorPageView cpf, SydefenComponentViewModel ecvm)
			{
			// Diconnect the PageDesigner from this ComponentView

			DisconnectComponentViewFromPageDesigner(pagdes, ecvm);
			
			// While a master page is being edited, its components are removed as ordinary ones. On
			// a normal page, the component's own flag decides which part it is removed from.
			if ( cpf.IsMasterPage == true)
			{
				cpf.RemoveControl(ecvm.Parent, ecvm.Ctrl, false);
			}
			else
			{
				// The decision whether the Master Page Part or not that Flag must be handed to the Component
				cpf.RemoveControl(ecvm.Parent, ecvm.Ctrl, ecvm.IsMasterPageComponent);
			}

			if (ecvm.Ctrl != null)
			{
				((SydefenWrapperBaseClass)ecvm.Ctrl).Dispose();
				ecvm.Ctrl = null;
			}
			else
			{
				// A missing control is only traced; the removal above has already run with a null
				// control.
				SimpleTrace.Warning("CVC ecvm.Ctrl is null. ID: "+ecvm.ID.ToString());
			}
		}

		/// <summary>
		/// For Normal Pages and for Master Pages  specific page adding to the Editor UI Elements
		/// </summary>
		/// <param name="pagdes">PageDesigne representation</param>
		/// <param name="ep">the Editor Page representation</param>
		/// <param name="ecvm">The new created Component View Model</param>
		/// <param name="MasterPagePart">Flag is set for adding a component to the MasterPage</param>
		public static void AddComponentViewToPageView(	PageDesigner pagdes, IEditorPageView ep, SydefenComponentViewModel ecvm, bool MasterPagePart)
		{
			// Master page parts are added without designer events, so they cannot be selected,
			// moved or edited from this page.
			if (MasterPagePart == false)
			{
				if (ecvm.IsMasterPageComponent)
				{
					ep.AddControl(ecvm.Parent, ecvm.Ctrl, MasterPagePart);

					ConnectComponentViewToPageDesigner(pagdes, ecvm);
				}
				else
				{
					// Adding a media viewer marks the page to be held in cache, both on the page
					// view and on its page view model. This happens once, while the flag is still
					// false, and the flag is never reset here.
					if ( (ep.HoldInCache == false) && ( ecvm.GetType().FullName.Equals("Sydefen.ComponentProvider.ViewModelVisible.MediaViewer.MediaViewerViewModel")))
					{
						ep.HoldInCache = true;
						SydefenPageViewModel mpvm = ep.PageControl.DataContext as SydefenPageViewModel;
						// The page control's DataContext may not be a page view model; in that
						// case only the view's flag is set.
						if ( mpvm != null)
						{ 
							mpvm.HoldInCache = true;
						}
					}
					ep.AddControl(ecvm.Parent, ecvm.Ctrl, MasterPagePart);
					ConnectComponentViewToPageDesigner(pagdes, ecvm);
				}
			}
			else
			{
				ep.AddControl(ecvm.Parent, ecvm.Ctrl, MasterPagePart);
			}
		}

		public static void RemoveComponentViewFromPageView(PageDesigner pagdes, IEditorPageView ep, SydefenComponentViewModel ecvm, bool MasterPagePart)
		{
			// This mirrors AddComponentViewToPageView: master page parts are removed without
			// disconnecting, because they were never connected.
			if (MasterPagePart == false)
			{
				if (ecvm.IsMasterPageComponent)
				{
					ep.RemoveControl(ecvm.Parent, ecvm.Ctrl, MasterPagePart);

					DisconnectComponentViewFromPageDesigner(pagdes, ecvm);
				}
				else
				{
					ep.RemoveControl(ecvm.Parent, ecvm.Ctrl, MasterPagePart);

					DisconnectComponentViewFromPageDesigner(pagdes, ecvm);
				}
			}
			else
			{
				ep.RemoveControl(ecvm.Parent, ecvm.Ctrl, MasterPagePart);
			}
		}
		/// <summary>
		/// Is called to modify or disconnect the model representation into the parent editor view
		/// </summary>
		/// <param name="pagdes"></param>
		/// <param name="ep"></param>
		/// <param name="ecvm"></param>
		/// <param name="MasterPagePart"></param>
		public static void DisconnectComponentViewModelFromView(PageDesigner pagdes, IEditorPageView ep, SydefenComponentViewModel ecvm, bool MasterPagePart)
		{
			// Master page parts were never connected to the designer, so there is nothing to undo
			// for them.
			if (MasterPagePart == false)
			{
				DisconnectComponentViewFromPageDesigner(pagdes, ecvm);
			}
		}

		#region Connect Disconnect

		public static void ConnectComponentViewToPageDesigner(PageDesigner pagdes, SydefenComponentViewModel ecvm)
		{
			// Without a control nothing is wired and only a warning is traced.
			if (ecvm.Ctrl != null)
			{
				// PageDesigner is a ContentControl
				// These control is holding a single component
				// Therefore The manual selection handlings are connected per component
				// The current selection management is used

				EditorWrapperControl ctrl = (EditorWrapperControl)ecvm.Ctrl;

				// Every handler added here has a matching removal in
				// DisconnectComponentViewFromPageDesigner. Connecting the same control twice would
				// deliver each event twice.
				ctrl.OnDeselectAdditionalComponent += pagdes.Ctrl_OnDeselectAdditionalComponent;
				ctrl.OnSelectAdditionalComponent += pagdes.Ctrl_OnSelectAdditionalComponent;
				ctrl.OnSelectSingleComponent += pagdes.Ctrl_OnSelectSingleComponent;
				ctrl.OnClearPageSelection += pagdes.Ctrl_OnClearPageSelection;
				// The explicit delegate matches the one removed in Disconnect, because delegates
				// compare equal by target and method.
				ctrl.OnRubberbandSelectionFinished += new NotifyRubberbandSelectionFinishedDelegateT(pagdes.ep_OnRubberbandSelectionFinished);
				ctrl.OnComponentMoved += pagdes.Ctrl_OnComponentMoved;
				ctrl.OnComponentMove += pagdes.Ctrl_OnComponentMove;
				ctrl.OnComponentResized += pagdes.Ctrl_OnComponentResized;
				ctrl.OnComponentResize += pagdes.Ctrl_OnComponentResize;
				ctrl.OnComponentRotated += pagdes.Ctrl_OnComponentRotated;
				ctrl.OnComponentRotate += pagdes.Ctrl_OnComponentRotate;

				//-----------------------------
				// Component actions like copy/paste/cut
				ctrl.OnCopyComponent += pagdes.Ctrl_OnCopyComponentFromDesigner;
				ctrl.OnCopyExternalComponent += pagdes.Ctrl_OnCopyExternalComponentFromDesigner;
				ctrl.OnCutComponent += pagdes.Ctrl_OnCutComponentFromDesigner;
				ctrl.OnPasteComponent += pagdes.Ctrl_OnPasteComponentFromDesigner;
				ctrl.OnPasteExternalComponent += pagdes.Ctrl_OnPasteExternalComponentFromDesigner;
				ctrl.OnDeleteComponent += pagdes.Ctrl_OnDeleteComponentFromDesigner;
				ctrl.OnComponentDoubleClick += pagdes.Ctrl_OnComponentDoubleClickFromDesigner;
				ctrl.OnEditModeChanged += pagdes.Crtl_OnEditModeChanged;
			}
			else
			{
				SimpleTrace.Warning("CVC ecvm.Ctrl is null.");
			}
		}

		/// <summary>
		/// Handles the disconnect from Editor part
		/// </summary>
		/// <param name="pagdes"></param>
		/// <param name="ecvm"></param>
		public static void DisconnectComponentViewFromPageDesigner(PageDesigner pagdes, SydefenComponentViewModel ecvm)
		{
			// The control must still be set when this runs, so callers disconnect before clearing
			// ecvm.Ctrl.
			if (ecvm.Ctrl != null)
			{
				// PageDesigner is a ContentControl
				// These control is holding a single component
				// Therefore The manual selection handlings are disconnected manually
				// The current selection management is used

				EditorWrapperControl ctrl = (EditorWrapperControl)ecvm.Ctrl;

				ctrl.OnDeselectAdditionalComponent -= pagdes.Ctrl_OnDeselectAdditionalComponent;
				ctrl.OnSelectAdditionalComponent -= pagdes.Ctrl_OnSelectAdditionalComponent;
				ctrl.OnSelectSingleComponent -= pagdes.Ctrl_OnSelectSingleComponent;
				ctrl.OnClearPageSelection -= pagdes.Ctrl_OnClearPageSelection;
				// A new delegate instance still removes the handler added in Connect, since
				// removal matches by target and method.
				ctrl.OnRubberbandSelectionFinished -= new NotifyRubberbandSelectionFinishedDelegateT(pagdes.ep_OnRubberbandSelectionFinished);
				ctrl.OnComponentMoved -= pagdes.Ctrl_OnComponentMoved;
				ctrl.OnComponentResized -= pagdes.Ctrl_OnComponentResized;
				ctrl.OnComponentMove -= pagdes.Ctrl_OnComponentMove;
				ctrl.OnComponentResize -= pagdes.Ctrl_OnComponentResize;
				ctrl.OnComponentRotated -= pagdes.Ctrl_OnComponentRotated;
				ctrl.OnComponentRotate -= pagdes.Ctrl_OnComponentRotate;

				//-----------------------------
				// Component actions like copy/paste/cut
				ctrl.OnCopyComponent -= pagdes.Ctrl_OnCopyComponentFromDesigner;
				ctrl.OnCopyExternalComponent -= pagdes.Ctrl_OnCopyExternalComponentFromDesigner;
				ctrl.OnCutComponent -= pagdes.Ctrl_OnCutComponentFromDesigner;
				ctrl.OnPasteComponent -= pagdes.Ctrl_OnPasteComponentFromDesigner;
				ctrl.OnPasteExternalComponent -= pagdes.Ctrl_OnPasteExternalComponentFromDesigner;
				ctrl.OnDeleteComponent -= pagdes.Ctrl_OnDeleteComponentFromDesigner;
				ctrl.OnComponentDoubleClick -= pagdes.Ctrl_OnComponentDoubleClickFromDesigner;
				ctrl.OnEditModeChanged -= pagdes.Crtl_OnEditModeChanged;
				
			}
			else
			{
				SimpleTrace.Warning("CVC ecvm.Ctrl is null.");
			}
		}
		#endregion Connect Disconnect

		#endregion Instance part
	}
}

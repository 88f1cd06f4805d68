/*
 * Gathers the editor's docking-window presenters into one shared list that other code reads
 * through PresenterList. Each presenter arrives through a write-only property whose setter keeps
 * it in its own field and then hands it to the list's Add. No setter here checks for null or for
 * an earlier value, so every assignment reaches Add, in the order the properties are set. The list
 * is the only state the setters share.
 */
namespace Sydefen.Editor.UI.DockingWindowsController
{
    public class DockingWindowsController : IDockingWindowsController
    {
        /// <summary>
        /// Being readonly, this field always refers to the list created with the controller, so
        /// every setter below adds to that one instance.
        /// </summary>
        readonly Sydefen.Editor.Definitions.IDockingWindowPresenterList _Presenters = new Definitions.IDockingWindowPresenterList();
        /// <summary>
        /// Only a getter is offered, so callers cannot swap in a different list.
        /// </summary>
        public Editor.Definitions.IDockingWindowPresenterList PresenterList => _Presenters;

        ProjectWindow.ISolutionViewPresenter _SolutionPresenter = null;
        public ProjectWindow.ISolutionViewPresenter SolutionPresenter
        {
            // Assigning this property a second time overwrites the field but leaves the earlier
            // presenter in the list, since the setter only adds and never removes; the other
            // setters behave the same way.
            set
            {
                _SolutionPresenter = value;
                _Presenters.Add(_SolutionPresenter);
            }
        }

        ComponentPropertiesWindow.IComponentPropertiesPresenter _CompPropsPresenter = null;
        public ComponentPropertiesWindow.IComponentPropertiesPresenter CompPropsPresenter
        {
            set
            {
                _CompPropsPresenter = value;
                _Presenters.Add(_CompPropsPresenter);
            }
        }

        ComponentWindow.IComponentsPresenter _CompsPresenter = null;
        public ComponentWindow.IComponentsPresenter CompsPresenter
        {
            set
            {
                _CompsPresenter = value;
                _Presenters.Add(_CompsPresenter);
            }
        }

        FilesWindow.IFilesPresenter _filesPresenter = null;
        public FilesWindow.IFilesPresenter FilesPresenter
        {
            set
            {
                _filesPresenter = value;
                _Presenters.Add(_filesPresenter);
            }
        }

        ColorsWindow.IColorsPresenter _colorsPresenter = null;
        public ColorsWindow.IColorsPresenter ColorsPresenter
        {
            set
            {
                _colorsPresenter = value;
                _Presenters.Add(_colorsPresenter);
            }
        }

        NetWindow.INetPresenter _NetPresenter = null;
        public NetWindow.INetPresenter NetPresenter
        {
            set
            {
                _NetPresenter = value;
                _Presenters.Add(_NetPresenter);
            }
        }

        DatapointListWindow.IConnectionComponentDatapointListPresenter _CYTEZADatapointListPresenter = null;
        public DatapointListWindow.IConnectionComponentDatapointListPresenter CYTEZADatapointListPresenter
        {
            set
            {
                _CYTEZADatapointListPresenter = value;
                _Presenters.Add(_CYTEZADatapointListPresenter);
            }
        }

        CommunicationWindow.ICommunicationPresenter _CommunicationPresenter = null;
        public CommunicationWindow.ICommunicationPresenter CommunicationPresenter
        {
            set
            {
                _CommunicationPresenter = value;
                _Presenters.Add(_CommunicationPresenter);
            }
        }

        LayerControlWindow.ILayerControlPresenter _LayerControlPresenter = null;
        public LayerControlWindow.ILayerControlPresenter LayerControlPresenter
        {
            set
            {
                _LayerControlPresenter = value;
                _Presenters.Add(_LayerControlPresenter);
            }
        }
        TranslatorDictionaryControl.ITranslatorDictionaryControlPresenter _TranslatorDictionaryControlPresenter = null;

        public TranslatorDictionaryControl.ITranslatorDictionaryControlPresenter TranslatorDictionaryControlPresenter
        {
            // As in the other setters, a null value is stored and passed to Add unchanged, so what
            // happens to it depends on Add.
            set
            {
                _TranslatorDictionaryControlPresenter = value;
                _Presenters.Add(_TranslatorDictionaryControlPresenter);
            }
        }
    }
}

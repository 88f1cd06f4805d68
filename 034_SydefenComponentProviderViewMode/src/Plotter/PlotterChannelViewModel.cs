/*
 * Wraps one plotter channel model for binding, either as a channel entry or as a group entry
 * standing for the channels that share a GroupID. Most properties read and write straight through
 * to the wrapped model and raise a notification only when the value changes. Name and ChannelColor
 * switch to the group fields for group entries. Visibility is held in the view model itself, and
 * each change is passed on to the owning plotter view model. Update swaps in a new model object
 * and refreshes all bindings at once.
 */
using System;
using Sydefen.Definitions.Plotter;
using Sydefen.Definitions.Filter;
using System.Windows.Media;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter
{
    public class PlotterChannelViewModel : BindableObject
    {
        /// <summary>
        /// Update replaces this object as a whole, so the setters always write into whichever model
        /// object is current.
        /// </summary>
        public PlotterChannel BaseObject { get; private set; }
        private PlotterViewModel _vm;
        private bool _IsGroupViewModel;
        /// <summary>
        /// Starts as true and is never read from the model, neither at construction nor in Update.
        /// </summary>
        public bool _ChannelVisible = true;
        /// <summary>
        /// Copied from the model at construction and on each Update; ChannelOrGroupID and the
        /// visibility toggle use this copy rather than the model.
        /// </summary>
        public Guid _GroupID = Guid.Empty;
        
        #region Constructor
        /// <summary>
        /// Private, so instances are created only through Import.
        /// </summary>
        private PlotterChannelViewModel(PlotterChannel plotterChannel, PlotterViewModel vm, bool IsGroupVm = false)
        {
            BaseObject = plotterChannel;
            _IsGroupViewModel = IsGroupVm;
            GroupID = plotterChannel.GroupID;
            _vm = vm;
        }
        #endregion

        #region Create
        public static PlotterChannelViewModel Import(PlotterChannel plotterChannel, PlotterViewModel vm, bool IsGroupVm = false)
        {
            PlotterChannelViewModel channel = new PlotterChannelViewModel(plotterChannel, vm, IsGroupVm);
            return channel;
        }
        #endregion

        #region Update
        public void Update(PlotterChannel plotterChannel, bool IsGroupVm = false)
        {
            if (BaseObject != null)
            {
                BaseObject = plotterChannel;
                _IsGroupViewModel = IsGroupVm;
                GroupID = plotterChannel.GroupID;

                // An empty property name, under the PropertyChanged convention, marks every
                // property as changed, because both the model and the group flag may have been
                // swapped.
                OnPropertyChanged(string.Empty);
            }
        }
        #endregion

        #region Public Properties
        public bool ChannelVisible 
        {
            get 
            {
                return _ChannelVisible; 
            }
            set
            {
                if (_ChannelVisible == value)
                {
                    return;
                }

                _ChannelVisible = value; 
                OnPropertyChanged("ChannelVisible");
                // A group entry toggles by its GroupID and a channel entry by its ChannelID, which
                // matches the tag its chart series carry.
                if (IsGroupViewModel)
                {
                    _vm.ToggleChannelVisibility(GroupID, _ChannelVisible);
                }
                else
                {
                    _vm.ToggleChannelVisibility(ChannelID, _ChannelVisible);
                }
            } 
        }

        public bool ShowLabel
        {
            get { return BaseObject.ShowLabel; }
            set
            {
                if (BaseObject.ShowLabel == value)
                {
                    return;
                }

                BaseObject.ShowLabel = value;
                OnPropertyChanged("ShowLabel");
            }
        }

        public bool ShowCrosshairCursor
        {
            get { return BaseObject.ShowCrosshairCursor; }
            set
            {
                if (BaseObject.ShowCrosshairCursor == value)
                {
                    return;
                }

                BaseObject.ShowCrosshairCursor = value;
                OnPropertyChanged("ShowCrosshairCursor");
            }
        }

        public bool ShowMinMaxAverage
        {
            get { return BaseObject.ShowMinMaxAverage; }
            set
            {
                if (BaseObject.ShowMinMaxAverage == value)
                {
                    return;
                }

                BaseObject.ShowMinMaxAverage = value;
                OnPropertyChanged("ShowMinMaxAverage");
            }
        }


        public string Name
        {
            get
            {
                // Group entries show and edit the group name.
                if (IsGroupViewModel)
                {
                    return BaseObject.GroupName;
                }
                else
                {
                    return BaseObject.Name;                
                }
                
            }
            set
            {
                // The comparison goes through the getter, so a group entry is checked against the
                // group name.
                if (Name == value)
                {
                    return;
                }

                if (IsGroupViewModel)
                {
                    BaseObject.GroupName = value;
                }
                else
                {
                    BaseObject.Name = value;
                }
                OnPropertyChanged("Name");
            }
        }

        public Guid ChannelID
        {
            get 
            { 
                return BaseObject.ChannelID;
            }
        }

        /// <summary>
        /// Gives the same ID that the entry's chart series are tagged with.
        /// </summary>
        public Guid ChannelOrGroupID
        {
            get
            {
                if (IsGroupViewModel)
                {
                    return _GroupID;
                }
                else
                {
                    return BaseObject.ChannelID;
                }
            }
        }

        public Guid GroupID
        {
            get { return _GroupID; }
            // Raises no notification, so bound views see a new GroupID only through the full
            // refresh in Update.
            set
            {
                _GroupID = value;
            }
        }


        public Color GroupColor
        {
            get { return BaseObject.GroupColor; }
            // Writes to the model without a change check or notification.
            set
            {
                BaseObject.GroupColor = value;
            }
        }


        public Color ChannelColor
        {
            // Group entries read and write the group colour.
            get 
            {
                if (IsGroupViewModel)
                {
                    return BaseObject.GroupColor;
                }
                else
                {
                    return BaseObject.ChannelColor;
                }
            }
            set 
            {
                if (ChannelColor == value)
                {
                    return;
                }

                if (IsGroupViewModel)
                {
                    BaseObject.GroupColor = value;
                }
                else
                {
                    BaseObject.ChannelColor = value;
                }
                OnPropertyChanged("ChannelColor");
            }
        }

        public string Unit
        {
            get { return BaseObject.Unit; }
            set
            {
                if (BaseObject.Unit == value)
                {
                    return;
                }

                BaseObject.Unit = value;
                OnPropertyChanged("Unit");
            }
        }

        public double Factor
        {
            get 
            {
                // Group entries always report a factor of 1, while the setter still writes the
                // model's factor; setting 2.5 on a group entry stores 2.5 in the model, yet
                // reading it back gives 1.
                if (IsGroupViewModel)
                {
                    return 1;
                }
                else
                {
                    return BaseObject.Factor; 
                }
                }
            set
            {
                if (BaseObject.Factor == value)
                {
                    return;
                }

                BaseObject.Factor = value;
                OnPropertyChanged("Factor");
            }
        }

        public PlotterChannelType ChannelType
        {
            get { return BaseObject.ChannelType; }
            set
            {
                if (BaseObject.ChannelType == value)
                {
                    return;
                }

                BaseObject.ChannelType = value;
                OnPropertyChanged("ChannelType");
            }
        }

        public double MinDiffFactor
        {
            get { return BaseObject.MinDiffFactor; }
            set
            {
                if (BaseObject.MinDiffFactor == value)
                {
                    return;
                }

                BaseObject.MinDiffFactor = value;
                OnPropertyChanged("MinDiffFactor");
            }
        }

        public int CyclicMonitoring
        {
            get { return BaseObject.CyclicMonitoring; }
            set
            {
                if (BaseObject.CyclicMonitoring == value)
                {
                    return;
                }

                BaseObject.CyclicMonitoring = value;
                OnPropertyChanged("CyclicMonitoring");
            }
        }

        public FilterType DigitalFilterType
        {
            get { return BaseObject.DigitalFilterType; }
            set
            {
                if (BaseObject.DigitalFilterType == value)
                {
                    return;
                }

                BaseObject.DigitalFilterType = value;
                OnPropertyChanged("DigitalFilterType");
            }
        }

        /// <summary>
        /// Set only by the constructor and by Update; there is no public setter.
        /// </summary>
        public bool IsGroupViewModel
        {
            get { return _IsGroupViewModel; }
        }
        #endregion        
    }
}

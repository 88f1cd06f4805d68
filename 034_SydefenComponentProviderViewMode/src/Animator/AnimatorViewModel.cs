/*
 * Drives an animated display by picking one image from a list of positioned images. The component
 * model sends AnimatorTCDP packets that set the direction, the timer interval and the running
 * state. A System.Timers.Timer steps the current position, and CurrentImageInfo resolves that
 * position to the matching list entry. A null position maps to the entry at position 1, stopped
 * states show position 2, and the animation cycles through positions 3 up to Images.Count. In the
 * editor, image pixels are reloaded from the project media database by DatabaseId, and edited
 * image lists are stored in that database before being assigned to Images.
 */
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.DataPackets.Animator;
using Sydefen.Definitions;
using Sydefen.Definitions.AnimatedController;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.MediaManager;
using Sydefen.Utils.MediaManager.Media;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using System.Windows;
using System.Xml.Linq;

namespace Sydefen.ComponentProvider.ViewModelVisible.Animator
{
    public class AnimatorViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Ticks only move the position once TurnOn has attached the Elapsed handler; enabling it
        /// earlier changes nothing.
        /// </summary>
        private System.Timers.Timer _clock = new System.Timers.Timer();
        private IProjectMediaManager _ProjectMediaManager;
        private string _SolutionTempPath = string.Empty;
        private AnimationDirection _Direction = AnimationDirection.Forward;
        /// <summary>
        /// Null selects the entry at position 1; it is reset to null in TurnOn and by undefined
        /// packets.
        /// </summary>
        private int? _CurrentPosition = null;
        /// <summary>
        /// Computed on every read, so each change to _CurrentPosition needs a RaisePropertyChanged
        /// for bound views to show the new image.
        /// </summary>
        public AnimatedControllerImageInfo CurrentImageInfo { get { return GetImageInfoByPosition(_CurrentPosition); } }
        public AnimatedControllerImageInfoList Images { get { return (AnimatedControllerImageInfoList)GetValue(nameof(Images)); } set { SetValue(nameof(Images), value); } }

        public AnimatorViewModel()
        {
            // Resolved once, from the project active at construction; both loading and storing
            // images go through this manager.
            _ProjectMediaManager = ComponentModelFacade.Singleton.Solution.GetProject(ComponentModelFacade.Singleton.GetActiveProject())
                                                                                    .ProjectMediaManager;
            // Folder handed to the media manager when images are read back from the database.
            _SolutionTempPath = Path.Combine(ComponentModelFacade.Singleton.SolutionPath, "Temp");
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // The list starts empty; appearance defaults are applied only after the property is
            // registered.
            AddProperty(nameof(Images), typeof(AnimatedControllerImageInfoList), PropertyAttribute.None, new AnimatedControllerImageInfoList());
            Initialize();
        }

        private void Initialize()
        {
            TextFormat.FontAlignment = TextAlignment.Center;
            SetValue("CornerRadius", 5);
            SetValue("BorderThicknessSurrogateValue", 2);
            SetValue("BorderBrush", SydefenBrushes.Black);
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Pixels are fetched from the database only in the editor; elsewhere the entries keep
            // whatever Image they already carry.
            if(AppFunctions.IsEditor())
            {
                LoadImagesFromDatabase();
            }
            // Shows the position 1 image until a packet or tick changes the position.
            _CurrentPosition = null;
            RaisePropertyChanged(() => CurrentImageInfo);
            _clock.Elapsed += _clock_Elapsed;
        }

        public override void SimulationOff()
        {
            base.SimulationOff();
            // Stops ticking but keeps the current position, so the last shown image stays.
            _clock.Enabled = false;
        }

        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            // Failures while applying a packet are logged, not passed back to the component model.
            try
            {
                if (value is AnimatorTCDP animatorTCDP)
                {
                    SetAnimatorState(animatorTCDP);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SetAnimatorState(AnimatorTCDP tcdp)
        {
            if (tcdp.IsUndefined)//if the tcdp is undefined, the display should turn off
            {
                _clock.Enabled = false;
                _CurrentPosition = null;
                RaisePropertyChanged(() => CurrentImageInfo);
                return;
            }

            _Direction = tcdp.Direction;

            // System.Timers.Timer rejects an interval of zero, so a zero interval is handled like
            // a stop and shows position 2.
            if(tcdp.TimerInterval != 0)
            {
                _clock.Interval = tcdp.TimerInterval;
                _clock.Enabled = tcdp.IsRunning;
                // A paused animation shows position 2, while a running one keeps its position so
                // the next tick continues from it.
                if(tcdp.IsRunning == false)
                {
                    _CurrentPosition = 2;
                    RaisePropertyChanged(() => CurrentImageInfo);
                }
            }
            else
            {
                _clock.Enabled = false;
                _CurrentPosition = 2;
                RaisePropertyChanged(() => CurrentImageInfo);
            }
        }

        /// <summary>
        /// Each tick moves one step and then notifies, so the view follows every position change.
        /// </summary>
        private void _clock_Elapsed(object sender, ElapsedEventArgs e)
        {
            if(_Direction == AnimationDirection.Forward)
            {
                // Forward with Count 5: null→3, 3→4, 4→5, then 5 is not below 5 so it wraps to 3;
                // positions 1 and 2 are never reached by stepping.
                if(_CurrentPosition < Images.Count && _CurrentPosition != null)
                {
                    _CurrentPosition += 1;
                }
                else
                {
                    _CurrentPosition = 3;
                }
            }
            else
            {
                // Backward with Count 5: null→5, 5→4, 4→3, then 3→2 wraps back to 5.
                if(_CurrentPosition == null)
                {
                    _CurrentPosition = Images.Count;
                }
                else
                {
                    _CurrentPosition--;
                    if(_CurrentPosition == 1 || _CurrentPosition == 2)
                    {
                        _CurrentPosition = Images.Count;
                    }
                }
            }
            RaisePropertyChanged(() => CurrentImageInfo);
        }

        private void LoadImagesFromDatabase()
        {
            // Each entry has its own try, so one failed lookup leaves the other entries loaded.
            foreach(AnimatedControllerImageInfo imageInfo in Images)
            {
                try
                {
                    // -1 marks an entry with no stored media, which is skipped.
                    if (imageInfo.DatabaseId != -1)
                    {
                        imageInfo.Image = ((ImageElement)_ProjectMediaManager.GetMediaElementFromDatabaseByID(imageInfo.DatabaseId, _SolutionTempPath)).Image;
                    }
                }
                catch(Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns -1 when no entry matches or a lookup fails; null asks for position 1, the same
        /// image CurrentImageInfo shows when off, and duplicate positions resolve to the first
        /// entry.
        /// </summary>
        public long GetImageIdByPosition(int? position)
        {
            long result = -1;
            try
            {
                AnimatedControllerImageInfo animatedControllerImageInfo = null;
                if (position == null)
                {
                    animatedControllerImageInfo = Images.FirstOrDefault(x => x.Position == 1); //this is the value of the "off"-image
                    if(animatedControllerImageInfo != null)
                    {
                        result = animatedControllerImageInfo.DatabaseId;
                    }
                }
                else
                {
                    animatedControllerImageInfo = Images.FirstOrDefault(x => x.Position == position);
                    if (animatedControllerImageInfo != null)
                    {
                        result = animatedControllerImageInfo.DatabaseId;
                    }
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Takes double?, so the int? position converts implicitly; returns null when no entry has
        /// the position, and errors are logged only at debug level.
        /// </summary>
        private AnimatedControllerImageInfo GetImageInfoByPosition(double? position)
        {
            AnimatedControllerImageInfo result = null;
            try
            {
                if (position == null)
                {
                    result = Images.FirstOrDefault(x => x.Position == 1); //this is the value of the "off"-image
                }
                else
                {
                    result = Images.FirstOrDefault(x => x.Position == position);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Setting this does not raise a change for CurrentImageInfo, so the view keeps the old
        /// image until another notification.
        /// </summary>
        public int? CurrentPosition
        {
            get
            {
                return _CurrentPosition;
            }
            set
            {
                _CurrentPosition = value;
            }
        }
        /// <summary>
        /// A value changed within the components editor.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base class gets the first chance; Images is handled here only when the base
            // reports it did not handle the value.
            bool result = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if(result == false)
            {
                if (sInternalPropertyName == nameof(Images))
                {
                    result = TriggerImagesValue(Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true once the whole list is processed and assigned; any exception returns false.
        /// </summary>
        private bool TriggerImagesValue(object Value)
        {
            bool result = false;
            try
            {
                AnimatedControllerImageInfoList list = (AnimatedControllerImageInfoList)Value;
                foreach (AnimatedControllerImageInfo imageInfo in list)
                {
                    // An element is built and looked up for every entry, but only entries with a
                    // negative DatabaseId are changed.
                    ImageElement imageElement = ImageElement.Create(imageInfo.Image);
                    long id = _ProjectMediaManager.GetMediaElementID(imageElement);
                    if (imageInfo.DatabaseId < 0)//it wasnt marked abuot its databaseid is -1
                    {
                        if(id == -1)//it is a new one, we have to save it
                        {
                            id = _ProjectMediaManager.AddMediaElement(imageElement);
                            // Removes the cache entry keyed by the old negative id as a string,
                            // before the id is replaced.
                            if (BrushDictSingleton.Singleton.DefaultDict.Contains(imageInfo.DatabaseId.ToString()))
                            {
                                BrushDictSingleton.Singleton.DefaultDict.Remove(imageInfo.DatabaseId.ToString());
                            }
                            imageInfo.DatabaseId = id; //get the new db id
                        }
                        else//already existing. Work with it...
                        {
                            // Removes the cache entry under the old id, passed as a number, before
                            // the existing database id replaces it.
                            if (BrushDictSingleton.Singleton.DefaultDict.Contains(imageInfo.DatabaseId))
                            {
                                BrushDictSingleton.Singleton.DefaultDict.Remove(imageInfo.DatabaseId);
                            }

                            imageInfo.DatabaseId = id; //get the existing db id
                        }
                        //remove the image, after it stored within the db
                        imageInfo.Image?.Dispose();
                        // From here only DatabaseId identifies the image; the pixels return
                        // through LoadImagesFromDatabase on the next TurnOn in the editor.
                        imageInfo.Image = null;//set it to NULL
                    }
                }

                // Assigned only after every entry is processed; an exception midway leaves the
                // earlier entries already changed and Images not replaced.
                Images = list;
                RaisePropertyChanged(()=>CurrentImageInfo);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return result;
        }

        public override void Dispose()
        {

        }
    }
}

/*
 * Wraps one scene packet for binding. ID and Name write straight into the wrapped packet, so the
 * LightScene passed to the send methods carries the edits, and each setter also notifies
 * DisplayName.
 */
using Sydefen.DataPackets;
using Sydefen.Utils.WpfUtils;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.ComponentProvider.ViewModelVisible.LightSceneDisplayViewModel
{
    public class LightSceneScenarioViewModel : NotificationObject
    {
        private readonly LightSceneScenarioPacket _lightScene;

        public LightSceneScenarioViewModel(LightSceneScenarioPacket lightScene)
        {
            this._lightScene = lightScene;
        }

        public LightSceneScenarioPacket LightScene
        {
            get { return _lightScene; }
        }

        public string DisplayName
        {
            // Name and ID joined by an underscore, so Name "Scene" with ID 2 gives "Scene_2".
            get { return $"{Name}_{ID}"; }
        }

        public int ID
        {
            get { return _lightScene.ID; }
            set
            {
                _lightScene.ID = value;
                RaisePropertyChanged(() => ID);
                RaisePropertyChanged(() => DisplayName);
            }
        }

        public string Name
        {
            get { return _lightScene.Name; }
            set
            {
                _lightScene.Name = value;
                RaisePropertyChanged(() => Name);
                RaisePropertyChanged(() => DisplayName);
            }
        }

        /// <summary>
        /// Builds new channel view models, sorted by SortOrder, on every read.
        /// </summary>
        public IEnumerable<LightSceneChannelViewModel> Channels => _lightScene.Channels.Select(x => new LightSceneChannelViewModel(x)).OrderBy(y => y.SortOrder);
    }
}

using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// The communication framework as the components see it: it carries the values of shared
    /// properties over the nets that connect them. The runtime implements it and hands it to the
    /// shared property bag of each component (SharedPropertyBag.CommunicationFacade); a shared
    /// property then passes every value it sends to SendValue.
    /// </summary>
    public interface IComponentCommunicationFacade
    {
        /// <summary>
        /// Hand-over point of SharedProperty.SendValue: the facade forwards the value to every
        /// shared property connected to the net of the sender.
        /// </summary>
        /// <param name="sharedProperty">the sending shared property</param>
        /// <param name="value">the value sent</param>
        void SendValue(SharedProperty sharedProperty, object value);

        /// <summary>
        /// Disconnects the shared property from its net before it is removed from its bag.
        /// </summary>
        /// <param name="sharedProperty">the shared property that is about to be removed</param>
        void DeleteSPFromNet(SharedProperty sharedProperty);

        /// <summary>
        /// Makes a component's shared properties known to the framework after they changed (e.g.
        /// created or renamed from a channel list): those on a net of the project are joined to it.
        /// </summary>
        void PublishSharedProperties(PPCID projectID, ISharedPropertyBag sharedProperties);
    }
}

using System;
using System.Collections;
using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// The shared properties of one component. Internal names are unique within a bag.
    /// Every AddSharedProperty overload ends in the full form: a shared property sends values of
    /// typeSending (null: it only receives) and accepts values of typeReceiving (null: it only
    /// sends). The first flag marks the fixed shared properties a component creates in
    /// InitStaticProperties (true) against the ones created from channel lists (false).
    /// </summary>
    public interface ISharedPropertyBag
    {
        #region AddSharedProperty
        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending,
            bool triggerOnReceive);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createReceiveCommunicationElement);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] acceptedTypesFromCommunication,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiverDelegate);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createReceiveCommunicationElement);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool readable, bool writeable);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createReceiveCommunicationElement, bool createRequestCommunicationElement, IsSPGroupEnum group = IsSPGroupEnum.WorkingGroup);

        /// <summary>
        /// The full form with the group of the shared property (WorkingGroup: created from a
        /// channel list, as the first flag false).
        /// </summary>
        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createRequestCommunicationElement, IsSPGroupEnum group);

        /// <summary>
        /// The form with named parts: IsStatic true puts it in the static group (as InitStaticProperties does).
        /// </summary>
        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving = null,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ReceivedValueFromCommunicationFrameworkDelegate = null,
            bool IsStatic = false,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate RequestValueFromCommunicationFrameworkDelegate = null);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            bool triggerOnReceive);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createReceiveCommunicationElement);

        SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool readable, bool writeable);
        #endregion AddSharedProperty

        #region Lookup
        /// <summary>
        /// The shared property with this internal name, or null.
        /// </summary>
        SharedProperty GetSharedPropertyByInternalName(string name);

        /// <summary>
        /// The shared property with this ID, or null.
        /// </summary>
        SharedProperty GetSharedProperty(SharedPropertyID spid);

        /// <summary>
        /// true if a shared property has this internal name.
        /// </summary>
        bool ExistSharedProperty(string name);

        /// <summary>
        /// Enumerates the shared properties (a copy, as GetEnumerator).
        /// </summary>
        IEnumerator GetSharedProperties();

        /// <summary>
        /// Enumerates the shared properties in the order they were added.
        /// </summary>
        IEnumerator GetEnumerator();
        #endregion Lookup

        #region Change
        /// <summary>
        /// Gives the shared property with this ID the new internal name. A name that another
        /// shared property already holds is refused (the rename is left out and traced); such
        /// renames go through SharedPropertyCandidateUtils.SwapNames.
        /// </summary>
        void ChangeSharedPropertyName(SharedPropertyID spid, string oldName, string newName);

        /// <summary>
        /// Gives the shared properties the IDs they had when the surrogate was stored (by name).
        /// </summary>
        void PatchSharedProperties(SharedPropertyBagXmlSerializableSurrogate surrogate);

        void RemoveSharedProperty(SharedProperty sharedProperty);

        void RemoveSharedProperty(SharedPropertyID spid);

        void RemoveSharedProperty(string name);
        #endregion Change
    }
}

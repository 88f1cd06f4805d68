using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// The shared properties of one component, kept in the order they were added and found by
    /// internal name or by ID. The runtime hands the bag its communication facade; until then
    /// sent values are only kept as the shared property's LastValue.
    /// </summary>
    public class SharedPropertyBag : ISharedPropertyBag
    {
        #region Attributes
        private readonly List<SharedProperty> _SharedProperties = new List<SharedProperty>();
        private readonly Dictionary<string, SharedProperty> _ByName = new Dictionary<string, SharedProperty>();
        private readonly object _Lock = new object();
        #endregion Attributes

        #region Properties
        /// <summary>
        /// The communication framework that carries the values this bag's shared properties send.
        /// </summary>
        public IComponentCommunicationFacade CommunicationFacade { get; set; }
        #endregion Properties

        #region AddSharedProperty
        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending)
        {
            return AddSharedProperty(getComponentID, name, typeSending, null, null, null, false, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending,
            bool triggerOnReceive)
        {
            return AddSharedProperty(getComponentID, name, typeSending, null, null, null, triggerOnReceive, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createReceiveCommunicationElement)
        {
            return AddSharedProperty(getComponentID, name, typeSending, null, null, requestValueFromCommFramework, createReceiveCommunicationElement, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving)
        {
            return AddSharedProperty(getComponentID, name, typeSending, typeReceiving, null, null, false, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] acceptedTypesFromCommunication,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiverDelegate)
        {
            return AddSharedProperty(getComponentID, name, typeSending, acceptedTypesFromCommunication, receiverDelegate, null, false, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework)
        {
            return AddSharedProperty(getComponentID, name, typeSending, typeReceiving, receivedValueFromCommFramework, requestValueFromCommFramework, false, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createReceiveCommunicationElement)
        {
            return AddSharedProperty(getComponentID, name, typeSending, typeReceiving, receivedValueFromCommFramework, requestValueFromCommFramework, createReceiveCommunicationElement, false);
        }

        /// <summary>
        /// Creates the shared property, gives it a new ID and adds it to the bag. A name that is
        /// already in the bag is not added twice: the shared property holding it is returned.
        /// </summary>
        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool readable, bool writeable)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            lock (_Lock)
            {
                SharedProperty existing;
                if (_ByName.TryGetValue(name, out existing))
                {
                    SimpleTrace.Warning("Shared property already exists: " + name);
                    return existing;
                }

                SharedPropertyID spid = new SharedPropertyID();
                spid.GenerateNewID();

                SharedProperty sp = new SharedProperty(this, getComponentID, spid, name, typeSending, typeReceiving,
                    receivedValueFromCommFramework, requestValueFromCommFramework,
                    readable, writeable);
                _SharedProperties.Add(sp);
                _ByName.Add(name, sp);
                return sp;
            }
        }

        /// <summary>
        /// The full form under the names the OCPP trimmers give its flags; a property of the static
        /// group is readable, as in the group form.
        /// </summary>
        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createReceiveCommunicationElement, bool createRequestCommunicationElement, IsSPGroupEnum group = IsSPGroupEnum.WorkingGroup)
        {
            return AddSharedProperty(getComponentID, name, typeSending, typeReceiving, receivedValueFromCommFramework, requestValueFromCommFramework,
                createReceiveCommunicationElement || group == IsSPGroupEnum.StaticGroup, createRequestCommunicationElement);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createRequestCommunicationElement, IsSPGroupEnum group)
        {
            return AddSharedProperty(getComponentID, name, typeSending, typeReceiving, receivedValueFromCommFramework, requestValueFromCommFramework,
                group == IsSPGroupEnum.StaticGroup, createRequestCommunicationElement);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type typeSending, Type[] typeReceiving = null,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ReceivedValueFromCommunicationFrameworkDelegate = null,
            bool IsStatic = false,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate RequestValueFromCommunicationFrameworkDelegate = null)
        {
            return AddSharedProperty(getComponentID, name, typeSending, typeReceiving, ReceivedValueFromCommunicationFrameworkDelegate,
                RequestValueFromCommunicationFrameworkDelegate, false, IsStatic ? IsSPGroupEnum.StaticGroup : IsSPGroupEnum.WorkingGroup);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework)
        {
            return AddSharedProperty(getComponentID, name, null, typeReceiving, receivedValueFromCommFramework, null, false, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            bool triggerOnReceive)
        {
            return AddSharedProperty(getComponentID, name, null, typeReceiving, receivedValueFromCommFramework, null, triggerOnReceive, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework)
        {
            return AddSharedProperty(getComponentID, name, null, typeReceiving, receivedValueFromCommFramework, requestValueFromCommFramework, false, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool createReceiveCommunicationElement)
        {
            return AddSharedProperty(getComponentID, name, null, typeReceiving, receivedValueFromCommFramework, requestValueFromCommFramework, createReceiveCommunicationElement, false);
        }

        public SharedProperty AddSharedProperty(GetComponentIDDelegate getComponentID, string name, Type[] typeReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receivedValueFromCommFramework,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate requestValueFromCommFramework,
            bool readable, bool writeable)
        {
            return AddSharedProperty(getComponentID, name, null, typeReceiving, receivedValueFromCommFramework, requestValueFromCommFramework, readable, writeable);
        }
        #endregion AddSharedProperty

        #region Lookup
        public SharedProperty GetSharedPropertyByInternalName(string name)
        {
            if (name == null)
            {
                return null;
            }

            lock (_Lock)
            {
                SharedProperty sp;
                _ByName.TryGetValue(name, out sp);
                return sp;
            }
        }

        public SharedProperty GetSharedProperty(SharedPropertyID spid)
        {
            lock (_Lock)
            {
                return _SharedProperties.Find(sp => sp.SPID.Equals(spid));
            }
        }

        public bool ExistSharedProperty(string name)
        {
            return GetSharedPropertyByInternalName(name) != null;
        }

        /// <summary>
        /// Enumerates a copy, so the bag may change while a caller walks through it.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            lock (_Lock)
            {
                return new List<SharedProperty>(_SharedProperties).GetEnumerator();
            }
        }

        public IEnumerator GetSharedProperties()
        {
            return GetEnumerator();
        }
        #endregion Lookup

        #region Change
        public void ChangeSharedPropertyName(SharedPropertyID spid, string oldName, string newName)
        {
            lock (_Lock)
            {
                SharedProperty sp = _SharedProperties.Find(s => s.SPID.Equals(spid));
                if (sp == null)
                {
                    SimpleTrace.Warning("ChangeSharedPropertyName: shared property not found: " + oldName);
                    return;
                }

                if (sp.Name == newName)
                {
                    return;
                }

                if (newName == null || _ByName.ContainsKey(newName))
                {
                    SimpleTrace.Warning("ChangeSharedPropertyName: name already in use: " + newName + " (" + sp.Name + ")");
                    return;
                }

                _ByName.Remove(sp.Name);
                sp.Name = newName;
                _ByName.Add(newName, sp);
            }
        }

        public void PatchSharedProperties(SharedPropertyBagXmlSerializableSurrogate surrogate)
        {
            if (surrogate == null)
            {
                return;
            }
            lock (_Lock)
            {
                foreach (SharedPropertySurrogate stored in surrogate.LoadedSurrogates)
                {
                    SharedProperty sp;
                    if (stored.Name != null && _ByName.TryGetValue(stored.Name, out sp))
                    {
                        sp.SPID = stored.SPID;
                    }
                }
            }
        }

        public void RemoveSharedProperty(SharedProperty sharedProperty)
        {
            if (sharedProperty == null)
            {
                return;
            }

            lock (_Lock)
            {
                if (_SharedProperties.Remove(sharedProperty))
                {
                    _ByName.Remove(sharedProperty.Name);
                }
            }
        }

        public void RemoveSharedProperty(SharedPropertyID spid)
        {
            RemoveSharedProperty(GetSharedProperty(spid));
        }

        public void RemoveSharedProperty(string name)
        {
            RemoveSharedProperty(GetSharedPropertyByInternalName(name));
        }
        #endregion Change
    }
}

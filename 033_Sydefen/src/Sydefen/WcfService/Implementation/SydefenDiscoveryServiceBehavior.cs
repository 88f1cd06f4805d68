/*
 * Attaches a serialized DiscoveryDataPacket to every endpoint of a WCF service so the extra data
 * travels with each endpoint's discovery metadata. Only ApplyDispatchBehavior does work: it gives
 * each endpoint its own EndpointDiscoveryBehavior holding the data as an XML extension. The other
 * interface members are empty.
 */
using System.Collections.ObjectModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;
using System.Xml.Linq;
using System.Xml.Serialization;

using Sydefen.DataPackets;
using Sydefen.Definitions.Serialization;

namespace Sydefen.WcfService.Implementation
{
  /// <summary>
  /// Service Behavior for the UDP Discovery service
  /// </summary>
  public class SydefenDiscoveryServiceBehavior : IServiceBehavior
  {
    /// <summary>
    /// Set only by the constructor that takes a packet; with the parameterless constructor it stays
    /// null when ApplyDispatchBehavior serializes it.
    /// </summary>
    DiscoveryDataPacket _AdditionalData;

    /// <summary>
    /// Ctor
    /// </summary>
    public SydefenDiscoveryServiceBehavior()
    {
    }

    /// <summary>
    /// Ctor
    /// </summary>
    public SydefenDiscoveryServiceBehavior(DiscoveryDataPacket ddp)
    {
      _AdditionalData = ddp;
    }

    #region IServiceBehavior Members
    public void AddBindingParameters(ServiceDescription serviceDescription, System.ServiceModel.ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
    {
    }
    /// <summary>
    /// Behavior to add meta info to the discovery announcement messages
    /// </summary>
    public void ApplyDispatchBehavior(ServiceDescription serviceDescription, System.ServiceModel.ServiceHostBase serviceHostBase)
    {
      foreach (ServiceEndpoint endpoint in serviceDescription.Endpoints)
      {
        EndpointDiscoveryBehavior edb = new EndpointDiscoveryBehavior();
        // The serialized packet becomes the text content of this element, so its XML travels
        // escaped as a string rather than as child elements. A reader gets it back from the
        // element's value.
        edb.Extensions.Add(new XElement("SydefenDiscoveryData", XMLRWTools.SerializeToString(_AdditionalData, false)));
        
        endpoint.Behaviors.Add(edb);
      }
    }
    
    /// <summary>
    /// No validation neccessary
    /// </summary>
    public void Validate(ServiceDescription serviceDescription, System.ServiceModel.ServiceHostBase serviceHostBase)
    {
    }
    #endregion
  }
}

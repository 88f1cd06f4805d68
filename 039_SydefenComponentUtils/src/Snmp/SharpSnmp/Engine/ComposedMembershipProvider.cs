using System.Linq;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
  /// <summary>
  /// Composed membership provider.
  /// </summary>
  public sealed class ComposedMembershipProvider : IMembershipProvider
  {               
    private readonly IMembershipProvider[] _providers;

    /// <summary>
    /// Initializes a new instance of the <see cref="ComposedMembershipProvider"/> class.
    /// </summary>
    /// <param name="providers">The providers.</param> 
    public ComposedMembershipProvider(IMembershipProvider[] providers)
    {
      _providers = providers;
    }

    /// <summary>
    /// Authenticates the request.
    /// </summary>
    /// <param name="context">Snmp context.</param>
    /// <returns>OK or not.</returns>
    public bool AuthenticateRequest(ISnmpContext context)
    {
      // A request is accepted when at least one provider accepts it. Providers are tried in array
      // order and stop at the first success. An empty array rejects every request.
      return _providers.Any(provider => provider.AuthenticateRequest(context));
    }
  }
}

/*
 * Gives the partial trimmer class a public parameterless constructor whose body is empty.
 */
namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPChannelSharedPropertyCandidateListTrimmer
    {
        public OCPPChannelSharedPropertyCandidateListTrimmer()
        {

        }

        
    }
}

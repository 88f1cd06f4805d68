/*
 * Lists how energy may be transferred: DC, or AC on one, two or three phases.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{    
    /// <summary>
    /// EnergyTransferModeEnumType
    /// </summary>    
    public enum EnergyTransferMode
    {
        DC,

        AC_single_phase,
        
        AC_two_phase,
        
        AC_three_phase
    }
}

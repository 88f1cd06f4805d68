/*
 * Nested list packet carrying a heating/climate state with current, nominal and base nominal
 * temperatures as data members. SwitchState is normalized on every assignment, so only eco,
 * protection, timer, comfort or undefined can be stored.
 */
using System.Runtime.Serialization;

using Sydefen.Definitions;
using Sydefen.Definitions.HeatingClimate;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class NestedListRTRProfilControlPacket : NestedListPacket
    {
    	HeatingClimateState _SwitchState = HeatingClimateState.undefined;
    	float _CurrentTemperature;
    	/// <summary>
    	/// The nominal temperature starts at 20, while the current and base nominal temperatures
    	/// start at 0.
    	/// </summary>
    	float _NominalTemperature = 20;
    	float _BaseNominalTemperature;
    	
        public NestedListRTRProfilControlPacket()
        {
        }

        public NestedListRTRProfilControlPacket(int eisid) : base(eisid)
        {

        }

        [DataMember]
        public HeatingClimateState SwitchState
        {
            get { return _SwitchState; }
            // The setter passes the value's integer form through GetHeatingClimateState; because
            // the data member is the property, deserialized values are normalized the same way.
            set { _SwitchState = GetHeatingClimateState((int)value); }
        }
        
        [DataMember]
        public float CurrentTemperature
        {
            get { return _CurrentTemperature; }
            set { _CurrentTemperature = value; }
        }
        
        [DataMember]
        public float NominalTemperature
        {
            get { return _NominalTemperature; }
            set { _NominalTemperature = value; }
        }
        
        [DataMember]
        public float BaseNominalTemperature
        {
            get { return _BaseNominalTemperature; }
            set { _BaseNominalTemperature = value; }
        }

        
        /// <summary>
        /// Maps by integer: 1 gives eco, 2 protection, 3 timer, 4 comfort; any other number, such
        /// as 0 or 5, gives undefined.
        /// </summary>
        HeatingClimateState GetHeatingClimateState(int value)
        {
        	HeatingClimateState mode = HeatingClimateState.undefined;
        	try
        	{
				switch (value) 
				{
					case 1:
						mode = HeatingClimateState.eco;
						break;
		            case 2:
						mode = HeatingClimateState.protection;
						break;
		            case 3:
						mode = HeatingClimateState.timer;
						break;
		                 
		            case 4:
						mode = HeatingClimateState.comfort;
						break;
					
					default:
						break;
				}
        	}
        	catch
        	{
        		
        	}
			
        	return mode;
        }
    }
}

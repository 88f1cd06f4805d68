/*
 * Public enum of eight items, whose implicit values run 0 through 7 in declaration order.
 */
namespace Sydefen.ComponentProvider.Components.DLMv2
{
	public enum ChangedItem
	{
		IsCharging,
		CurrentMeassured,
		CurrentOther,
		CurrentSupply,
		CurrentCharge,
		AdditionalSources,
		EnergyTransfered,
		CurrentTotal
	}
}

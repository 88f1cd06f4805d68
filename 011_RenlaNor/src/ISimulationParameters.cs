/*
 * Declares one query: should simulation use the event-driven execution engine?
 */
namespace RenlaNor
{
	public interface ISimulationParameters
	{
		bool UseEventDrivenExecutionEngine();
	}
}

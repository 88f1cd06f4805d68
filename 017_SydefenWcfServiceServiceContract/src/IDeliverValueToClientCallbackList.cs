/*
 * A named list type for client callback items; it adds no members.
 */
using System.Collections.Generic;

namespace Sydefen.WcfService.ServiceContracts
{
	public class IDeliverValueToClientCallbackList : List<IDeliverValueToClientCallbackItem>
	{
	}
}

using System;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// Base of the state packets a CYTEZA component exchanges over its state table shared
	/// property: notifications, change requests, requests, answers and the whole table.
	/// </summary>
	[Serializable]
	public abstract class EISState
	{
	}
}

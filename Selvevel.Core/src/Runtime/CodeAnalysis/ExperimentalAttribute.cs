using System;

namespace Selvevel.Core.Runtime.CodeAnalysis
{
	/// <summary>
	/// Marks an API as experimental: it may still change or go away.
	/// </summary>
	/// <seealso cref="StableAttribute" />
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class ExperimentalAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExperimentalAttribute"></see> class.
		/// </summary>
		public ExperimentalAttribute()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExperimentalAttribute"></see> class.
		/// </summary>
		/// <param name="state">Says how far the API is done, e.g. what is still missing.</param>
		public ExperimentalAttribute(string state)
		{
			m_State = state;
		}

		/// <summary>
		/// Gets what the API's author says about its state; null when nothing was said.
		/// </summary>
		public string State
		{
			get { return m_State; }
		}

		private readonly string m_State;
	}
}

using System;
using Selvevel.Core.Utilities;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// Identify the system under test for a specific class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class SystemUnderTestAttribute : Attribute
	{
		/// <summary>
		/// Set only through the constructors; both fields stay fixed for the attribute's lifetime.
		/// </summary>
		private readonly Type m_SystemUnderTest;
		/// <summary>
		/// Stays null when the one-argument constructor is used; ContractDefined reports that case.
		/// </summary>
		private readonly Type m_Contract;

		/// <summary>
		/// Initializes a new instance of the <see cref="SystemUnderTestAttribute"></see> class.
		/// </summary>
		/// <param name="sut">The Type of the system under test.</param>
		public SystemUnderTestAttribute([NotNull]Type sut)
		{
			m_SystemUnderTest = sut;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SystemUnderTestAttribute"></see> class.
		/// </summary>
		/// <param name="sut">The Type of the system under test.</param>
		/// <param name="contract">The Type of the contract of the system under test e.g. Interface nad/or Decorator type.</param>
		public SystemUnderTestAttribute([NotNull]Type sut, [NotNull]Type contract) : this(sut)
		{
			m_Contract = contract;
		}

		/// <summary>
		/// Gets the system under test Type.
		/// </summary>
		/// <value>The system under test Type.</value>
		[NotNull]
		public Type SystemUnderTest
		{
			get { return m_SystemUnderTest; }
		}

		/// <summary>
		/// Gets a value indicating whether a Contract is defined for the system under test.
		/// </summary>
		/// <value>
		/// <see langword="true"></see> if contract is defined; otherwise, <see langword="false"></see>.
		/// </value>
		public bool ContractDefined
		{
			// Check this before reading Contract, because Contract returns null when only the
			// system under test was given.
			get { return m_Contract != null; }
		}

		/// <summary>
		/// Gets the system under test contract Type.
		/// </summary>
		/// <value>The system under test contract Type.</value>
		[NotNull]
		public Type Contract
		{
			// Despite the NotNull marking, this returns null unless the two-argument constructor
			// was used.
			get { return m_Contract; }
		}
	}
}

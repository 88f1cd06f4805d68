using System;
using System.Runtime.Serialization;
 

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
  /// <summary>
  /// Represents errors that occur during access handling.
  /// </summary>
  [DataContract]
  public sealed class AccessFailureException : Exception
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AccessFailureException"/> class.
    /// </summary>
    public AccessFailureException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AccessFailureException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public AccessFailureException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AccessFailureException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="inner">The inner exception.</param>
    public AccessFailureException(string message, Exception inner)
      : base(message, inner)
    {
    }

    /// <summary>
    /// Returns a <see cref="String"/> that represents the current <see cref="AccessFailureException"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="String"/> that represents the current <see cref="AccessFailureException"/>.
    /// </returns>
    public override string ToString()
    {
      // Only the message is shown. The stack trace and the inner exception are left out of this
      // string.
      return "AccessFailureException: " + Message;
    }
  }


}

/*
 * Exception that carries an empty message, so only its type identifies the failure.
 */
namespace Sydefen.CYTEZA.FT12
{
    using System;

    public class ft12NoACKException : ApplicationException
    {
        public ft12NoACKException()
            : base(string.Empty)
        {
        }
    }
}

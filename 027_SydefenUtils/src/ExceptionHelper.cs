using System;
using System.Text;

namespace Sydefen.Utils
{
    /// <summary>
    /// Texts of exceptions for logs and error outputs.
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// The message of the exception and of each inner exception, outermost first, joined by
        /// " - ".
        /// </summary>
        public static string GetaAllMessages(this Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (sb.Length > 0)
                    sb.Append(" - ");
                sb.Append(e.Message);
            }
            return sb.ToString();
        }
    }
}

/*
 * Declares a public class whose member regions are empty and hold no code.
 */
namespace CalbeRio
{
   public class ToolboxItems
   {
      #region Public methods
      #endregion

      #region Private methods
      #endregion

      #region Private fields
      #endregion
   }
}

/*
 * Decides, one typed character at a time, whether a key is accepted in a numeric edit field or a
 * PIN field; true means the key is allowed.
 */
using System;
using System.Globalization;

namespace Sydefen.Utils
{
	/// <summary>
	/// Checks key characters typed into edit fields.
	/// </summary>
	public class KeyboardInputChecker
	{
		public KeyboardInputChecker()
		{
		}

      public static bool CheckFloatEditFieldInput(char cKey)
      {          
         string sKey = new string(cKey,1);
         // The decimal separator follows the current culture, so under a culture that uses a
         // comma, ',' is accepted and '.' is refused.
         bool bResult = sKey == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator ||
                        Char.IsDigit(cKey) ||	// digit
            cKey == 8 ||	// Backspace
            cKey == 0x25 || // cursor left/right
            cKey == 0x27 ||
            cKey == 13 ||  // enter
            cKey == 0x2D;// minus
         return bResult;
      }

      public static bool CheckPINFieldInput(char cKey)
      {
         bool bResult =  char.IsNumber(cKey) || ( cKey == 8 )  ||
                        cKey == 0x25 || // cursor left/right
                        cKey == 0x27;
         return bResult;
      }
	}
}

/*
 * Groups UI callback signatures as nested delegates, so code names them through the class, as in
 * DelegateDef.OpenFileDelegate; the file-dialog callbacks return a WinForms DialogResult.
 */
using System.Windows.Forms;


namespace Sydefen.Editor.Definitions
{
    public class DelegateDef
    {   
        public delegate void ShowApplicationErrorMessageDelegate(string sMsg);

        public delegate void ShowUnhandledErrorMessageDelegate(string sMsg);

        public delegate void SetMainFormTitleDelegate(string sTitle);

        public delegate void SetMainFormMenuStatusDelegate(MainformMenuState mms);

        public delegate DialogResult OpenFileDelegate(string sTitle, string sFilter, string sFile);

        public delegate DialogResult SaveFileDelegate(string sTitle, string sFilter, string sFile);
    }
}

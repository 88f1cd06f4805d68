/*
 * Kinds of mouse action: left button down and up, click, double click.
 */
namespace Sydefen.WebServer.Definitions.MouseDef
{
    public enum eMouseAction
    {
        LeftButtonDown,
        LeftButtonUp,
        Click,
        DoubleClick
    }
}

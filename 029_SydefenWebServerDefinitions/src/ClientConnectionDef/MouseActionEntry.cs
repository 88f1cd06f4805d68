/*
 * Pairs a mouse action with the coordinate it applies to; the constructor sets both, and either
 * stays settable afterwards.
 */
using Sydefen.WebServer.Definitions.MouseDef;
using System.Drawing;

namespace Sydefen.WebServer.Definitions.ClientConnectionDef
{
    public class MouseActionEntry
    {
        public MouseActionEntry(eMouseAction mouseAction,
                    Point mouseCoordinate)
        {
            MouseAction = mouseAction;
            MouseCoordinate = mouseCoordinate;
        }

        public eMouseAction MouseAction { get; set; }
        public Point MouseCoordinate { get; set; }
    }
}

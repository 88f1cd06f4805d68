/*
 * Carries one room entry's display fields and a RoomAction that pulls the menu and room ids out of
 * a colon-separated action string.
 */
namespace Sydefen.ComponentUtils.Voxnet {
    public class Rooms {
        public bool published;
        public string Text;
        public string Info;
        public int State;
        public RoomAction Action = new RoomAction();
        public string Image;
        public string Icon;
        public string IconAction;
        public string PopupAction;
    }

    public class RoomAction {
        public string _FullActionString;
        public string ClientMenuId;
        public string RoomId;

        public string FullActionString {
            get { return _FullActionString; }
            // "#M1:x:y:#R2" sets ClientMenuId "#M1" and RoomId "#R2"; other part counts or
            // prefixes leave the ids unchanged, and a null value throws in Split.
            set {
                _FullActionString = value;
                var parts = value.Split(':');
                if (parts.Length == 4) {
                    if (parts[0].StartsWith("#M")) ClientMenuId = parts[0];
                    if (parts[3].StartsWith("#R")) RoomId = parts[3];
                }
            }
        }

    }
}

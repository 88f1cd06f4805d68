/*
 * Carries one user entry's display fields and a UserAction that pulls the menu and user ids out of
 * a colon-separated action string.
 */
namespace Sydefen.ComponentUtils.Voxnet {
    public class User {
        public bool published;
        public string Text;
        public string Info;
        public int State;
        public UserAction Action = new UserAction();
        public string Image;
        public string Icon;
        public string IconAction;
        public string PopupAction;
    }

    public class UserAction {
        public string _FullActionString;
        public string ClientMenuId;
        public string UserId;

        public string FullActionString {
            get { return _FullActionString; }
            // "#M1:x:y:#U2" sets ClientMenuId "#M1" and UserId "#U2"; other part counts or
            // prefixes leave the ids unchanged, and a null value throws in Split.
            set {
                _FullActionString = value;
                var parts = value.Split(':');
                if (parts.Length == 4) {
                    if (parts[0].StartsWith("#M")) ClientMenuId = parts[0];
                    if (parts[3].StartsWith("#U")) UserId = parts[3];
                }
            }
        }
    }



}

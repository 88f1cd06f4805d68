namespace Sydefen.ComponentUtils.Tesla{public enum AutoparkCommand{Forward,Reverse,Abort,}public enum TrunkFrunk{Rear,Front,}public enum SunRoofStates{Open,Close,Comfort,Ventilation,Move,Stop}}

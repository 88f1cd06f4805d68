/*
 * Event argument carrying one free-text info string.
 */
namespace Sydefen.ComponentUtils.Voxnet {
    using System;
    public class VoxnetDebugEventArgs : EventArgs {
        public string info;
    }
}

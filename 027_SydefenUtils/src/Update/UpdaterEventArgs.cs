/*
 * Carries an UpdaterEvents kind with info text, file name and server version.
 */
using System;

namespace Sydefen.Utils.Update
{
    public class UpdaterEventArgs : EventArgs
    {
        public UpdaterEvents updateEvent;
        public string info;
        public string fileName;
        public string serverVersion;
    }
}

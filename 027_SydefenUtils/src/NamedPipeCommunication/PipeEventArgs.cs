/*
 * Carries one pipe message, either as text or as a byte buffer with a count. Each constructor
 * fills only its own properties and leaves the others null or zero.
 */
namespace Sydefen.Utils.NamedPipeCommunication
{
    #region

    using System;

    #endregion

    public class PipeEventArgs
    {
        #region Properties

        public byte[] Data { get; protected set; }

        public int Len { get; protected set; }

        public string String { get; protected set; }

        #endregion

        #region Constructors and Destructors

        public PipeEventArgs(string str)
        {
            String = str;
        }

        public PipeEventArgs(byte[] data, int len)
        {
            Data = data;
            Len = len;
        }

        #endregion
    }
}

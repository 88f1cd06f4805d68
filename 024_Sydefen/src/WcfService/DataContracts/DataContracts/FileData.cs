/*
 * Defines a streamed message whose headers carry the channel Guid, an ID string and a client
 * number, while the body is the stream itself.
 */
using System;
using System.IO;
using System.ServiceModel;




namespace Sydefen.WcfService.DataContracts.DataContracts
{
    [MessageContract]
    public class FileData : IDisposable
    {
        [MessageHeader]
        public Guid ChannelID;
        [MessageHeader]
        public string ID { get; set; }
        [MessageHeader]
        public int ClientID { get; set; }
        [MessageBodyMember]
        public Stream FileByteByStream { get; set; }



        /// <summary>
        /// Closes the body stream and clears the reference, so a second call finds null and does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (FileByteByStream != null)
            {
                FileByteByStream.Close();
                FileByteByStream = null;
            }
        }
    }
}

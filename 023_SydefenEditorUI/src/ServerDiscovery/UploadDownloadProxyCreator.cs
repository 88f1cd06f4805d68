/*
 * Builds and owns an open WCF channel to a server's download service. Create picks the endpoint,
 * widens the binding for large transfers, opens the channel and hands it out. Any failure becomes
 * an ArgumentException that carries the underlying exception text. The proxy and factory fields
 * are the shared state, and Dispose tears both down, so the returned proxy is usable only until
 * this object is disposed.
 */
using System;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.WCF;
using Sydefen.WcfService.ServiceContracts;
using System.ServiceModel;
using System.ServiceModel.Channels;


namespace Sydefen.Editor.UI.ServerDiscovery
{
    public class UploadDownloadProxyCreator : IDisposable
    {
        private ISydefenServerDownloadService                   _UploadProjectProxy;
        /// <summary>
        /// Kept so that Dispose can shut down the factory as well as the channel it created.
        /// </summary>
        private ChannelFactory<ISydefenServerDownloadService>   _UploadProjectChannelFactory;

        public ISydefenServerDownloadService Create(SydefenServerInfo esi)
        {
            string sErrMessage = string.Empty;

            if (CreateUploadProxy(esi, ref sErrMessage))
            {
                return _UploadProjectProxy;
            }

            throw new ArgumentException("Error creating proxy: " + sErrMessage);
        }

        private bool CreateUploadProxy(SydefenServerInfo esi, ref string ErrMessage)
        {
            bool bRetval = false;

            try
            {
                Binding         binding = null;
                EndpointAddress address = null;

                // The autostart address and binding are used only when both are non-empty.
                // Otherwise both come from the discovery packet, so a half-filled autostart pair
                // is ignored.
                if (!string.IsNullOrEmpty(esi.AutostartDownloadServerAddress) &&
                    !string.IsNullOrEmpty(esi.AutostartDownloadBindingType))
                {
                    binding = BindingCreator.GetBinding(esi.AutostartDownloadBindingType);
                    address = new EndpointAddress(esi.AutostartDownloadServerAddress);
                }
                else
                {
                    binding = BindingCreator.GetBinding(esi.DiscoveryPacket.DownloadBindingType);
                    address = new EndpointAddress(esi.DiscoveryPacket.DownloadServerAddress);
                }

                CorrectDownloadBinding(binding);

                _UploadProjectChannelFactory = new ChannelFactory<ISydefenServerDownloadService>(binding, address);
                // The channel is opened right away, so connection errors land in the catch below
                // and surface from Create instead of on the first service call.
                _UploadProjectProxy = _UploadProjectChannelFactory.CreateChannel();
                ((ICommunicationObject)_UploadProjectProxy).Open();

                bRetval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrMessage = ex.ToString();
            }

            return bRetval;
        }

        /// <summary>
        /// For net.tcp it lifts the message size and time limits, uses a 65535-byte buffer, streams
        /// the transfer and sets security mode None. For dual HTTP only the message size limit is
        /// raised, and any other binding is used unchanged.
        /// </summary>
        private void CorrectDownloadBinding(Binding bind)
        {
            if (bind is NetTcpBinding)
            {
                NetTcpBinding tcpBinding = (NetTcpBinding)bind;
                tcpBinding.MaxReceivedMessageSize = long.MaxValue;
                tcpBinding.MaxBufferSize = 65535;
                tcpBinding.SendTimeout = TimeSpan.MaxValue;
                tcpBinding.ReceiveTimeout = TimeSpan.MaxValue;
                tcpBinding.TransferMode = TransferMode.Streamed;
                tcpBinding.Security.Mode = SecurityMode.None;
            }
            else if (bind is WSDualHttpBinding)
            {
                ((WSDualHttpBinding)bind).MaxReceivedMessageSize = long.MaxValue;
            }
        }

        /// <summary>
        /// Aborts each object before closing it, and any exception is only traced, so Dispose does
        /// not throw from here.
        /// </summary>
        private void DisposeUploadProxies()
        {
            try
            {
                if (_UploadProjectProxy != null)
                {
                    ((IChannel)_UploadProjectProxy).Abort();
                    ((IChannel)_UploadProjectProxy).Close();
                }

                if (_UploadProjectChannelFactory != null)
                {
                    _UploadProjectChannelFactory.Abort();
                    _UploadProjectChannelFactory.Close();
                    _UploadProjectChannelFactory = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void Dispose()
        {
            DisposeUploadProxies();
        }
    }
}

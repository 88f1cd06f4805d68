using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Sockets;
using System.ServiceModel.Channels;
using System.ServiceModel.Discovery;
using System.Windows;
using System.Xml.Linq;
using DevExpress.Xpf.Grid;
using Sydefen.Definitions.Rights;

using Sydefen.Client.UI.Controls;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Serialization;
using Sydefen.UI;
using Sydefen.Utils;
using Sydefen.Utils.Settings;
using Sydefen.Utils.UserManagement;
using Sydefen.WcfService.ServiceContracts;

namespace Sydefen.Client.UI.ServerDiscovery
{
    public partial class ServerDiscoveryWindow : Window, INotifyPropertyChanged
    {
        #region Fields

    private BackgroundWorker worker = new BackgroundWorker();
		
		private BindingList<WindowDiscoveryData> _DdpList = new BindingList<WindowDiscoveryData>();
		public BindingList<WindowDiscoveryData> DdpList
		{
			get
			{
				return _DdpList;
			}
			set
			{
				
				_DdpList = value;
				OnPropertyChanged( "DdpList" );
				
			}
		}
		
        #endregion //Fields

        #region Constructors

        public ServerDiscoveryWindow()
        {
            DataContext = this;
            InitializeComponent();
					
			// Initialize Login Field.
			tbUserName.Text = UserManagerDef.UM_USER_GUEST;
			
			IsDebugServer.Visible = false;
			IsHttpSecure.Visible = true;
        }
        #endregion //Constructors

        #region Overrides
        protected override void OnInitialized( EventArgs e )
        {
            SimpleTrace.Info( "--> ServerDiscoveryWindow.OnInitialized()" );

            try
            {
            base.OnInitialized( e );

            InitBackgroundWorker();
            GetServerListFromConfig();
            }
            finally
            {
            SimpleTrace.Info( "<-- ServerDiscoveryWindow.OnInitialized()" );
            }
        }
        #endregion //Overrides

        private void GetServerListFromConfig()
        {
          try
              {
            List<WindowDiscoveryData> serverList = ClientConfigSettingsManager.Singleton.GetServerList();
            BindingList<WindowDiscoveryData> tmpList = new BindingList<WindowDiscoveryData>();
              foreach (var wdd in serverList)
              {
                  wdd.ServerAddress = wdd.ServerAddress.Replace( "Sydefen.Services", "Sydefen.DownloadService" );
                  tmpList.Add( wdd );
              }

              DdpList.Clear();
              DdpList = tmpList;
          }
          catch (Exception e)
          {
              SimpleTrace.Error( e.ToString() );
          }
        }

        private void InitBackgroundWorker()
        {
            SimpleTrace.Info( "--> ServerDiscoveryWindow InitBackgroundWorker" );

          try
          {
              worker.WorkerSupportsCancellation = true;
              worker.WorkerReportsProgress = true;
              worker.DoWork += worker_DoWork;
              worker.ProgressChanged += worker_ProgressChanged;
              worker.RunWorkerCompleted += worker_RunWorkerCompleted;
          }
          finally
          {
            SimpleTrace.Info( "<-- ServerDiscoveryWindow InitBackgroundWorker" );
          }
        }

        void worker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs args )
        {
          if ( args.Cancelled )
			{
              #if DEBUG
				MsgBoxes.Info( "Search canceled!!!" );
              #endif
				BusyStateEnd();
				
				return;
			}

			if ( args.Error != null )
			{
				string msg = string.Format( "An error occurred: {0}", args.Error.Message );
				SimpleTrace.Error( msg );
				BusyStateEnd();
			}
		}

        void worker_ProgressChanged( object sender, ProgressChangedEventArgs args )
        {
            try
            {
                if ( args.ProgressPercentage == 100 )
                {
                    if ( _SIL != null )
                    {
                        FillList( _SIL );
                        return;
                    }
                }
            }
            finally
            {
                BusyIndicator1.IsBusy = false;
                GridControl1.IsEnabled = true;
                btnScan.IsEnabled = true;
                TableView1.IsEnabled = true;
            }
        }

        private void worker_DoWork( object sender, DoWorkEventArgs args )
        {
            SimpleTrace.Info( "--> ServerDiscoveryWindow worker_DoWork" );
          try
          {
          // Get the BackgroundWorker that raised this event.
          BackgroundWorker worker = ( BackgroundWorker )sender;
          
          // Assign the result of the computation
          // to the Result property of the DoWorkEventArgs
          // object. This is will be available to the
          // RunWorkerCompleted eventhandler.
          args.Result = DiscoverSydefenServers( worker, ( int )args.Argument );
          worker.ReportProgress( 100 );

          if ( worker.CancellationPending )
          {
              args.Cancel = true;
          }
          }
          finally 
          {
            SimpleTrace.Info( "<-- ServerDiscoveryWindow worker_DoWork" );
          }
        }

		private void BusyStateEnd()
		{
			BusyIndicator1.IsBusy = false;
			btnScan.IsEnabled = true;
			GridControl1.IsEnabled = true;
            TableView1.IsEnabled = true;
		}

		private void BusyStateStart()
		{
			BusyIndicator1.IsBusy = true;
			btnScan.IsEnabled = false;
			GridControl1.IsEnabled = false;
            TableView1.IsEnabled = false;
		}

        #region Internals

        private SydefenServerInfoList _SIL;
        private bool _Autostart = false;
        public bool IsAutostart
        {
            get
            {
                return _Autostart;
            }
        }

        private int DiscoverSydefenServers( BackgroundWorker bw, int sleepPeriod )
        {

            int count = 0;
            
            // create discovery client
            DiscoveryClient discoveryClient = new DiscoveryClient( new UdpDiscoveryEndpoint() );

            // find all endpoints supporting the download service contract
            FindResponse calculatorEndpoints = discoveryClient.Find( new FindCriteria( typeof( ISydefenServerDownloadService) ) );
            _SIL = CollectServerInfo( calculatorEndpoints.Endpoints );
            return count;
      }

        private SydefenServerInfoList CollectServerInfo( Collection<EndpointDiscoveryMetadata> col )
        {
            SydefenServerInfoList ret = new SydefenServerInfoList();

            foreach ( EndpointDiscoveryMetadata current in col )
            {
                SydefenServerInfo esi = new SydefenServerInfo();

                if ( current.Extensions.Count > 0 )
                {
                    foreach ( XElement ext in current.Extensions )
                    {
                        if ( ext.Name == "SydefenDiscoveryData" )
                        {
                            esi.DiscoveryPacket = GetDiscoveryPacket( ext );
                        }
                    }
                }
                ret.Add( esi );

            }
            return ret;
        }

        private System.ServiceModel.Channels.Binding GetBindingPacket( System.Xml.Linq.XElement ext )
        {
            System.ServiceModel.Channels.Binding ret = XMLRWTools.StringToBinding( ext.Value );
            return ret;
        }

        private DiscoveryDataPacket GetDiscoveryPacket( System.Xml.Linq.XElement ext )
        {
            DiscoveryDataPacket ret = XMLRWTools.DeserializeFromString<DiscoveryDataPacket>( typeof( DiscoveryDataPacket ), ext.Value );

            if ( !string.IsNullOrEmpty( ret.DownloadServerAddress ) )
            {
                ret.DownloadServerAddress = ret.DownloadServerAddress.Replace( "Sydefen.Services", "Sydefen.DownloadService" );
            }
            return ret;
        }

		public void FillList( SydefenServerInfoList val )
      {
          
          try
          {

              foreach ( SydefenServerInfo esi in val )
              {
                  if ( esi?.DiscoveryPacket?.DownloadServerAddress == null )
                      continue;
                  var serverVersion = esi.DiscoveryPacket.ServerVersion;

                  WindowDiscoveryData tmpWdd = new WindowDiscoveryData
                  {
                      SolutionName = esi.DiscoveryPacket.SolutionName,
                      ProjectName = esi.DiscoveryPacket.ProjectName,
                      ComputerName = esi.DiscoveryPacket.ComputerName,
                      ServerAddress = esi.DiscoveryPacket.DownloadServerAddress.Replace( "Sydefen.Services",
                          "Sydefen.DownloadService" ),
                      ServerAddressCommunication = esi.DiscoveryPacket.CommunicationServerAddress,
                      BindingTypeCommunication = esi.DiscoveryPacket.CommunicationBindingType,
                      BindingTypeDownload = esi.DiscoveryPacket.DownloadBindingType,
                      AutoStart = false,
                      PingPort = esi.DiscoveryPacket.RestPort,
                      IsHttpSecure = esi.DiscoveryPacket.HttpSecure
                  };

                  var d = DdpList.FirstOrDefault( x => x.Equals( tmpWdd ) );

                  if ( d == null && serverVersion != null && serverVersion.StartsWith( "3" ) )
                      DdpList.Add( tmpWdd );
              }

          }

          catch ( Exception e )
          {
              SimpleTrace.Error( e.ToString() );
          }
      }

      public void SetServer( SydefenServerInfo item )
      {
          if ( item.DiscoveryPacket != null )
          {
              WindowDiscoveryData tmpWdd = GetWddFromDiscoveryPacket( item.DiscoveryPacket );

              var d = DdpList.FirstOrDefault( x => x.Equals( tmpWdd ) );

              if ( d == null )
                  DdpList.Add( tmpWdd );
          }
      }

        private WindowDiscoveryData GetWddFromDiscoveryPacket( DiscoveryDataPacket ddp )
        {
            return new WindowDiscoveryData
            {
                SolutionName = ddp.SolutionName,
                ProjectName = ddp.ProjectName,
                ComputerName = ddp.ComputerName,
                ServerAddress = ddp.DownloadServerAddress,
                ServerAddressCommunication = ddp.CommunicationServerAddress,
                BindingTypeCommunication = ddp.CommunicationBindingType,
                BindingTypeDownload = ddp.DownloadBindingType,
                AutoStart = false,
                IsHttpSecure = ddp.HttpSecure
            };
        }

        #endregion //Internals

        #region INotifyPropertyChanged Members

        private void OnPropertyChanged( string PropertyName )
        {
            if ( PropertyChanged != null )
            {
                PropertyChanged( this, new PropertyChangedEventArgs( PropertyName ) );
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private void btnScan_Click( object sender, RoutedEventArgs e )
        {

            SimpleTrace.Info( "--> ServerDiscovery btnScan_Click" );

            try
            {
                BusyStateStart();
                worker.RunWorkerAsync( 2000 );
            }
            catch ( Exception exc )
            {
                SimpleTrace.Error( exc.ToString() );
                MsgBoxes.Error( exc.ToString() );
            }
            finally
            {
                SimpleTrace.Info( "<-- ServerDiscovery btnScan_Click" );
            }
        }

        private void TableView1_CellValueChanging( object sender, CellValueChangedEventArgs e )
        {
            (sender as TableView)?.PostEditor();

        	if ( e.Column.FieldName == "AutoStart" && ( bool ) e.Value )
            {
                foreach ( WindowDiscoveryData wdd in _DdpList )
                {
                    if ( wdd != ( WindowDiscoveryData ) e.Row )
                    {
                        wdd.AutoStart = false;
                    }
                    if ( wdd.Equals( ( WindowDiscoveryData ) e.Row ) && ( ( WindowDiscoveryData )e.Row ).Type == Sydefen.Utils.Settings.ServerType.Slave )
                    {
                        wdd.AutoStart = false;
                    }
                }
            }

        	if ( e.Column.FieldName == "Type" )
        	{
        		foreach ( var wdd in _DdpList )
				{
					if ( wdd.Equals( ( WindowDiscoveryData ) e.Row ) && ( ( WindowDiscoveryData ) e.Row ).Type == Sydefen.Utils.Settings.ServerType.Slave )
					{
						wdd.AutoStart = false;
					}
        		}
        	}
        }

        private void btnCancel_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = false;
        }

        public SydefenServerInfo GetSelectedServer()
        {
            SydefenServerInfo ret = new SydefenServerInfo();
            WindowDiscoveryData wdd = null;

            IList selectedRows = TableView1.SelectedRows;
            if ( selectedRows != null && selectedRows.Count > 0 )
            {
                wdd = ( WindowDiscoveryData )selectedRows[ 0 ];

                DiscoveryDataPacket ddp = new DiscoveryDataPacket();
                ddp.ComputerName = wdd.ComputerName;
                ddp.ProjectName = wdd.ProjectName;
                ddp.DownloadServerAddress = wdd.ServerAddress.Replace( "Sydefen.Services", "Sydefen.DownloadService" );
                ddp.SolutionName = wdd.SolutionName;
            	ddp.CommunicationServerAddress = wdd.ServerAddressCommunication;
				ddp.CommunicationBindingType = wdd.BindingTypeCommunication;
                ddp.DownloadBindingType = wdd.BindingTypeDownload;
                ddp.RestPort = wdd.PingPort;
                ddp.HttpSecure = wdd.IsHttpSecure;
                this._Autostart = wdd.AutoStart;

                ret.DiscoveryPacket = ddp;

                ret.UserPackage = UMUtils.ToUserPackage( tbUserName.Text, pbPassword.Password );

                ret.Data1 = UMUtils.ToDataPackage( tbUserName.Text );
                ret.Data2 = UMUtils.ToDataExPackage( pbPassword.Password );

                ret.SlaveList = GetSlaveList();

            }
            
            return ret;
        }

        private List<DiscoveryDataPacket> GetSlaveList()
        {
            List<DiscoveryDataPacket> ret = new List<DiscoveryDataPacket>();

            try
            {
                foreach ( var wdd in DdpList )
                {
                    if ( wdd.Type == Sydefen.Utils.Settings.ServerType.Slave )
                    {
                        DiscoveryDataPacket ddp = new DiscoveryDataPacket();
                        ddp.ComputerName = wdd.ComputerName;
                        ddp.ProjectName = wdd.ProjectName;
                        ddp.DownloadServerAddress = wdd.ServerAddress;
                        ddp.SolutionName = wdd.SolutionName;
                        ddp.CommunicationServerAddress = wdd.ServerAddressCommunication;
                        ddp.CommunicationBindingType = wdd.BindingTypeCommunication;
                        ddp.DownloadBindingType = wdd.BindingTypeDownload;
                        ddp.HttpSecure = wdd.IsHttpSecure;

                        ret.Add( ddp );
                    }

                }

            }
            catch (Exception e) 
            {
                SimpleTrace.Error( e.ToString() );
            }
            return ret;
        }

        private void btnConnect_Click( object sender, RoutedEventArgs e )
        {
	        if ( TableView1.SelectedRows.Count > 0 )
			{
				if ( ( ( WindowDiscoveryData ) TableView1.SelectedRows[ 0 ] ).Type == Sydefen.Utils.Settings.ServerType.Master )
				{
					DialogResult = true;
				}
				else
				{
					MsgBoxesWpf.Info(this,"Connection to slave not possible!", "");
				}
			}
			else
			{
				MsgBoxesWpf.Info(this, "No Selection", "");
			}
        }

        private void BtnAddServer_OnClick( object sender, RoutedEventArgs e )
        {
            AddServerInputWindow inputWindow = new AddServerInputWindow();
            inputWindow.Owner = this;

            if ( inputWindow.ShowDialog() == true )
            {
                DiscoveryDataPacket ddp = new DiscoveryDataPacket()
                {
                    CommunicationBindingType = "System.ServiceModel.NetTcpBinding",
                    DownloadBindingType = "System.ServiceModel.NetTcpBinding",
                    DownloadServerAddress = "net.tcp://" + inputWindow.ServerIP + ":" + inputWindow.DownloadPort + "/Sydefen.DownloadService",
                    ComputerName = string.Empty,
                    ProjectName = string.Empty,
                    CommunicationServerAddress = "net.tcp://" + inputWindow.ServerIP + ":" + inputWindow.CommunicationPort + "/Sydefen.Services",
                    RestPort = string.IsNullOrEmpty(inputWindow.PingPort) ? 0 : Convert.ToInt32(inputWindow.PingPort),
                    HttpSecure = inputWindow.IsHttpSecure
                };

                this.SetServer( ddp );
            }
        }

        public void SetServer( DiscoveryDataPacket ddp )
        {
	        if ( ddp != null )
			{
				DdpList.Add( new WindowDiscoveryData
				{
					SolutionName = ddp.SolutionName,
					ProjectName = ddp.ProjectName,
					ComputerName = ddp.ComputerName,
					ServerAddress = ddp.DownloadServerAddress,
					ServerAddressCommunication = ddp.CommunicationServerAddress,
					BindingTypeCommunication = ddp.CommunicationBindingType,
					BindingTypeDownload = ddp.DownloadBindingType,
					AutoStart = false,
					PingPort = ddp.RestPort,
					IsHttpSecure = ddp.HttpSecure
				} );
			}
        }



		private void ServerDiscoveryWindow_OnUnloaded( object sender, RoutedEventArgs e )
		{
			SimpleTrace.Info( "--> ServerDiscoveryWindow ServerDiscoveryWindow_OnUnloaded" );

		  List<WindowDiscoveryData> tmpList = new List<WindowDiscoveryData>();
          try
          {
              foreach ( WindowDiscoveryData wdd in DdpList )
              {
                  tmpList.Add( wdd );
              }

              ClientConfigSettingsManager.Singleton.SetServerList( tmpList );
              ( ( ISettingsManager )ClientConfigSettingsManager.Singleton ).SaveConfigValuesToFile();

          }
          catch (Exception exc)
          {
              SimpleTrace.Error( exc.ToString() );
          }
          finally 
          {
              SimpleTrace.Info( "<-- ServerDiscoveryWindow ServerDiscoveryWindow_OnUnloaded" );
          }
		}

		private void BtnDelServer_OnClick( object sender, RoutedEventArgs e )
		{
			try
			{
				foreach ( object row in TableView1.SelectedRows )
				{
					DdpList.Remove( row as WindowDiscoveryData );
				}
			}
			catch ( Exception exc )
			{
				SimpleTrace.Error( exc.ToString() );
			}
		}
	}
}

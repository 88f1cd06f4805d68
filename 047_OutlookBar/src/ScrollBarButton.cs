using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using System.Resources;
using System.Drawing;

namespace OutlookBar
{
 
    //Scrollbar for the OutlookBar
    internal class ScrollBarButton : Button
	{
        #region Imagelist

        private System.Windows.Forms.ImageList imageList;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructor

        /// <summary>
        /// A button that raises Scroll once on press and then repeatedly while the left mouse
        /// button stays down.
        /// </summary>
        public ScrollBarButton(bool isUpButton)
		{		
			// This call is required by the Windows Forms Designer.
			InitializeComponent();
	
            //Tweaking with the timers
            _timerFirstClick.Interval = s_timeoutAfterFirstClick;
            // AutoReset is off on both timers so each tick restarts its timer by hand and can stop
            // as soon as the button is released.
            _timerFirstClick.AutoReset = false;
            _timerFirstClick.Elapsed += new ElapsedEventHandler(OnTimerFirstClick_Tick);

            _timerPermanentScroll.Interval = s_timeoutPermanentScroll;
            _timerPermanentScroll.AutoReset = false;
            _timerPermanentScroll.Elapsed += new ElapsedEventHandler(OnTimerPermanentScroll_Tick);
            
            // Image 1 of the list is the up arrow and image 0 the down arrow.
            if (isUpButton)
            {
                this.ImageIndex = 1;
            }
            else
            {
                this.ImageIndex = 0;
            }
		}


        //Standard-Setup with imagelist




        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ResourceManager resources = new System.Resources.ResourceManager(typeof(ScrollBarButton));

            // imageList
            this.imageList = new ImageList(this.components);
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.ImageStream = (ImageListStreamer)(resources.GetObject("imageList.ImageStream"));
            this.imageList.TransparentColor = Color.Transparent;

            this.ImageList = this.imageList;

            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
        }

        #endregion
 
        #region Events

        /// <summary>
        /// One scroll happens at once, then repeated scrolling waits for the first pause of 200 ms.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
			//First raise the event
			RaiseScrollEvent();
			//Now start the timer with initial scrolling
            _timerFirstClick.Start();
        }

		//This method raises the "Scroll"-event if at least one subscription has been made
		//so we can save some processor time if no-one is interested in the event
		private void RaiseScrollEvent()
		{
			// Checking for subscribers avoids building the arguments when nobody listens.
			if(Scroll != null)
			{
				Scroll(this,new EventArgs());
			}	
		}

		//The delegate for the "Scroll"-event
        public delegate void ScrollEventHandler(ScrollBarButton sender, EventArgs e);
        public event ScrollEventHandler Scroll;

        #endregion

        #region Private Fields

        private static int s_timeoutAfterFirstClick = 200;	//First pause
        private static int s_timeoutPermanentScroll = 100;	//Waiting time between 2 and more permanent scrollings	

        System.Timers.Timer _timerFirstClick = new System.Timers.Timer();
        System.Timers.Timer _timerPermanentScroll = new System.Timers.Timer();
                	
        #endregion

        #region Private methods

		//This method returns True if a (next) scrolling should be made.
		//This is the case if the button is visible and enabled and the left mousebutton is down
		private bool IsScrolling()
		{
			// Control.MouseButtons reads the live mouse state, so scrolling stops when the button
			// is released even if MouseUp was missed.
			if (this.Visible &&
                this.Enabled &&
				Control.MouseButtons == MouseButtons.Left)
			{
				return true;
			}
			return false;
		}

		//Called when the initial waiting time is over. From there on scrolling is permanent
        private void OnTimerFirstClick_Tick(object sender, ElapsedEventArgs e)
        {
            _timerFirstClick.Stop();

            if (IsScrolling())
            {
                // System.Timers ticks on a pool thread, so the event is marshalled to the UI
                // thread.
                this.BeginInvoke(new MethodInvoker(RaiseScrollEvent));
                _timerPermanentScroll.Interval = s_timeoutPermanentScroll;
                _timerPermanentScroll.Start();
            }
		}

		//Subsequent scrolling
		//Scrolling gets faster if the scrolling only lasts for a short period of time (no one likes slow scrolling when he *selects* sthg)
        private void OnTimerPermanentScroll_Tick(object sender, ElapsedEventArgs e)
		{
			// The interval shrinks by 10 ms per tick down to 20 ms: 100, 90, 80 and so on, so
			// holding the button scrolls faster and faster.
			if (_timerPermanentScroll.Interval>20)
			{
                _timerPermanentScroll.Interval -= 10;
			}

			//And then again in the main process
			if (IsScrolling())
			{
                this.BeginInvoke(new MethodInvoker(RaiseScrollEvent));
                _timerPermanentScroll.Start();
			}
		}

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            SwitchTimersOff();
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            SwitchTimersOff();
        }

        /// <summary>
        /// Called on both mouse up and mouse leave so scrolling never goes on after the pointer has
        /// left the button.
        /// </summary>
        private void SwitchTimersOff()
        {
            _timerFirstClick.Stop();
            _timerPermanentScroll.Stop();
        }

        #endregion
	}
}

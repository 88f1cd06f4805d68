/*
 * Shows a borderless, taskbar-hidden form that draws a legend: one row per name, with a small
 * colored bar followed by the name in black. Callers fill the list with AddNewItem or empty it
 * with ClearItems, and both call Refresh. The Paint handler then calls DrawItems, which redraws
 * every entry from the shared SortedList. Because the list is sorted, rows appear in name order,
 * not insertion order. DrawItems also sets the form's width to fit the longest name.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace OutputColorPopupControlNS
{
	/// <summary>
	/// Summary description for OutputColorPopupControl.
	/// </summary>
	public class OutputColorForm : DevExpress.XtraEditors.XtraForm
	{

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Keyed by name, so a name that is already present makes SortedList.Add throw
        /// ArgumentException, and a null name throws ArgumentNullException.
        /// </summary>
        SortedList NamesColors = new SortedList();

		public OutputColorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        public void AddNewItem(string OutputName, Color OutputColor)
        {
            // If Add throws, Refresh is skipped and the list is left unchanged.
            NamesColors.Add(OutputName, OutputColor);
            this.Refresh();
        }

        public void ClearItems()
        {
            NamesColors.Clear();
            this.Refresh();
        }

        public void DrawItems()
        {
            IDictionaryEnumerator myEnumerator = NamesColors.GetEnumerator();
            int i = 0;
            // Rows are 15 px apart. For the third entry (i = 2), the bar is drawn at y = 15 + 30 +
            // 2 = 47 and the text at y = 43.
            int top = 15; // Anzahl der der obersten Eintragspixel

            SizeF maxSize = new SizeF(0, 0);

            using (Graphics gr = CreateGraphics())
            {
                while ( myEnumerator.MoveNext() )
                {
                    // Suche groesste Laenge der Namen
                    if (gr.MeasureString((string)myEnumerator.Key, this.Font).Width > maxSize.Width)
                        maxSize = gr.MeasureString((string)myEnumerator.Key, this.Font);

                    gr.FillRectangle( new SolidBrush((Color)myEnumerator.Value),
                        10, top + 15 * i + 2, 20, 5);
                    gr.DrawString((string)myEnumerator.Key, this.Font,
                        new SolidBrush(Color.Black), 40.0f, top + 15 *i - 2);
                    i ++;
                }
                // The text starts at x = 40, so this width fits the widest name. With no entries,
                // maxSize stays zero and the width becomes 40.
                this.Width = (int)maxSize.Width + 40;
                gr.DrawRectangle(new Pen(new SolidBrush(Color.Black),1),
                    0, 0, this.Width-1, this.Height-1);
            }
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // OutputColorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(128, 273);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "OutputColorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "OutputColorForm";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OutputColorForm_Paint);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Drawing happens only here, so AddNewItem and ClearItems show their changes through the
        /// Refresh they call.
        /// </summary>
        private void OutputColorForm_Paint(object sender, PaintEventArgs e)
        {
            this.DrawItems();
        }

    }
}

/*
 * Shows a progress window with two bars for an import that reads each file in two passes.
 * ShowProgress stores the file count, reads the high-resolution counter frequency and start time,
 * and shows the form. SetProgress is called for each line and redraws at most about ten times a
 * second, then pumps the message loop so the window stays responsive. The static constructor runs
 * InitStaticStrings once, passing the German label prefixes by ref to the resource lookup.
 */
using System;
using DevExpress.XtraEditors;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Sydefen.CYTEZA.ETSImport
{
	public class ETSImportProgress : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.Container components = null;
		private DevExpress.XtraEditors.LabelControl lblFile;
		private DevExpress.XtraEditors.LabelControl lblLine;
		private DevExpress.XtraEditors.LabelControl lblPass;
		private DevExpress.XtraEditors.LabelControl label4;
		private DevExpress.XtraEditors.ProgressBarControl progressBar2;
		private DevExpress.XtraEditors.ProgressBarControl progressBar1;

		private int _Files;
		private long _StartTime;
		private long _LastCall;
		/// <summary>
		/// Counter ticks per second. ShowProgress sets it, and SetProgress uses it to throttle
		/// redraws, so ShowProgress must run first.
		/// </summary>
		private long _Frequency;

		private static string ELT_ETSImportProgress_ETSImportProgress_292_0_zeile_ = "Zeile ";
		private static string ELT_ETSImportProgress_ETSImportProgress_284_0_datei_ = "Datei ";
		private static string ELT_ETSImportProgress_ETSImportProgress_285_0_pass_ = "Pass ";

		static ETSImportProgress()
		{
			InitStaticStrings();
		}

		

		private static void InitStaticStrings()
		{
			System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());
			Sydefen.Definitions.ResXHelper.GetString( resManager, "ELT_ETSImportProgress_ETSImportProgress_292_0_zeile_",ref ELT_ETSImportProgress_ETSImportProgress_292_0_zeile_ );
			Sydefen.Definitions.ResXHelper.GetString( resManager, "ELT_ETSImportProgress_ETSImportProgress_284_0_datei_",ref ELT_ETSImportProgress_ETSImportProgress_284_0_datei_ );
			Sydefen.Definitions.ResXHelper.GetString( resManager, "ELT_ETSImportProgress_ETSImportProgress_285_0_pass_",ref ELT_ETSImportProgress_ETSImportProgress_285_0_pass_ );
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool QueryPerformanceFrequency(out long PerformanceFrequency);
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool QueryPerformanceCounter(out long PerformanceCounter);

		public ETSImportProgress()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETSImportProgress));
			this.lblFile = new DevExpress.XtraEditors.LabelControl();
			this.lblLine = new DevExpress.XtraEditors.LabelControl();
			this.lblPass = new DevExpress.XtraEditors.LabelControl();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this.progressBar1 = new DevExpress.XtraEditors.ProgressBarControl();
			this.progressBar2 = new DevExpress.XtraEditors.ProgressBarControl();
			((System.ComponentModel.ISupportInitialize)(this.progressBar1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.progressBar2.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lblFile
			// 
			resources.ApplyResources(this.lblFile, "lblFile");
			this.lblFile.Name = "lblFile";
			// 
			// lblLine
			// 
			resources.ApplyResources(this.lblLine, "lblLine");
			this.lblLine.Name = "lblLine";
			// 
			// lblPass
			// 
			resources.ApplyResources(this.lblPass, "lblPass");
			this.lblPass.Name = "lblPass";
			this.lblPass.Click += new System.EventHandler(this.label3_Click);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			// 
			// progressBar2
			// 
			resources.ApplyResources(this.progressBar2, "progressBar2");
			this.progressBar2.Name = "progressBar2";
			// 
			// ETSImportProgress
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.progressBar2);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.lblPass);
			this.Controls.Add(this.lblLine);
			this.Controls.Add(this.lblFile);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ETSImportProgress";
			((System.ComponentModel.ISupportInitialize)(this.progressBar1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.progressBar2.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		public void ShowProgress( int AFiles )
		{
			_Files = AFiles;
			QueryPerformanceFrequency( out _Frequency );
			this.Show();
			QueryPerformanceCounter( out _StartTime );
			// Setting this to zero makes the throttle in SetProgress measure from counter zero
			// instead of from a previous run.
			_LastCall = 0;
		}

		public void SetProgress( int file, string filename, int pass, int line, int lines )
		{
			long Now;
			QueryPerformanceCounter( out Now );
			// The form redraws only when more than a tenth of a second of ticks has passed since
			// the last redraw. Calls in between are dropped, so the last line reported may never
			// be shown.
			if ( (Now - _LastCall) > _Frequency/10 )
			{
				_LastCall = Now;
		
				//display
				lblFile.Text = ELT_ETSImportProgress_ETSImportProgress_284_0_datei_ + file.ToString() + "/" + _Files.ToString() + ": " + filename+"";
				// pass is zero-based, so it is shown as 1/2 or 2/2.
				lblPass.Text = ELT_ETSImportProgress_ETSImportProgress_285_0_pass_ + ( pass + 1).ToString() + "/2";
				progressBar1.Properties.Minimum = 0;
				progressBar1.Properties.Maximum = lines;
				progressBar1.EditValue = line;
				progressBar2.Properties.Minimum = 0;
				// The overall bar assumes every file has as many lines as the current one, with
				// two passes per file.
				progressBar2.Properties.Maximum = lines * _Files * 2;
				progressBar2.EditValue = ( ( ( file - 1 ) * 2) + pass) *lines + (line);
				lblLine.Text = ELT_ETSImportProgress_ETSImportProgress_292_0_zeile_ + line.ToString() + "/" + ( lines ).ToString();
				// Lets the form repaint while the caller keeps the UI thread busy with the import.
				Application.DoEvents();
			}
		}
		private void label3_Click( object sender, EventArgs e)
		{					
		}
	}
}

/*
 * Presents the performance settings as five check boxes and an integer cache-size spinner, and
 * converts them to and from the string-keyed hashtables that the settings form passes around.
 * SetPageValues fills the controls from a table, and GetPageChanges reads all six back under the
 * same keys. The settings form builds a PageCachingParams from two of those entries.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

using Sydefen.Definitions.Settings;
using Sydefen.Definitions;
using DevExpress.XtraEditors;

namespace Sydefen.Client.UI.ProgramSettings
{
	public class OptimizationPage : DevExpress.XtraEditors.XtraUserControl, IConfigurationSettingsPage
	{
        private IUIFacade _UIFacade;
	    
	    private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        /// <summary>
        /// Integer-only spinner, limited to 1 through 500 by the designer settings; its value is
        /// the cache size.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit spinEditCacheSize;
        private DevExpress.XtraEditors.CheckEdit chkEditPageCaching;
        private System.Windows.Forms.Label lblCachingSize;
        private DevExpress.XtraEditors.CheckEdit chkDisposeGraphics;
        private DevExpress.XtraEditors.CheckEdit chkGraficsOptimization;
        private DevExpress.XtraEditors.CheckEdit chkFillCacheOnStart;
        private DevExpress.XtraEditors.CheckEdit chkRefreshTranslationOnPageSwitch;

	    public event ApplyDelegate OnApply = null;

        public OptimizationPage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public IUIFacade UIFacade
        {
            set {_UIFacade = value;}
        }

        /// <summary>
        /// Casts each value directly, so all six keys must be present, each holding a bool, or an
        /// int for CacheSize; a missing key or a value of another type throws.
        /// </summary>
        public void SetPageValues(Hashtable htValues)
        {
            this.chkEditPageCaching.Checked = (bool)htValues["PerformanceOptimization/PageCaching"];
            this.chkDisposeGraphics.Checked = (bool)htValues["PerformanceOptimization/DisposeGrafic"];
            this.chkGraficsOptimization.Checked = (bool)htValues["PerformanceOptimization/OptimizeGrafic"];
            this.chkFillCacheOnStart.Checked = (bool)htValues["PerformanceOptimization/FillCacheOnStart"];
            this.chkRefreshTranslationOnPageSwitch.Checked = (bool)htValues["PerformanceOptimization/CustomvarPageSwitchRefresh"];
            this.spinEditCacheSize.EditValue = (int)htValues["PerformanceOptimization/CacheSize"];
        }

        /// <summary>
        /// Returns all six values every time, whether or not the user changed them; the spinner's
        /// EditValue is converted to int, so CacheSize always holds an int.
        /// </summary>
        public Hashtable GetPageChanges()
        {
            Hashtable htReturn = new Hashtable();
            htReturn["PerformanceOptimization/PageCaching"] = this.chkEditPageCaching.Checked;
            htReturn["PerformanceOptimization/CacheSize"] = Convert.ToInt32(this.spinEditCacheSize.EditValue);
            htReturn["PerformanceOptimization/DisposeGrafic"] = this.chkDisposeGraphics.Checked;
            htReturn["PerformanceOptimization/OptimizeGrafic"] = this.chkGraficsOptimization.Checked;
            htReturn["PerformanceOptimization/FillCacheOnStart"] = this.chkFillCacheOnStart.Checked;
            htReturn["PerformanceOptimization/CustomvarPageSwitchRefresh"] = this.chkRefreshTranslationOnPageSwitch.Checked;

            return htReturn;
        }

		#region IConfigurationSettingsPage Members
        /// <summary>
        /// The title is the caption of the group box, which is loaded from resources.
        /// </summary>
        public string GetTitle()
        {
            return this.groupControl1.Text;
        }

        public Control GetControl()
        {
            return this;
        }

        void IConfigurationSettingsPage.Reload()
        {
        }

        public void SetChanges(Hashtable ht)
        {
        }
		#endregion

        /// <summary>
        /// Cancelling the validation keeps focus in the spinner while its value is below 1, the
        /// same floor as the editor's MinValue.
        /// </summary>
        private void spinEditCacheSize_Validating(object sender, CancelEventArgs e)
        {
            if (Convert.ToInt32((sender as SpinEdit).EditValue) < 1)
                e.Cancel = true;
        }

	    #region Designer generated code
        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptimizationPage));
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.chkRefreshTranslationOnPageSwitch = new DevExpress.XtraEditors.CheckEdit();
            this.chkFillCacheOnStart = new DevExpress.XtraEditors.CheckEdit();
            this.chkGraficsOptimization = new DevExpress.XtraEditors.CheckEdit();
            this.chkDisposeGraphics = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditCacheSize = new DevExpress.XtraEditors.SpinEdit();
            this.chkEditPageCaching = new DevExpress.XtraEditors.CheckEdit();
            this.lblCachingSize = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRefreshTranslationOnPageSwitch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFillCacheOnStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGraficsOptimization.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDisposeGraphics.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCacheSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEditPageCaching.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.chkRefreshTranslationOnPageSwitch);
            this.groupControl1.Controls.Add(this.chkFillCacheOnStart);
            this.groupControl1.Controls.Add(this.chkGraficsOptimization);
            this.groupControl1.Controls.Add(this.chkDisposeGraphics);
            this.groupControl1.Controls.Add(this.spinEditCacheSize);
            this.groupControl1.Controls.Add(this.chkEditPageCaching);
            this.groupControl1.Controls.Add(this.lblCachingSize);
            this.groupControl1.Name = "groupControl1";
            // 
            // chkRefreshTranslationOnPageSwitch
            // 
            resources.ApplyResources(this.chkRefreshTranslationOnPageSwitch, "chkRefreshTranslationOnPageSwitch");
            this.chkRefreshTranslationOnPageSwitch.Name = "chkRefreshTranslationOnPageSwitch";
            this.chkRefreshTranslationOnPageSwitch.Properties.Caption = resources.GetString("chkRefreshTranslationOnPageSwitch.Properties.Caption");
            this.chkRefreshTranslationOnPageSwitch.Properties.DisplayValueChecked = resources.GetString("chkRefreshTranslationOnPageSwitch.Properties.DisplayValueChecked");
            this.chkRefreshTranslationOnPageSwitch.Properties.DisplayValueGrayed = resources.GetString("chkRefreshTranslationOnPageSwitch.Properties.DisplayValueGrayed");
            this.chkRefreshTranslationOnPageSwitch.Properties.DisplayValueUnchecked = resources.GetString("chkRefreshTranslationOnPageSwitch.Properties.DisplayValueUnchecked");
            this.chkRefreshTranslationOnPageSwitch.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment) (resources.GetObject("chkRefreshTranslationOnPageSwitch.Properties.GlyphVerticalAlignment")));
            // 
            // chkFillCacheOnStart
            // 
            resources.ApplyResources(this.chkFillCacheOnStart, "chkFillCacheOnStart");
            this.chkFillCacheOnStart.Name = "chkFillCacheOnStart";
            this.chkFillCacheOnStart.Properties.Caption = resources.GetString("chkFillCacheOnStart.Properties.Caption");
            this.chkFillCacheOnStart.Properties.DisplayValueChecked = resources.GetString("chkFillCacheOnStart.Properties.DisplayValueChecked");
            this.chkFillCacheOnStart.Properties.DisplayValueGrayed = resources.GetString("chkFillCacheOnStart.Properties.DisplayValueGrayed");
            this.chkFillCacheOnStart.Properties.DisplayValueUnchecked = resources.GetString("chkFillCacheOnStart.Properties.DisplayValueUnchecked");
            this.chkFillCacheOnStart.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment) (resources.GetObject("chkFillCacheOnStart.Properties.GlyphVerticalAlignment")));
            // 
            // chkGraficsOptimization
            // 
            resources.ApplyResources(this.chkGraficsOptimization, "chkGraficsOptimization");
            this.chkGraficsOptimization.Name = "chkGraficsOptimization";
            this.chkGraficsOptimization.Properties.Caption = resources.GetString("chkGraficsOptimization.Properties.Caption");
            this.chkGraficsOptimization.Properties.DisplayValueChecked = resources.GetString("chkGraficsOptimization.Properties.DisplayValueChecked");
            this.chkGraficsOptimization.Properties.DisplayValueGrayed = resources.GetString("chkGraficsOptimization.Properties.DisplayValueGrayed");
            this.chkGraficsOptimization.Properties.DisplayValueUnchecked = resources.GetString("chkGraficsOptimization.Properties.DisplayValueUnchecked");
            this.chkGraficsOptimization.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment) (resources.GetObject("chkGraficsOptimization.Properties.GlyphVerticalAlignment")));
            // 
            // chkDisposeGraphics
            // 
            resources.ApplyResources(this.chkDisposeGraphics, "chkDisposeGraphics");
            this.chkDisposeGraphics.Name = "chkDisposeGraphics";
            this.chkDisposeGraphics.Properties.Caption = resources.GetString("chkDisposeGraphics.Properties.Caption");
            this.chkDisposeGraphics.Properties.DisplayValueChecked = resources.GetString("chkDisposeGraphics.Properties.DisplayValueChecked");
            this.chkDisposeGraphics.Properties.DisplayValueGrayed = resources.GetString("chkDisposeGraphics.Properties.DisplayValueGrayed");
            this.chkDisposeGraphics.Properties.DisplayValueUnchecked = resources.GetString("chkDisposeGraphics.Properties.DisplayValueUnchecked");
            this.chkDisposeGraphics.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment) (resources.GetObject("chkDisposeGraphics.Properties.GlyphVerticalAlignment")));
            // 
            // spinEditCacheSize
            // 
            resources.ApplyResources(this.spinEditCacheSize, "spinEditCacheSize");
            this.spinEditCacheSize.Name = "spinEditCacheSize";
            this.spinEditCacheSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditCacheSize.Properties.IsFloatValue = false;
            this.spinEditCacheSize.Properties.MaxValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.spinEditCacheSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkEditPageCaching
            // 
            resources.ApplyResources(this.chkEditPageCaching, "chkEditPageCaching");
            this.chkEditPageCaching.Name = "chkEditPageCaching";
            this.chkEditPageCaching.Properties.Caption = resources.GetString("chkEditPageCaching.Properties.Caption");
            this.chkEditPageCaching.Properties.DisplayValueChecked = resources.GetString("chkEditPageCaching.Properties.DisplayValueChecked");
            this.chkEditPageCaching.Properties.DisplayValueGrayed = resources.GetString("chkEditPageCaching.Properties.DisplayValueGrayed");
            this.chkEditPageCaching.Properties.DisplayValueUnchecked = resources.GetString("chkEditPageCaching.Properties.DisplayValueUnchecked");
            this.chkEditPageCaching.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment) (resources.GetObject("chkEditPageCaching.Properties.GlyphVerticalAlignment")));
            // 
            // lblCachingSize
            // 
            resources.ApplyResources(this.lblCachingSize, "lblCachingSize");
            this.lblCachingSize.Name = "lblCachingSize";
            // 
            // OptimizationPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "OptimizationPage";
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRefreshTranslationOnPageSwitch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFillCacheOnStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGraficsOptimization.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDisposeGraphics.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCacheSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEditPageCaching.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	    #endregion
	}

    /// <summary>
    /// Carries the caching flag and the cache size sent with OnUpdateUI; because the setters are
    /// private, values can only be set through the constructor.
    /// </summary>
    public class PageCachingParams
    {
        public bool bUseCacheSettings { get; private set; }
        public int CacheSize { get; private set; }

        public PageCachingParams(bool bUseCacheSettings, int CacheSize)
       {
            this.bUseCacheSettings = bUseCacheSettings;
            this.CacheSize = CacheSize;
       }
    }
}

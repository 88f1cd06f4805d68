/*
 * Presents appearance settings: the skin, the default WPF skin for new projects, default text
 * formatting, an image folder and a graphic optimization flag. SetPageValues loads a hashtable of
 * settings into the controls while _InternalChange is raised, so the change handlers ignore those
 * programmatic updates. After that, each user edit writes its setting path and new value into
 * _ValueChanges, which GetPageChanges hands back. A skin selection is applied at once through
 * XpfThemeManager and announced through OnUpdateUI. The constructor fills the choice lists, and it
 * does so only after InitializeComponent has created the controls.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using System.ComponentModel;
using System.Collections.Generic;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

using Sydefen.Utils.ColorTools;


namespace Sydefen.Editor.UI.ProgramSettings
{
public partial class AppearancePage : DevExpress.XtraEditors.XtraUserControl , Sydefen.Definitions.Settings.IConfigurationSettingsPage

{

	/// <summary>
	/// Set through the UIFacade setter.
	/// </summary>
	private Sydefen.Definitions.IUIFacade _UIFacade;
		
	/// <summary>
	/// Keys are setting paths such as "TextFormat/Bold". A repeated edit overwrites the same key,
	/// so only the last value per setting is kept.
	/// </summary>
	Hashtable _ValueChanges = new Hashtable();
		
	/// <summary>
	/// True only while SetPageValues writes into the controls. The change handlers check it so that
	/// loading does not look like user edits.
	/// </summary>
	bool _InternalChange = false;


	bool _ShowSuperTooltipps = true;
	public List<int> FontSizeList
	{
		// Builds a new list on every read. Sizes run 3 to 20 in steps of 1, to 40 in steps of 2,
		// to 80 in steps of 4 and to 144 in steps of 8.
		get{return new List<int> { 3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,22,24,26,28,30,32,34,36,38,40,44,48,52,56,60,64,68,72,76,80,88,96,104,112,120,128,136,144 };}
	}


	/// <summary>
	/// Initializes a new instance of the AppearancePage class.
	/// </summary>
	public AppearancePage()
	{
		
		InitializeComponent();
		
		// Selecting the first skin here can fire cbSkins_SelectedValueChanged. No OnUpdateUI
		// subscriber exists yet during construction, so nothing is applied or recorded.
		FillSkinsComboBox();
		FillWpfSkinComboBox();
		FillFontSizeComboBox();

	}

	private void FillFontSizeComboBox()
	{
		try
		{
			foreach( int fontSize in FontSizeList)
			{
				// Items are stored as boxed ints. SetPageValues later matches them by their text.
				this.cmbFontSize.Properties.Items.Add( fontSize);
			}
			
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}
	
	
	
	#region "IConfigurationSettingsPage it self"

	/// <summary>
	/// Sets the link to the UI-facade.
	/// </summary>
	/// <value>An object which implements the <see cref="IUIFacade">IUIFacade</see>-interface.</value>
	
	public Sydefen.Definitions.IUIFacade UIFacade
	{
		set{ _UIFacade = value;}
	}


	/// <summary>
	/// Gets the container control of the page content.
	/// </summary>
	/// <value>The container control instance.</value>
	public Control GetControl()
	{
		return this;
	}


	/// <summary>
	/// Gets the title of the page.
	/// </summary>
	
	public string GetTitle()
	{
		// The title comes from the group caption, which is loaded from resources.
		return this.groupControl1.Text;
	}

	#endregion

	#region "apply stuff"
	/// <summary>
	/// Handler for the OnApply event from the IConfigurationSettingsPage interface.
	/// </summary>
	public event Sydefen.Definitions.Settings.ApplyDelegate OnApply;
	
	public event Sydefen.Definitions.UICommandDelegate OnUpdateUI;
	
	#endregion


	/// <summary>
	/// Sets the properties of the page.
	/// </summary>
	/// <param name="htValues">The values to display.</param>
	public void SetPageValues(Hashtable htValues)
	{
		// Clearing the change table means each load starts with no pending edits.
		_InternalChange = true;
		this._ValueChanges.Clear();
		
		try
		{
			// Each setting sits in its own try block, so one bad entry does not stop the rest. A
			// missing key yields null, and unboxing null to bool throws; the exception is traced
			// and the checkbox keeps its previous state.
			chkEditGraphicOptimizing.Checked = (bool)htValues["Common/GraphicOptimization"];
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
		try
		{
			this.cbSkins.SelectedItem = htValues["UserInterface/SkinName"];
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.Error( ex.ToString());
		}
		
		try
		{
			this.cbWPFSkinForNewProject.SelectedItem = htValues["UserInterface/DefaultWpfSkinForNewProject"];
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.Error( ex.ToString());
		}
		
		try
		{
			this.cmbFontEdit.EditValue = htValues["TextFormat/FontFamily"];

		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
		
		try
		{
			// Matches by text. A stored 12.0 gives "12" and selects item 12, while 12.5 gives
			// "12.5", matches nothing and leaves the selection unchanged.
			for( int i=0; i<this.cmbFontSize.Properties.Items.Count; i++)
			{
				if( this.cmbFontSize.Properties.Items[i].ToString() == htValues["TextFormat/FontSize"].ToString())
					this.cmbFontSize.SelectedIndex = i;
			}

		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
		
		try
		{
			this.chkEditBold.Checked = (bool)htValues["TextFormat/Bold"];

		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
		
		try
		{
			this.chkEditItalic.Checked = (bool)htValues["TextFormat/Italic"];

		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
		
		try
		{
			this.chkEditUnderline.Checked = (bool)htValues["TextFormat/Underline"];

		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
		
		try
		{
			// The unboxing cast throws unless the stored value is a TextAlignment. Values outside
			// the four named cases fall back to left.
			System.Windows.TextAlignment al = (System.Windows.TextAlignment)htValues["TextFormat/Alignment"];
			switch( al)
			{
				case System.Windows.TextAlignment.Left:
					this.rdBtnAlignLeft.Checked = true;
					break;

				case System.Windows.TextAlignment.Right:
					this.rdBtnAlignRight.Checked = true;
					break;

				case System.Windows.TextAlignment.Justify:
					this.rdBtnAlignJustify.Checked = true;
					break;

				case System.Windows.TextAlignment.Center:
					this.rdBtnAlignMiddle.Checked = true;
					break;

				default:
					this.rdBtnAlignLeft.Checked = true;
					break;
			}

		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
		
		try
		{
			// Converts the stored string to a WPF brush and then to a System.Drawing.Color. This
			// is the reverse of the string conversion that cmbColorEdit_EditValueChanged writes.
			System.Windows.Media.SolidColorBrush sol = ColorConverterHelper.StringToSolidColorBrush( htValues["TextFormat/FontColor"] as string);
			this.cmbColorEdit.Color = (System.Drawing.Color)ColorConverterHelper.ConvertColorFromSolidColorBrush( sol);
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
		
		
		// A missing or non-string entry gives null text.
		this.buttonEdit1.Text = htValues["UserInterface/DefaultImagePath"] as string;

		_InternalChange = false;
	}

	
	/// <summary>
	/// Gets the hashtable with page changes.
	/// </summary>
	/// <returns>Hashtable with the changes.</returns>
	
	public Hashtable GetPageChanges()
	{
		// Returns the live table rather than a copy, so the caller sees any edits made afterwards.
		return _ValueChanges;
	}

	/// <summary>
	/// Sets, whether the Super Tooltipps should be shown.
	/// </summary>
	public bool ShowSuperTooltips
	{
		set{ _ShowSuperTooltipps = value;}
	}

	#region "private stuff"

	private void FillSkinsComboBox()
	{
		// Batching the additions avoids a refresh for every item. The finally block ends the batch
		// even if enumeration throws.
		this.cbSkins.Properties.Items.BeginUpdate();

		try
		{
			DevExpress.Skins.SkinContainerCollection Skins = DevExpress.Skins.SkinManager.Default.Skins;



			foreach (DevExpress.Skins.SkinContainer cSkin in Skins)
			{
				this.cbSkins.Properties.Items.Add( cSkin.SkinName);
			}

			if( this.cbSkins.Properties.Items.Count > 0)
			{
				// The first skin stays selected until SetPageValues picks the saved one.
				this.cbSkins.SelectedItem = cbSkins.Properties.Items[0];
			}
		}
		finally
		{
			this.cbSkins.Properties.Items.EndUpdate();
		}
	}

	private void FillWpfSkinComboBox()
	{
		



		// After each theme name is added, the selection is reset to item 0, so the first theme
		// ends up selected.
		foreach (DevExpress.Xpf.Core.Theme cSkin in Sydefen.Utils.XpfThemeManager.AvailableThemes)
		{
			try
			{
				this.cbWPFSkinForNewProject.Properties.Items.Add( cSkin.Name);

				if( this.cbWPFSkinForNewProject.Properties.Items.Count > 0)
				{
					this.cbWPFSkinForNewProject.SelectedItem = cbWPFSkinForNewProject.Properties.Items[0];
				}
			}
			finally
			{
				this.cbWPFSkinForNewProject.Properties.Items.EndUpdate();
			}
		}
	}
	
	private void cbSkins_SelectedValueChanged(object sender, System.EventArgs e)
	{
		// Nothing is applied or recorded unless OnUpdateUI has a subscriber.
		if(!_InternalChange && OnUpdateUI != null)
		{
			string skinname = (string)this.cbSkins.SelectedItem;
				
			
			// The theme changes at once, before the page's changes are collected.
			Sydefen.Utils.XpfThemeManager.ChangeTheme(skinname);
		
			_ValueChanges["UserInterface/SkinName"] = skinname;
			
			// Lets the host re-skin its UI with the selected skin name.
			OnUpdateUI( Sydefen.Definitions.UIUpdateCommand.ReSkin, skinname);
		}
	}

	private void cbWPFSkinForNewProject_EditValueChanged(object sender, System.EventArgs e)
	{
		// This handler also requires an OnUpdateUI subscriber, although it never raises that
		// event. Without a subscriber the choice is not recorded.
		if(!_InternalChange && OnUpdateUI != null)
		{
			string skinname = (string)this.cbWPFSkinForNewProject.SelectedItem;
			
			// Sets the default theme at once, before the page's changes are collected.
			Sydefen.Utils.XpfThemeManager.SetDefaultTheme(skinname);
		
			_ValueChanges["UserInterface/DefaultWpfSkinForNewProject"] = this.cbWPFSkinForNewProject.SelectedItem;
		}
				
		
	}
	#endregion


	private void cbSkins_SelectedIndexChanged(object sender, System.EventArgs e)
	{

	}

	public void Reload()
	{
	}

	public void SetChanges(Hashtable ht)
	{
	}
	

	private void cmbFontEdit_SelectedValueChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)	
				_ValueChanges["TextFormat/FontFamily"] = this.cmbFontEdit.SelectedItem;
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void cmbColorEdit_EditValueChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)
			{
				// The cast throws if EditValue is null or not a Color; the exception is caught and
				// traced.
				System.Drawing.Color colFont = (System.Drawing.Color)this.cmbColorEdit.EditValue;
				// Stored as a string so that SetPageValues can read it back through
				// StringToSolidColorBrush.
				_ValueChanges["TextFormat/FontColor"] = ColorConverterHelper.SystemDrawingColorToString( colFont);
			}
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void cmbFontSize_SelectedValueChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)
				_ValueChanges["TextFormat/FontSize"] = System.Convert.ToDouble( this.cmbFontSize.SelectedItem);
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void rdBtnAlignLeft_CheckedChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)
			{
				// CheckedChanged fires both for the button losing the check and for the one
				// gaining it. Testing Checked records only the newly selected alignment.
				if( this.rdBtnAlignLeft.Checked)
					_ValueChanges["TextFormat/Alignment"] = System.Windows.TextAlignment.Left;
			}
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void rdBtnAlignMiddle_CheckedChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)
			{
				if( this.rdBtnAlignMiddle.Checked)
					_ValueChanges["TextFormat/Alignment"] = System.Windows.TextAlignment.Center;
			}
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void rdBtnAlignRight_CheckedChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)
			{
				if( this.rdBtnAlignRight.Checked)
					_ValueChanges["TextFormat/Alignment"] = System.Windows.TextAlignment.Right;
			}

		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void rdBtnAlignJustify_CheckedChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)
			{
				if( this.rdBtnAlignJustify.Checked)
					_ValueChanges["TextFormat/Alignment"] = System.Windows.TextAlignment.Justify;
			}

		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void chkBold_CheckedChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)	
				_ValueChanges["TextFormat/Bold"] = this.chkEditBold.Checked;
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void chkItalic_CheckedChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)	
				_ValueChanges["TextFormat/Italic"] = this.chkEditItalic.Checked;
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void chkUnderline_CheckedChanged(object sender, System.EventArgs e)
	{
		try
		{
			if(!_InternalChange)	
				_ValueChanges["TextFormat/Underline"] = this.chkEditUnderline.Checked;
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void buttonEdit1_Click(object sender, System.EventArgs e)
	{
		try
		{
			System.Windows.Forms.FolderBrowserDialog dlg = new FolderBrowserDialog();

			// The dialog opens at the current folder.
			dlg.SelectedPath = this.buttonEdit1.Text;

			// Cancelling leaves both the text and the change table untouched.
			if( dlg.ShowDialog()== System.Windows.Forms.DialogResult.OK)
			{
				this.buttonEdit1.Text = dlg.SelectedPath;
				// Records the path already written into the editor text.
				_ValueChanges["UserInterface/DefaultImagePath"] = this.buttonEdit1.Text;
				
			}
			dlg.Dispose();
		}
		catch(Exception ex)
		{
			Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString());
		}
	}

	private void chkGraphicOptimizing_CheckedChanged(object sender, System.EventArgs e)
	{
		// Unlike the other handlers, this one has no try block of its own.
		if(!_InternalChange)
			_ValueChanges["Common/GraphicOptimization"] = this.chkEditGraphicOptimizing.Checked;
	}


}
}

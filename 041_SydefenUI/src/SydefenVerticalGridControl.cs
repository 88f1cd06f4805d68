/*
 * Vertical grid control whose row indent can be overridden. IndentWidth holds the override, and
 * CreateViewInfo builds layout-specific view infos that read it back. Setting IndentWidth triggers
 * a relayout so the new width takes effect.
 */
using System.ComponentModel;
using DevExpress.XtraVerticalGrid.ViewInfo;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.UI
{
	public class SydefenVerticalGridControl : VGridControl
	{
		#region Members

		private int _indentWidth;


		#endregion // Members

		#region Constructor
		public SydefenVerticalGridControl()
		{
			// -1 means no override: the view infos treat any negative value as "use the default
			// indent".
			this._indentWidth = -1;
			AllowDrop = true;
		}
		#endregion // Constructor

		public void BeginAllowHideException()
		{
			this.ContainerHelper.BeginAllowHideException();
		}

		public void EndAllowHideException()
		{
			this.ContainerHelper.EndAllowHideException();
		}

		/// <summary>
		/// Picks the view-info subclass that matches LayoutStyle; all three read IndentWidth from
		/// this grid.
		/// </summary>
		protected override BaseViewInfo CreateViewInfo(bool isPrinting)
		{
			switch (LayoutStyle)
			{
				case LayoutViewStyle.Bands:
					return new SydefenBandsViewInfo(this, isPrinting);
				case LayoutViewStyle.SingleRecordView:
					return new SydefenSingleRecordViewInfo(this, isPrinting);
				case LayoutViewStyle.MultiRecordView:
					return new SydefenMultiRecordViewInfo(this, isPrinting);
				default:
					return null;
			}
		}

		#region properties
		/// <summary>
		/// Gets or sets the indent width of the grid rows. 
		/// </summary>
		/// <remarks>To get/assign indent width.</remarks>
		[DefaultValue(-1)]
		public int IndentWidth
		{
			get
			{
				return this._indentWidth;
			}
			set
			{
				this._indentWidth = value;
				this.LayoutChanged();
			}
		}
		#endregion // properties

	}
}

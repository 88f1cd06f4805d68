/*
 * Supplies the row indent width for the multi-record layout. When the grid is a
 * SydefenVerticalGridControl with IndentWidth of zero or more, that value is used. A negative
 * value, or any other grid, falls back to the base width.
 */
using DevExpress.XtraVerticalGrid.ViewInfo;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.UI
{
	public class SydefenMultiRecordViewInfo : MultiRecordViewInfo
	{
		public SydefenMultiRecordViewInfo(VGridControlBase grid, bool isPrinting)
			: base(grid, isPrinting)
		{
		}

		public override int RowIndentWidth
		{
			get
			{
				if (Grid is SydefenVerticalGridControl)
				{
					SydefenVerticalGridControl mySydefenVgc = (SydefenVerticalGridControl)Grid;
					if (mySydefenVgc.IndentWidth >= 0)
					{
						return mySydefenVgc.IndentWidth;
					}
					else
					{
						return base.RowIndentWidth;
					}
				}
				else
				{
					return base.RowIndentWidth;
				}
			}
		}
	}
}

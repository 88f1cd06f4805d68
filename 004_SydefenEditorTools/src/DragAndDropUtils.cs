/*
 * Checks a tree multi-selection before a drag. Each tagged node must hold a PPCID whose parent
 * node also holds one, and each ID/parent pair goes into ItemsToDrag. It returns true only when
 * the selection has pages or components but not both; otherwise the list is emptied.
 */
namespace Sydefen.Editor.Tools
{
	using DevExpress.XtraTreeList;
	using DevExpress.XtraTreeList.Nodes;
	using Sydefen.Definitions.DragAndDrop;
	using Sydefen.Definitions.IDs;
	using System.Collections;

	public class DragAndDropUtils
	{
		private const int PosError = 0;
		private const int PosIsProject = 1;
		private const int PosInvalidParentNode = 1;
		private const int PosIsPage = 2;
		private const int PosIsComponent = 3;

		public static bool CheckItemsToDrag(TreeListMultiSelection tlms, ItemDragPacketList ItemsToDrag)
		{
			bool ok = false;

			// These bits hold error flags and which kinds of ID were seen, and are read after the
			// loop.
			BitArray bError = new BitArray(4);
			foreach (TreeListNode tlmsN in tlms)
			{
				// Nodes without a tag are skipped rather than rejected.
				if (tlmsN.Tag!=null)
				{
					if (tlmsN.Tag is PPCID)
					{
						ItemDragPacket idp = new ItemDragPacket();
						idp.ID = (PPCID)tlmsN.Tag;
						bError[PosIsProject] |= idp.ID.IsProject();
						bError[PosIsPage] |= idp.ID.IsPage();
						bError[PosIsComponent] |= idp.ID.IsComponent();
						TreeListNode tln=tlmsN.ParentNode;
						if (tln!=null)
						{
							if (tln.Tag is PPCID)
							{
								idp.ParentID = (PPCID)tln.Tag;
								ItemsToDrag.Add(idp);
							}
							else
							{
								bError.Set(PosInvalidParentNode,true);
								// Breaking leaves earlier packets in the list; the checks below
								// clear it.
								break;
							}
						}
						else
						{
							bError.Set(PosError,true);
							break;
						}
					}
					else
					{
						bError.Set(PosError,true);
						break;
					}
				}
			}

			if (!bError.Get(PosError))
			{
				if (!bError.Get(PosInvalidParentNode))
				{
					// For example, two pages pass, a page plus a component fails, and an empty
					// selection fails.
					if (bError.Get(PosIsPage))
					{
						if (!bError.Get(PosIsComponent))
						{
							ok = true;
						}
					}
					else
					if (bError.Get(PosIsComponent))
					{
						ok = true;
					}

					if (!ok)
					{
						// empty list
						ItemsToDrag.Clear();
					}
				}
				else
				{
					// empty list
					ItemsToDrag.Clear();
				}
			}
			else
			{
				// empty list
				ItemsToDrag.Clear();
			}
			return ok;
		}
	}
}

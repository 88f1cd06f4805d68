/*
 * Sets or clears the inversion of an element point as an undoable command. At construction it
 * keeps the point's links, so it can tell whether a later link deletion clashes with its redo.
 * Applying the change saves the previous inversion, which undo restores. Redo validates again and
 * reapplies only when the validator agrees; otherwise it just logs the reason.
 */
using System;
using System.Collections;
using LorviTor;
using LorviTor.SELDATROUndoInterfaces;
using LorviTor.SELDATROValidatorInterfaces;
using GarroNixInternalInterfaces;
using LoggingFramework;

namespace GarroNix
{
	/// <summary>
	/// Summary description for SetPointInversionComand.
	/// </summary>
	[Serializable()]
	public class SetPointInversionComand: AllComands, IWhatHaveIDone
	{
		private IElementPoint _point;
		private ICollection _rememberLinks;
		private bool _invert;
		private bool _wasInverted;

		public SetPointInversionComand(IElementPoint point, bool invert): base(point.GetElement().GetLayout())
		{
			_point = point;
			// Kept for RedoConflictsWith; a null value there counts as no conflict.
			_rememberLinks = point.Links;
			_invert = invert;
		}

		public bool HasDeletedThisElement(UInt64 idOfElement)
		{
			// A point inversion deletes no element, so this answers false for every id.
			return false;
		}


		public override void Undo()
		{
			(_point as IPointInternal).Inverted = _wasInverted;
		}

		public override void Redo()
		{
			ComandResult r = SpecializedValidate();
			if (r.Result == ComandResult.ResultEnum.good)
			{
				SpecializedDo();
				return;
			}
			if (LogicRegistry.Logger.IsInfoLogOn())
			{
				LogicRegistry.Logger.LogInfo("cannot redo Point inversion because: " + r.Description + " " + r.Result.ToString());
			}
		}

		protected override ComandResult SpecializedValidate()
		{
			if (ValidatorRegistry.Validator == null)
			{
				return new ComandResult(ComandResult.ResultEnum.good, null);
			}

			ValidationResult r = ValidatorRegistry.Validator.CanSetPointInversion(_point, _invert);
			switch (r.Result)
			{
				case ValidationResult.ResultEnum.good:
					return new ComandResult(ComandResult.ResultEnum.good, null);
				case ValidationResult.ResultEnum.notActuallyGood:
					return new ComandResult(ComandResult.ResultEnum.notActuallyGood, r.Description);
				default:
					return new ComandResult(ComandResult.ResultEnum.notActuallyGood, r.Description);
			}
		}

		public override bool RedoConflictsWith(IUndoable other)
		{
			// Only DeleteLinkComand instances are checked. If any remembered link was deleted, the
			// answer is true, and UndoManager then clears its redo history.
			if (other is DeleteLinkComand && _rememberLinks != null)
			{
				foreach (ILink link in _rememberLinks)
				{
					if (((DeleteLinkComand)other).HasDeletedThisLink(link))
					{
						return true;
					}
				}
			}
			
			return false;
		}

		protected override object SpecializedDo()
		{
			_wasInverted = (_point as IPointInternal).Inverted;
			(_point as IPointInternal).Inverted = _invert;
			return null;
		}
	}
}

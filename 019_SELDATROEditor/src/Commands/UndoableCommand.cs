using System;
using SELDATRO.LoggingFramework.Log;
using SELDATRO.Editor.Interfaces;

namespace SELDATRO.Editor.Commands
{
	/// <summary>
	/// Implementation of ICommand interface which simplifies application of undo() and redo() for command objects.
	/// </summary>
	public class UndoableCommand : ICommand
	{
		private ICommand _impl;
		private string _label;
		private LayoutGraphic _graphic;

		/// <summary>
		/// Delivers a new UndoableCommand instance.
		/// </summary>
		/// <param name="graphic">LayoutGraphic the command operates on.</param>
		/// <param name="actualCommand">ICommand the operation to execute.</param>
		/// <param name="label">string describes the command.</param>
		public UndoableCommand(LayoutGraphic graphic, ICommand actualCommand, string label)
		{
			_graphic = graphic;
			_impl = actualCommand;
			_label = label;
		}

		/// <summary>
		/// Executes the command operation. In addition, creates and commits an undo marker.
		/// </summary>
		/// <returns>true when the command successfully completed and the project has been altered, otherwise false.</returns>
		public bool Execute()
		{
			// An exception from opening, executing or committing skips the commit. It is passed to
			// the graphic while the marker is still open, and the method returns false.
			try
			{
				// open up an undo marker:
				_graphic.OpenUndoMarker(_label);
				// execute
				bool altered = _impl.Execute();
				// commit
				_graphic.CommitUndoMarker();

				// The result of the wrapped command is returned when no exception occurred.
				return altered;				
			}
			catch(Exception ex)
			{
				_graphic.HandleExceptionWhileUndoMarkerIsOpen(ex);
			}
			return false;
		}
	}
}

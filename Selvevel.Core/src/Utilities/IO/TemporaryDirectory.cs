using System;
using System.IO;

namespace Selvevel.Core.Utilities.IO
{
	/// <summary>
	/// A directory of its own under the user's temporary folder, created with the instance and deleted with all its
	/// content on <see cref="Dispose"/> (or, when nobody disposes it, when the instance is collected).
	/// </summary>
	public sealed class TemporaryDirectory : IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TemporaryDirectory"></see> class and creates the directory.
		/// </summary>
		public TemporaryDirectory()
		{
			m_FullName = Path.Combine(Path.GetTempPath(), "Selvevel_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_FullName);
		}

		~TemporaryDirectory()
		{
			// A finalizer must not throw: a directory still in use is left behind.
			try
			{
				Delete();
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		/// <summary>
		/// Gets the full path of the directory.
		/// </summary>
		public string FullName
		{
			get { return m_FullName; }
		}

		/// <summary>
		/// Deletes the directory and everything in it; a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			Delete();
			GC.SuppressFinalize(this);
		}

		private void Delete()
		{
			if (m_Deleted) return;
			m_Deleted = true;
			if (Directory.Exists(m_FullName))
			{
				Directory.Delete(m_FullName, true);
			}
		}

		private readonly string m_FullName;
		private bool m_Deleted;
	}
}

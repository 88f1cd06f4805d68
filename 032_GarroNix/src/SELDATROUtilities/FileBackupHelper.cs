using System.IO;

namespace GarroNix.SELDATROUtilities
{
	/// <summary>
	/// Class to help with file backups and restoration in case of failures.
	/// </summary>
	public sealed class FileBackupHelper
	{
		string _fileName = "";
		string _backupName = "";

		/// <summary>
		/// Creates a file backup helper that beautifully hides the details of the backup
		/// process that came in mind.
		/// </summary>
		/// <param name="fileName">name of the file to backup and use</param>
		/// <param name="backupName">name of the backup that will be created</param>
		public FileBackupHelper(string fileName, string backupName)
		{
			// Any old backup is dropped first, because File.Copy without overwrite throws if the
			// target exists.
			_fileName = fileName;
			_backupName = backupName;
			if(File.Exists(_backupName))
			{
				File.Delete(_backupName);
			}
			// create the original file if it does not exist
			if(!File.Exists(_fileName))
			{
				// we want no locks
				FileStream writeStream = File.Create(_fileName);
				// The stream is closed at once so no handle stays open on the file.
				writeStream.Close();
			}
			// copy the original file to the backup
			File.Copy(_fileName, _backupName);
			// delete the original file so the handle on it will be dropped
			File.Delete(_fileName);
		}

		/// <summary>
		/// Restores the file from the backup and cleans up the bakcup file afterwards.
		/// </summary>
		public void Restore()
		{
			if(File.Exists(_backupName))
			{
				// Overwrite is set because the caller may already have written a partial file.
				File.Copy(_backupName, _fileName, true);
			}

			CleanUp();
		}

		/// <summary>
		/// Cleans up the backup file.
		/// </summary>
		public void CleanUp()
		{
			if(File.Exists(_backupName))
			{
				File.Delete(_backupName);
			}
		}

		~FileBackupHelper()
		{
			// The finalizer deletes the backup if CleanUp was never called; call Restore before
			// letting go of the helper, or the backup is lost.
			CleanUp();
		}
	}
}

using System;
using System.IO;

namespace LoggingFramework
{

    /// <summary>
    /// This support swaping the old log file to new file when file size exceeds beyond the capacity
    /// </summary>
    public class FileLogWriter:StreamWriter
    {
        string _filename;
       ulong _maxFileSize=1024 * 1024;

        /// <summary>
        /// The directory has to exist before the base StreamWriter is built, so the stream comes
        /// from a static helper that runs ahead of this constructor body.
        /// </summary>
        public FileLogWriter(string sFilename, ulong maxFileSize):base(OpenLogStream(sFilename))
        {
            _maxFileSize = maxFileSize;
            _filename = sFilename;

            //set the writer to append records at the end
            this.BaseStream.Seek(0, SeekOrigin.End);
        }

        /// <summary>
        /// Creates the target directory when it is missing and opens the log file
        /// </summary>
        /// <param name="sFilename"></param>
        /// <returns></returns>
        private static FileStream OpenLogStream(string sFilename)
        {
            string directory = Path.GetDirectoryName(sFilename);
            if (!String.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // OpenOrCreate keeps existing content, and the constructor's seek to the end appends
            // after it. FileShare.ReadWrite lets other processes read the file while it is open.
            return new FileStream(sFilename,FileMode.OpenOrCreate,FileAccess.Write,FileShare.ReadWrite);
        }

        /// <summary>
        /// This function flushes the content after writing
        /// to ensure that the content gets written to the file
        /// (If this is not done the file would appear blank)
        /// </summary>
        /// <param name="value"></param>
        public override void WriteLine(string value)
        {
            
            // The size is checked before writing, so the file can go over the limit by the latest
            // record until the next write.
            SwapFileOnFileSizeOverflow();
            
            //Now write the requested text to the target file
            base.WriteLine(value);

            //This is needed to flush the contents to file
            //or it will not appear in the file
            this.Flush();
            
        }

        /// <summary>
        /// Function that implements the log file
        /// swapping 
        /// </summary>
        private void SwapFileOnFileSizeOverflow()
        {
            FileInfo fi = new FileInfo(_filename);
            // The check is strictly greater than. With the 1048576 limit, a file of exactly
            // 1048576 bytes is kept and a file of 1048577 bytes is swapped.
            if ((ulong)fi.Length > _maxFileSize)
            {
                // A file named app.txt gets the backup app_old.txt in the same folder. Only one
                // backup exists, because each swap overwrites it.
                string oldFileName = Path.Combine(Path.GetDirectoryName(_filename), Path.GetFileNameWithoutExtension(_filename)); 
                oldFileName += "_old" + Path.GetExtension(_filename);
                File.Copy(_filename, oldFileName, true);
                //reset the file
                this.BaseStream.SetLength(0);
            }
            
        }

    }
}

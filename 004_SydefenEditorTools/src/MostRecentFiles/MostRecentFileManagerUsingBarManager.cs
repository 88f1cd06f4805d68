/*
 * Keeps a short list of recently opened files as buttons under a DevExpress bar submenu, newest
 * first, and stores it as a text file with one caption per line. Load rebuilds the buttons from
 * that file, Add moves a path to the top or inserts it there, Remove drops one entry by caption,
 * and Save writes the current order back. Every button created here routes its click through one
 * handler, which raises the event with the button's caption.
 */
using DevExpress.XtraBars;
using Sydefen.Definitions;
using System.IO;
using System.Text;

namespace Sydefen.Editor.Tools.MostRecentFiles
{

	public class MostRecentFileManagerUsingBarManager
	{
		/// <summary>
		/// Receives the caption of the clicked entry; for entries made by AddToMostRecentFiles this
		/// is the file path.
		/// </summary>
		public event RecentBarLinkItemClickedDelegate OnBarLinkItemClicked = null;

		public void SaveMostRecentFiles(string sFile, BarSubItem parent)
		{
			if (parent != null)
			{
				StreamWriter sw = null;
				FileStream fs = null;

				try
				{

					// The old file is removed first so no leftover lines remain after a possibly
					// shorter list is written.
					if (File.Exists(sFile))
					{
						File.Delete(sFile);
					}

					fs = new FileStream(sFile, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
					sw = new StreamWriter(fs, Encoding.Default);
					for (int i = 0; i < parent.ItemLinks.Count; i++)
					{
						sw.WriteLine(parent.ItemLinks[i].Caption);
					}
				}
				finally
				{
	
					if (sw != null)
					{
						sw.Flush();
						sw.Close();
					}

					if (fs != null)
					{
						fs.Dispose();
						fs = null;
					}
				}
			}
		}

		public void LoadMostRecentFiles(string sFile, BarSubItem parent, BarManager barManager)
		{
			if (parent != null)
			{
				if (File.Exists(sFile))
				{
					BarButtonItem item = null;
					StreamReader sr = null;
					FileStream fs = null;

					try
					{
						parent.ItemLinks.Clear();

						fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.None);
						fs.Seek(0, SeekOrigin.Begin);
						sr = new StreamReader(fs, Encoding.Default);
						while (!sr.EndOfStream)
						{
							// Each line, even an empty one, becomes a button with that text as its
							// caption; inserting at Count appends, so the file's order is kept.
							item = new BarButtonItem(barManager, sr.ReadLine());
							item.LargeGlyph = Sydefen.Editor.Tools.Properties.Resource1.Project_folder_32;
							item.ItemClick += new ItemClickEventHandler(BarItemLinkClicked);
							parent.ItemLinks.Insert(parent.ItemLinks.Count, item);
						}
					}
					finally
					{
						if (sr != null)
						{
							sr.Close();
						}

						if (fs != null)
						{
							fs.Dispose();
							fs = null;
						}
					}
				}
			}
		}

		public void AddToMostRecentFiles(string name, BarSubItem parent, BarManager barManager)
		{
			if (parent != null)
			{
				if (!string.IsNullOrEmpty(name) && File.Exists(name))
				{
					BarButtonItem item = null;

					for (int i = 0; i < parent.ItemLinks.Count; i++)
					{
						if (parent.ItemLinks[i].Caption == name)
						{
							parent.ItemLinks.Remove(parent.ItemLinks[i]);
							break;
						}
					}

					// The matching entry was already removed, so reopening a listed file only
					// moves it to the top. For a new path with five entries, the last one is
					// dropped and the count stays five; a longer list loaded from file loses only
					// one entry per call.
					if (parent.ItemLinks.Count >= 5)
					{
						parent.ItemLinks.RemoveAt(parent.ItemLinks.Count - 1);
					}

					item = new BarButtonItem(barManager, name);
					item.LargeGlyph = Sydefen.Editor.Tools.Properties.Resource1.Project_folder_32;
					item.ItemClick += new ItemClickEventHandler(BarItemLinkClicked);
					parent.ItemLinks.Insert(0, item);
				}
			}
		}

		public void RemoveFromMostRecentFiles(BarSubItem parent, string captionToBeDeleted)
		{
			if (parent != null)
			{
				for (int i = 0; i < parent.ItemLinks.Count; i++)
				{
					if (parent.ItemLinks[i].Caption == captionToBeDeleted)
					{
						parent.RemoveLink(parent.ItemLinks[i]);
						break;
					}
				}
			}
		}

		private void BarItemLinkClicked(object sender, ItemClickEventArgs e)
		{
			if (OnBarLinkItemClicked != null)
			{
				OnBarLinkItemClicked(e.Link.Caption);
			}
			else
			{
				SimpleTrace.Warning("MostRecentFileManagerUsingBarManager: Event OnBarLinkItemClicked not connected");
			}
		}
	}
}

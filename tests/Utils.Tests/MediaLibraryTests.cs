using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using Sydefen.Definitions;
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.Database;
using Sydefen.Utils.MediaManager;

namespace Utils.Tests
{
    /// <summary>
    /// The media library of a project (MediaLibrary.EisDB): elements stored under an ID and built
    /// again from the stored bytes by their type. Here the host is neither the editor nor the
    /// server console, which alone may create a missing library.
    /// </summary>
    [TestFixture]
    public class MediaLibraryTests
    {
        private string _Folder;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "MediaLibraryTests_" + Guid.NewGuid().ToString("N"));
        }

        [TearDown]
        public void TearDown()
        {
            if (Directory.Exists(_Folder))
                Directory.Delete(_Folder, true);
        }

        private string LibraryFile
        {
            get { return Path.Combine(_Folder, "MediaLibrary.EisDB"); }
        }

        [Test]
        public void StoredElementIsBuiltAgainFromTheDatabase()
        {
            Directory.CreateDirectory(_Folder);
            new SQLiteDatabaseAccess().CreateNewDatabase(LibraryFile, new List<KeyValuePair<string, string>>());
            ProjectMediaLibraryDatabaseAccessLayer library = new ProjectMediaLibraryDatabaseAccessLayer();
            library.Initialize(LibraryFile, DatabaseDef.DatabaseType.SqliteDb);
            try
            {
                AudioElement sound = AudioElement.Create("sounds/bell.wav");
                sound.ID = library.GetMaxID() + 1;
                library.AddNewMediaElement(sound);

                AMediaElement read = library.GetMediaElementOfID(sound.ID, _Folder);

                Assert.That(read, Is.InstanceOf<AudioElement>());
                Assert.That(((AudioElement)read).AudioPath, Is.EqualTo("sounds/bell.wav"));
                Assert.That(read.Hash, Is.EqualTo(sound.Hash));
                Assert.That(library.GetMaxID(), Is.EqualTo(sound.ID), "the highest ID handed out is kept");
                Assert.That(library.GetAllMediaElementIDs(), Is.EqualTo(new[] { sound.ID }));
            }
            finally
            {
                library.Uninitialize();
            }
        }

        [Test]
        public void AddingAnElementWithALowerIdKeepsTheHighestIdHandedOut()
        {
            Directory.CreateDirectory(_Folder);
            new SQLiteDatabaseAccess().CreateNewDatabase(LibraryFile, new List<KeyValuePair<string, string>>());
            ProjectMediaLibraryDatabaseAccessLayer library = new ProjectMediaLibraryDatabaseAccessLayer();
            library.Initialize(LibraryFile, DatabaseDef.DatabaseType.SqliteDb);
            try
            {
                AudioElement bell = AudioElement.Create("sounds/bell.wav");
                bell.ID = library.GetMaxID() + 5;
                library.AddNewMediaElement(bell);
                AudioElement gong = AudioElement.Create("sounds/gong.wav");
                gong.ID = bell.ID - 3;
                library.AddNewMediaElement(gong);

                Assert.That(library.GetMaxID(), Is.EqualTo(bell.ID));
            }
            finally
            {
                library.Uninitialize();
            }
        }

        [Test]
        public void VideoPathWithUmlautsIsBuiltAgainUnchanged()
        {
            Directory.CreateDirectory(_Folder);
            new SQLiteDatabaseAccess().CreateNewDatabase(LibraryFile, new List<KeyValuePair<string, string>>());
            ProjectMediaLibraryDatabaseAccessLayer library = new ProjectMediaLibraryDatabaseAccessLayer();
            library.Initialize(LibraryFile, DatabaseDef.DatabaseType.SqliteDb);
            try
            {
                VideoElement video = VideoElement.Create("videos/Begr\u00fc\u00dfung.mp4");
                video.ID = library.GetMaxID() + 1;
                library.AddNewMediaElement(video);

                AMediaElement read = library.GetMediaElementOfID(video.ID, _Folder);

                Assert.That(read, Is.InstanceOf<VideoElement>());
                Assert.That(((VideoElement)read).VideoPath, Is.EqualTo("videos/Begr\u00fc\u00dfung.mp4"));
            }
            finally
            {
                library.Uninitialize();
            }
        }

        [Test]
        public void OutsideEditorAndServerConsoleAMissingLibraryIsNotCreated()
        {
            ProjectMediaLibraryDatabaseAccessLayer library = new ProjectMediaLibraryDatabaseAccessLayer();
            library.Initialize(LibraryFile, DatabaseDef.DatabaseType.SqliteDb);
            try
            {
                Assert.That(library.GetMediaElementOfID(10001, _Folder), Is.Null);
                Assert.That(File.Exists(LibraryFile), Is.False);
            }
            finally
            {
                library.Uninitialize();
            }
        }
    }
}

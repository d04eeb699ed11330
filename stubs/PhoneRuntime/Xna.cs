// Stand-in for XNA's Microsoft.Xna.Framework.FrameworkDispatcher and Microsoft.Xna.Framework.Media:
// the picture library is the JPEG files in <home>/Pictures; where that folder does not exist the
// library is not available, as the phone's was while tethered to the desktop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        internal static bool Updated { get; private set; }

        /// <summary>
        /// In this stub Update only records that it has been called, which MediaPlayer.Queue
        /// checks; XNA's Update also dispatches the framework's pending messages.
        /// </summary>
        public static void Update()
        {
            Updated = true;
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>The phone's home folder, where the stand-in keeps pictures and settings.</summary>
    public static class PhoneHome
    {
        private static string folder;

        public static string Folder
        {
            get { return folder ?? Directory.GetCurrentDirectory(); }
            set { folder = value; }
        }
    }

    public sealed class Picture : IDisposable
    {
        private readonly string path;

        internal Picture(string path) { this.path = path; }

        public string Name { get { return Path.GetFileName(path); } }

        public Stream GetImage() { return File.OpenRead(path); }

        /// <summary>
        /// This gives the whole picture file, the same stream that GetImage gives, and not a
        /// reduced thumbnail as XNA's Picture does.
        /// </summary>
        public Stream GetThumbnail() { return File.OpenRead(path); }

        public void Dispose() { }
    }

    public sealed class PictureCollection : IEnumerable<Picture>, IDisposable
    {
        private readonly List<Picture> pictures;

        internal PictureCollection(IEnumerable<Picture> pictures) { this.pictures = pictures.ToList(); }

        public IEnumerator<Picture> GetEnumerator() { return pictures.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Dispose() { }
    }

    public sealed class MediaLibrary : IDisposable
    {
        public PictureCollection Pictures
        {
            get
            {
                string folder = Path.Combine(PhoneHome.Folder, "Pictures");
                if (!Directory.Exists(folder))
                    throw new InvalidOperationException("The media library is not available.");
                return new PictureCollection(Directory.GetFiles(folder)
                    .Where(f => f.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
                    .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                    .Select(f => new Picture(f)));
            }
        }

        public void Dispose() { }
    }

    public sealed class MediaQueue
    {
    }

    public static class MediaPlayer
    {
        private static readonly MediaQueue queue = new MediaQueue();

        /// <summary>As in XNA, throws until FrameworkDispatcher.Update has been called.</summary>
        public static MediaQueue Queue
        {
            get
            {
                if (!FrameworkDispatcher.Updated)
                    throw new InvalidOperationException("FrameworkDispatcher.Update has not been called.");
                return queue;
            }
        }
    }
}

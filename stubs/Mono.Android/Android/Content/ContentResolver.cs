// Stand-in for android.content.ContentResolver: opens content the app names by URI. A file: URI is the
// file itself; a content: URI stands for a file under content/<authority>/<path> in the app's data folder,
// and inserting a row into a collection (such as a MediaStore one) creates the next numbered file there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        readonly List<Android.Net.Uri> persisted = new List<Android.Net.Uri>();

        ContentResolver()
        {
        }

        /// <summary>The file a URI stands for on the stand-in host.</summary>
        public static string FileFor(Android.Net.Uri uri)
        {
            switch (uri.Scheme)
            {
                case "file":
                case null:
                    return uri.Path;
                case "content":
                    var parts = new[] { Android.App.HostEnvironment.DataDirectory, "content", uri.Authority }
                        .Concat((uri.Path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                        .ToArray();
                    if (parts.Skip(2).Any(p => p == ".." || p == "."))
                    {
                        break;
                    }
                    return Path.Combine(parts);
            }
            throw new FileNotFoundException("No file stands for " + uri);
        }

        /// <summary>Adds a row to a collection: an empty file numbered after the last one; its URI is returned.</summary>
        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
        {
            var folder = FileFor(url);
            Directory.CreateDirectory(folder);
            long last = Directory.GetFiles(folder)
                .Select(f => { long n; return long.TryParse(Path.GetFileName(f), out n) ? n : 0; })
                .DefaultIfEmpty(0)
                .Max();
            var id = (last + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
            File.WriteAllBytes(Path.Combine(folder, id), new byte[0]);
            return Android.Net.Uri.Parse(url.ToString().TrimEnd('/') + "/" + id);
        }

        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            return File.OpenRead(FileFor(uri));
        }

        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            var file = FileFor(uri);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            return new FileStream(file, FileMode.Create, FileAccess.Write);
        }

        public void TakePersistableUriPermission(Android.Net.Uri uri, ActivityFlags modeFlags)
        {
            lock (persisted)
            {
                if (!persisted.Contains(uri))
                {
                    persisted.Add(uri);
                }
            }
        }
    }
}

// Stand-in for the Android host: the Java and AndroidX API surface that the app's files name.
// Called members only.
using System;

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}

namespace Java.Lang
{
    public class JavaSystem
    {
    }
}

namespace Java.Net
{
    public class URL
    {
    }
}

namespace AndroidX.Core.Content
{
    public class FileProvider
    {
        /// <summary>
        /// Gives a content URI for a file under the app's files folder, the one root that the
        /// manifest's provider shares (res/xml/file_paths.xml, name "files"); any other file is
        /// refused, as Android refuses a file outside the configured roots.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
        {
            string root = context.FilesDir!.AbsolutePath.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            if (authority != context.PackageName + ".fileprovider" || !file.AbsolutePath.StartsWith(root, StringComparison.Ordinal))
                throw new ArgumentException("Failed to find configured root that contains " + file.AbsolutePath);
            return new Android.Net.Uri("content", authority, "/files/" + file.AbsolutePath.Substring(root.Length).Replace('\\', '/'));
        }
    }
}

namespace AndroidX.Core.Graphics
{
    public class BitmapCompat
    {
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    public class ResourceConstant
    {
    }
}

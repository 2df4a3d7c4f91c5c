// Stand-in for the Java.Lang and Java.IO bindings of Mono.Android (not served here): the Java base object and
// java.io.File as 004 uses them, backed by this machine's file system.
namespace Java.Lang
{
    /// <summary>Base of every bound Java type (Bundle, Uri, Intent, service connections).</summary>
    public class Object
    {
    }
}

namespace Java.IO
{
    /// <summary>A path on the device; here a path on this machine.</summary>
    public class File : Java.Lang.Object
    {
        private readonly string path;

        public File(string pathname)
        {
            path = pathname ?? throw new System.ArgumentNullException(nameof(pathname));
        }

        public static string Separator => System.IO.Path.DirectorySeparatorChar.ToString();

        public string AbsolutePath => System.IO.Path.GetFullPath(path);

        public override string ToString() => path;
    }
}

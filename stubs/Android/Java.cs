// Stand-in of the Java types the app's Android code touches: Java.Lang.Object, the base of
// every Android object, and Java.IO.FileDescriptor for the media player.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class RuntimeException : System.Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class FileDescriptor : Java.Lang.Object
    {
        internal string Path { get; set; }
    }
}

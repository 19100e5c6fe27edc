// Stand-in for the Unity engine: DownloadHandler, DownloadHandlerBuffer (body kept in memory) and DownloadHandlerFile (body written to a file).
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public virtual byte[] data => null;
        public virtual string text => data == null ? null : Encoding.UTF8.GetString(data);
        internal virtual void Receive(byte[] body) { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        byte[] body;
        public override byte[] data => body;
        internal override void Receive(byte[] body) => this.body = body;
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        public DownloadHandlerFile(string path) { this.path = path; }

        /// <summary>
        /// Writes the whole body at once after download; Unity streams it to disk as it arrives.
        /// </summary>
        internal override void Receive(byte[] body)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, body);
        }
    }
}

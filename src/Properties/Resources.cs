// The program's images. The original image files are not in the repository: each is a blank placeholder of its size.
using System.Drawing;

namespace Cost.BLL.Properties
{
    internal static class Resources
    {
        internal static Bitmap File_edit { get { return new Bitmap(16, 16); } }
        internal static Bitmap bg { get { return new Bitmap(80, 24); } }
        internal static Bitmap bg1 { get { return new Bitmap(80, 24); } }
        internal static Bitmap bg2 { get { return new Bitmap(80, 24); } }
    }
}

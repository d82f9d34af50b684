// Stands in for the phone platform's image handling that the app hands to the library's image
// cache: images are System.Drawing bitmaps (libgdiplus on Mono), saved as JPEG or PNG by the
// file's extension. The memory info is left to the library's own fallback.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using AppsLibrary.Cache;

namespace PhoneHost
{
    public static class PhoneImages
    {
        public static bool CreateImage(byte[] data, CacheImages.EImageType imageType, out object image, out int bytesSize)
        {
            // GDI+ reads the stream for the bitmap's whole life, so it is left open.
            var bitmap = new Bitmap(new MemoryStream(data));
            image = bitmap;
            bytesSize = SizeOf(bitmap);
            return true;
        }

        public static bool LoadImage(string path, out object image, out int bytesSize)
        {
            image = null;
            bytesSize = 0;
            if (!File.Exists(path))
                return false;
            return CreateImage(File.ReadAllBytes(path), CacheImages.EImageType.Unknown, out image, out bytesSize);
        }

        public static bool SaveImage(string path, object image)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            bool jpeg = Path.GetExtension(path).ToLowerInvariant() == ".jpg";
            ((Bitmap)image).Save(path, jpeg ? ImageFormat.Jpeg : ImageFormat.Png);
            return true;
        }

        public static object GetImageCopy(object image, int newWidth, int newHeight, out int bytesSize)
        {
            var copy = new Bitmap((Bitmap)image, newWidth, newHeight);
            bytesSize = SizeOf(copy);
            return copy;
        }

        public static void ReleaseImage(object image)
        {
            ((Bitmap)image).Dispose();
        }

        private static int SizeOf(Bitmap bitmap)
        {
            return bitmap.Width * bitmap.Height * 4;
        }
    }
}

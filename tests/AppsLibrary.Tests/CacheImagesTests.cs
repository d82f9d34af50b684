using System;
using System.Collections.Generic;
using System.IO;
using AppsLibrary.Cache;
using Xunit;

namespace AppsLibrary.Tests
{
    /// <summary>
    /// CacheImages and CacheMaps are static, so their tests share one class and run one after
    /// another. The platform image delegates are played by byte arrays kept in files.
    /// </summary>
    public class CacheImagesTests : IDisposable
    {
        private readonly string Dir = Path.Combine(Path.GetTempPath(), "AppsLibImg_" + Guid.NewGuid().ToString("N"));
        private readonly List<string> Loaded = new List<string>();
        private readonly List<object> Released = new List<object>();
        private long UsingRAM = 0;
        private long MaxRAM = 1000;

        public CacheImagesTests()
        {
            Directory.CreateDirectory(Dir);
            // The delimiter only reaches CacheImages through CacheMgr.Initialize.
            Assert.True(AppsLibrary.Cache.CacheMgr.Initialize(Dir, Path.DirectorySeparatorChar.ToString(), null,
                (out long u, out long m) => { u = UsingRAM; m = MaxRAM; },
                (byte[] data, CacheImages.EImageType t, out object img, out int size) => { img = data; size = data.Length; return true; },
                (string path, out object img, out int size) =>
                {
                    Loaded.Add(Path.GetFileName(path));
                    img = File.Exists(path) ? File.ReadAllBytes(path) : null;
                    size = img == null ? 0 : ((byte[])img).Length;
                    return img != null;
                },
                (string path, object img) =>
                {
                    // Nothing in the cache creates IMG/Drivers; the platform save does.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, (byte[])img);
                    return true;
                },
                (object img, int w, int h, out int size) => { size = 1; return new byte[] { 1 }; },
                img => Released.Add(img)));
            CacheImages.ChangeCacheDirectory(Dir);
        }

        public void Dispose()
        {
            AppsLibrary.Cache.CacheMgr.Dispose();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        [Fact]
        public void PhotoIsSavedKeptInMemoryAndDeletedWithNull()
        {
            byte[] photo = new byte[100];
            Assert.Same(photo, CacheImages.SetDriverPhoto(5, photo));
            Assert.True(CacheImages.CheckDriverPhoto(5));

            Assert.Same(photo, CacheImages.GetDriverPhoto(5));
            Assert.Empty(Loaded);

            Assert.Null(CacheImages.SetDriverPhoto(5, null));
            Assert.False(CacheImages.CheckDriverPhoto(5));
            Assert.Null(CacheImages.GetDriverPhoto(5));
        }

        [Fact]
        public void LeastRecentlyUsedImageIsEvictedAndReloadedFromDisk()
        {
            // 60% of 1000 leaves room for two images of 250 bytes, not three.
            byte[] a = new byte[250], b = new byte[250], c = new byte[250];
            CacheImages.SetDriverPhoto(1, a);
            UsingRAM = 250;
            CacheImages.SetDriverPhoto(2, b);
            UsingRAM = 500;
            CacheImages.GetDriverPhoto(1);      // 1 is now the most recent, 2 the oldest
            CacheImages.SetDriverPhoto(3, c);

            Assert.Same(b, Assert.Single(Released));
            Assert.Same(a, CacheImages.GetDriverPhoto(1));
            Assert.Empty(Loaded);
            object again = CacheImages.GetDriverPhoto(2);
            Assert.Equal(new[] { "DRV2.jpg" }, Loaded);
            Assert.Equal(b, (byte[])again);
        }

        [Fact]
        public void MapsAreFoundWithinToleranceThroughTheTileIndex()
        {
            var info = new CachedMapInfo(52123456, 21012345);
            Assert.False(CacheMaps.IsMapCached(info));
            Assert.True(CacheMaps.AddMap(info, new byte[] { 9, 9 }));
            Assert.True(File.Exists(Path.Combine(Dir, "IMG", "Maps", "MAP_52123456_21012345_.png")));

            // A point in the neighbouring grid cell but within 3000 on both axes is the same map.
            var near = new CachedMapInfo(52125100, 21010000);
            Assert.NotEqual(info.GetID(), near.GetID());
            Assert.True(CacheMaps.IsMapCached(near));
            Assert.Equal(new byte[] { 9, 9 }, (byte[])CacheMaps.GetMap(near));
            Assert.Equal(new byte[] { 1 }, (byte[])CacheMaps.GetSmallMap(near));
            Assert.False(CacheMaps.AddMapInfo(near));

            var far = new CachedMapInfo(52127000, 21012345);
            Assert.False(CacheMaps.IsMapCached(far));
            Assert.Null(CacheMaps.GetMap(far));

            // Maps on either side of the equator, 4000 apart, are two maps.
            var north = new CachedMapInfo(2000, 21012345);
            var south = new CachedMapInfo(-2000, 21012345);
            Assert.True(CacheMaps.AddMap(north, new byte[] { 1 }));
            Assert.True(CacheMaps.AddMap(south, new byte[] { 2 }));

            // The index is rebuilt from the file names; names that do not parse are skipped.
            File.WriteAllBytes(Path.Combine(Dir, "IMG", "Maps", "MAP_bad_.png"), new byte[1]);
            CacheImages.ChangeCacheDirectory(Dir);
            Assert.True(CacheMaps.IsMapCached(near));
            Assert.False(CacheMaps.IsMapCached(far));
            Assert.Equal(new byte[] { 2 }, (byte[])CacheMaps.GetMap(south));
        }
    }
}

using System;
using System.IO;
using System.Linq;
using Torlafen.Cache;
using Xunit;

namespace Torlafen.Tests
{
    public class CacheTests
    {
        public class Driver : BaseCacheObj
        {
            public string Name;
            public override void Serialize(BinaryWriter wr) { wr.Write(Index); wr.Write(Name); }
            public override bool Deserialize(BinaryReader br) { Index = br.ReadInt32(); Name = br.ReadString(); return Name.Length > 0; }
        }

        static void WriteCacheFile(string file, int cacheIndex, DateTime refTime, params Driver[] items)
        {
            using (var wr = new BinaryWriter(File.Create(file)))
            {
                wr.Write(cacheIndex);
                wr.Write(refTime.Ticks);
                wr.Write(items.Length);
                foreach (var d in items) d.Serialize(wr);
            }
        }

        [Fact]
        public void BaseCache_SaveToFileAndLoadFromFile()
        {
            using (var dir = new TempDir())
            {
                var refTime = new DateTime(2024, 1, 2, 3, 4, 5);
                WriteCacheFile(dir.File("in.bin"), 4, refTime,
                    new Driver { Index = 10, Name = "Nowak" }, new Driver { Index = 11, Name = "Kowalska" });

                var cache = new BaseCache<Driver>(4);
                // Nothing loaded yet: saving writes no file.
                Assert.True(cache.SaveToFile(dir.File("empty.bin")));
                Assert.False(File.Exists(dir.File("empty.bin")));

                Assert.True(cache.LoadFromFile(dir.File("in.bin")));
                Assert.True(cache.SaveToFile(dir.File("out.bin")));

                var back = new BaseCache<Driver>(4);
                Assert.True(back.LoadFromFile(dir.File("out.bin")));
                Assert.Equal(refTime, back.LastRefreshTime);
                Assert.Equal("Kowalska", back[11].Name);
                Assert.Equal(new[] { 10, 11 }, back.Items.Select(d => d.Index).OrderBy(i => i).ToArray());
                Assert.Null(back.TryGetItem(12));
                Assert.Throws<IndexOutOfRangeException>(() => back.GetItem(12));
            }
        }

        [Fact]
        public void BaseCache_LoadFromFile_RejectsOtherCacheIndexAndBadItems()
        {
            using (var dir = new TempDir())
            {
                WriteCacheFile(dir.File("other.bin"), 5, DateTime.Now, new Driver { Index = 1, Name = "A" });
                var cache = new BaseCache<Driver>(4);
                Assert.False(cache.LoadFromFile(dir.File("other.bin")));
                Assert.Empty(cache.Items);

                // A duplicate id fails the whole load and leaves the cache empty.
                WriteCacheFile(dir.File("dup.bin"), 4, DateTime.Now, new Driver { Index = 1, Name = "A" }, new Driver { Index = 1, Name = "B" });
                Assert.False(cache.LoadFromFile(dir.File("dup.bin")));
                Assert.Empty(cache.Items);
                Assert.Equal(DateTime.MinValue, cache.LastRefreshTime);
            }
        }
    }
}

/*
 * Tests a cache that holds items by integer index, is reached through a manager by the cache's own
 * index, and is written to and read from a binary file. The nested item writes its base fields and
 * then its plate. It reads them back in that same order. The nested cache puts two fixed items in
 * place on each refresh and counts how many refreshes happen. The tests save a cache and load it
 * into a fresh one. They also check that missing caches, items and files are refused, and that a
 * file written by a cache with another index is refused.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace FentaTo.Tests
{
    public class CacheTests
    {
        public class Vehicle : BaseCacheObj
        {
            public string Plate;
            public Vehicle() { }
            public Vehicle(int index, string plate) : base(index) { Plate = plate; }
            /// <summary>
            /// The plate must be written after base.Serialize and read after base.Deserialize, in
            /// the same order, or the string would be read from the bytes of the base fields.
            /// </summary>
            public override bool Serialize(BinaryWriter str) { base.Serialize(str); str.Write(Plate); return true; }
            public override bool Deserialize(BinaryReader str) { base.Deserialize(str); Plate = str.ReadString(); return true; }
        }

        public class VehicleCache : BaseCache<Vehicle>
        {
            public int Refreshes;
            public VehicleCache(int index) : base(index) { }
            public override void Refresh(CacheRefreshType refresh)
            {
                // The counter lets a test see whether a lookup or save triggered a refresh.
                Refreshes++;
                // Each key equals the index given to its item, and the loaded cache is checked
                // through both its Items and its indexer.
                mItemsColl[1] = new Vehicle(1, "WA 12345");
                mItemsColl[7] = new Vehicle(7, "KR 777");
                // A fixed time lets the test compare it exactly after the file round trip.
                mLastRefTime = new DateTime(2024, 1, 2, 3, 4, 5);
                mInit = true;
            }
        }

        [Fact]
        public void CacheSavedToAFileLoadsBack()
        {
            var mngr = new CacheMngr();
            mngr.AddCache(new VehicleCache(3));
            var cache = (VehicleCache)mngr.GetCache(3);
            string file = Path.Combine(Wait.NewTempDir(), "vehicles.bin");

            Assert.True(cache.SaveToFile(file));
            var loaded = new VehicleCache(3);
            Assert.True(loaded.LoadFromFile(file));

            // The lookup and the save together are expected to cause exactly one refresh.
            Assert.Equal(1, cache.Refreshes);
            Assert.Equal(new[] { 1, 7 }, loaded.Items.Select(v => v.Index).OrderBy(i => i));
            Assert.Equal("KR 777", loaded[7].Plate);
            Assert.Equal("WA 12345", loaded.GetItem(1).Plate);
            Assert.Equal(cache.LastRefreshTime, loaded.LastRefreshTime);
            Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void LookupsAndLoadsFailOnWhatIsNotThere()
        {
            var mngr = new CacheMngr();
            var cache = new VehicleCache(3);
            mngr.AddCache(cache);
            // With NotRefresh the manager returns the very instance that was added and does not
            // call Refresh, so the counter stays at 0.
            Assert.Same(cache, mngr.GetCache(3, CacheRefreshType.NotRefresh));
            Assert.Equal(0, cache.Refreshes);
            Assert.Throws<CacheNotExistException>(() => mngr.GetCache(4));
            Assert.False(mngr.CacheExist(4));

            cache.Refresh(CacheRefreshType.Refresh);
            // Index 2 was never filled, so TryGetItem gives null and Exist gives false, while the
            // indexer throws.
            Assert.Null(cache.TryGetItem(2));
            Assert.False(cache.Exist(2));
            Assert.Throws<IndexOutOfRangeException>(() => cache[2]);

            string file = Path.Combine(Wait.NewTempDir(), "vehicles.bin");
            Assert.True(cache.SaveToFile(file));
            var other = new VehicleCache(5);
            // The file was saved by cache 3, so cache 5 refuses it and keeps no items.
            Assert.False(other.LoadFromFile(file));
            Assert.Empty(other.Items);
            Assert.False(other.LoadFromFile(file + ".missing"));
            // The base class has no refresh of its own, so every concrete cache must override
            // Refresh.
            Assert.Throws<NotImplementedException>(() => new BaseCache<Vehicle>(9).Refresh(CacheRefreshType.Refresh));
            Directory.Delete(Path.GetDirectoryName(file), true);
        }
    }
}

/*
 * Indexes cached map images by location, so a request near a map already cached reuses that map.
 * Coordinates are stored as integer millionths of a degree. The plane is split into square cells
 * Tolerance units wide, and Maps holds one CachedMapInfo per cell id. A lookup searches the
 * request's cell and its eight neighbours for a map within Tolerance on both axes. It then reads
 * or writes the image through CacheImages under "MAP_"+lat_lon, which is also the file name
 * Initialize parses back from disk.
 */
using DataObjects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FentaTo.Log;

namespace AppsLibrary.Cache
{
    public class CacheMaps
    {
        #region -----------------------------------------PUBLIC:    REGION-----------------------------------------
        /// <summary>
        /// Rebuilds the index from the map files in the folder and skips files whose names don't
        /// parse. Maps.Add throws if two files fall into the same cell.
        /// </summary>
        public static void Initialize(string mapsPath)
        {
            Maps = new Dictionary<long, CachedMapInfo>();

            if (!Directory.Exists(mapsPath))
                Directory.CreateDirectory(mapsPath);

            string [] files = Directory.GetFiles(mapsPath, "MAP_*.png");
            foreach (string path in files)
            {
                //Load maps coords from disk into RAM
                CachedMapInfo mapInfo = new CachedMapInfo(path);
                if (!mapInfo.IsNull())
                    Maps.Add(mapInfo.GetID(), mapInfo);
            }

            Logs.Log(Logs.LogLevel.Debug, "CacheMaps_Init: NewDir='{0}'; FilesCount={1}", mapsPath, files.Length);
        }
        
        /// <summary>
        /// Registers coordinates without an image. Returns false for sentinel coordinates or when a
        /// map nearby is already indexed.
        /// </summary>
        public static bool AddMapInfo(CachedMapInfo mapInfo)
        {
            if (mapInfo.IsNull() || IsMapCached(mapInfo)) return false;
            Maps.Add(mapInfo.GetID(), mapInfo);
            return true;
        }


        public static bool IsMapCached(CachedMapInfo mapInfo)
        {
            if (mapInfo.IsNull()) return false;
            return (FindCachedMap(mapInfo) != null);
        }

        /// <summary>
        /// If a map within Tolerance exists, its image is replaced under that map's own IDS, and
        /// the index keeps its old coordinates. Otherwise the new map is stored and indexed.
        /// Returns false only for sentinel coordinates; the result of SetMap is not checked.
        /// </summary>
        public static bool AddMap(CachedMapInfo mapInfo, byte[] mapData)
        {
            if (mapInfo.IsNull()) return false;

            CachedMapInfo areaMap = FindCachedMap(mapInfo);
            if (areaMap != null)
                CacheImages.SetMap("MAP_" + areaMap.IDS, mapData);
            else
            {
                CacheImages.SetMap("MAP_" + mapInfo.IDS, mapData);
                Maps.Add(mapInfo.GetID(), mapInfo);
            }

            return true;
        }

        /// <summary>
        /// Returns null when no indexed map is nearby. It can also return null for an indexed map
        /// whose image file is absent.
        /// </summary>
        public static object GetSmallMap(CachedMapInfo mapInfo)
        {
            if (mapInfo.IsNull()) return null;

            CachedMapInfo areaMap = FindCachedMap(mapInfo);
            if (areaMap == null) return null;

            return CacheImages.GetSmallMap("MAP_" + areaMap.IDS);
        }

        public static object GetMap(CachedMapInfo mapInfo)
        {
            if (mapInfo.IsNull()) return null;

            CachedMapInfo areaMap = FindCachedMap(mapInfo);
            if (areaMap == null) return null;

            return CacheImages.GetMap("MAP_" + areaMap.IDS);
        }


        #endregion --------------------------------------------------------------------------------------------------

        #region -----------------------------------------PRIVATE:   REGION-----------------------------------------
        private static Dictionary<long, CachedMapInfo> Maps = new Dictionary<long, CachedMapInfo>();
        #endregion --------------------------------------------------------------------------------------------------

        #region -----------------------------------------PRIVATE:   METHODS----------------------------------------

        //Get maps area map
        private static CachedMapInfo FindCachedMap(CachedMapInfo mapInfo)
        {
            // The cell size equals Tolerance, so any map within Tolerance lies in the same cell or
            // an adjacent one, and these nine ids are enough. The request's own cell is checked
            // first.
            foreach(long id in mapInfo.GetNeighborIDs())
                if(Maps.TryGetValue(id, out CachedMapInfo item) && item.IsTheSameMap(mapInfo))
                    return item;

            return null;
        }

        #endregion --------------------------------------------------------------------------------------------------
    }

    public class CachedMapInfo
    {
        /// <summary>
        /// In millionths of a degree, so 3000 is 0.003°.
        /// </summary>
        public static int Tolerance = 3000;
        public string IDS;
        /// <summary>
        /// 361,000,000 is above the IsNull limit of 360,000,000 and marks an unset or unparsed
        /// location.
        /// </summary>
        public int Latitude = 361000000;
        public int Longitude = 361000000;

        /// <summary>
        /// Example: "dir/MAP_100_-200_.png" splits into MAP, 100, -200 and .png, exactly four
        /// parts. On failure IDS stays null.
        /// </summary>
        public CachedMapInfo(string filename)
        {
            //filename template: MAP_<lat>_<lon>_.png
            string [] array = Path.GetFileName(filename).Split('_');
            try
            {
                if (array.Length != 4) throw new Exception();
                Latitude = int.Parse(array[1]);
                Longitude = int.Parse(array[2]);
                CalcIDS();
            }
            catch (Exception )
            {
                Latitude = 361000000;
                Longitude = 361000000;
            }
        }
        public CachedMapInfo(int latitude, int longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            CalcIDS();
        }

        public CachedMapInfo(double latitude, double longitude)
        {
            Latitude = GPSDoubleToInt(latitude);
            Longitude = GPSDoubleToInt(longitude);
            CalcIDS();
        }

        private void CalcIDS()
        {
            IDS = Latitude + "_" + Longitude;
        }

        /// <summary>
        /// Both differences must be strictly inside ±Tolerance. A stored 7,500 against 10,499
        /// differs by 2,999 and matches; against 10,500 it does not.
        /// </summary>
        public bool IsTheSameMap(int latitude, int longitude)
        {
            int latDif = Latitude - latitude;
            int lonDif = Longitude - longitude;

            return
                latDif > -Tolerance && latDif < Tolerance &&
                lonDif > -Tolerance && lonDif < Tolerance;
        }

        public bool IsTheSameMap(double latitude, double longitude)
        {
            int lat = GPSDoubleToInt(latitude);
            int lon = GPSDoubleToInt(longitude);
            return IsTheSameMap(lat, lon);
        }

        public bool IsTheSameMap(CachedMapInfo mapInfo)
        {
            return IsTheSameMap(mapInfo.Latitude, mapInfo.Longitude);
        }

        public bool IsNull()
        {
            return (Latitude > 360000000 || Longitude > 360000000);
        }

        /// <summary>
        /// Cell row times 333,333 (1,000,000,000 / 3000), plus cell column. FloorDiv rounds down
        /// for negatives, so lat 7,500 and lon -1,000 give cells 2 and -1, and id 666,665.
        /// </summary>
        public long GetID()
        {
            return (long)FloorDiv(Latitude, Tolerance) * (long)(1000000000/Tolerance) + (long)FloorDiv(Longitude, Tolerance);
        }


        public long[] GetNeighborIDs()
        {
            int latN = FloorDiv(Latitude, Tolerance);
            int lonN = FloorDiv(Longitude, Tolerance);
            long mult = (long)(1000000000 / Tolerance);
            return new long[]
            {
                 latN      * mult + lonN,
                (latN - 1) * mult + lonN - 1,
                 latN      * mult + lonN - 1,
                (latN + 1) * mult + lonN - 1,
                (latN - 1) * mult + lonN,
                 latN      * mult + lonN + 1,
                (latN - 1) * mult + lonN + 1,
                (latN + 1) * mult + lonN,
                (latN + 1) * mult + lonN + 1,
            };
        }

        /// <summary>
        /// A stored 12,345,678 returns 12.345678.
        /// </summary>
        public double GetLatitude()
        {
            return (double)Latitude / 1000000.0;
        }
        public double GetLongitude()
        {
            return (double)Longitude / 1000000.0;
        }
        private static int FloorDiv(int value, int divisor)
        {
            return (int)Math.Floor((double)value / divisor);
        }

        /// <summary>
        /// The cast truncates toward zero, so 12.3456789 becomes 12,345,678.
        /// </summary>
        private int GPSDoubleToInt(double gpsCoord)
        {
            return (int)(gpsCoord * 1000000);
        }
    }
}

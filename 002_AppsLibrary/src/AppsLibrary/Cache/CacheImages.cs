/*
 * Keeps driver photos and map images in a size-bounded RAM cache that evicts the least recently
 * used entry, backed by image files on disk. All image handling goes through delegates given to
 * Initialize, so images are opaque objects here. Callers run Initialize, then
 * ChangeCacheDirectory, which sets the folders, empties folders whose stored version differs and
 * starts CacheMaps. Get methods look in RAM, then load from disk and add to RAM. Set methods drop
 * the old RAM and disk copies, build the image from bytes, write it to disk and add it to RAM.
 * ImagesD and ImagesL hold the same entries: the dictionary finds a node by key, and the list
 * keeps use order with the newest first.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using FentaTo.Log;


namespace AppsLibrary.Cache
{
    //WARN: Use RAM memory very carefully!
    //WARN: Never save too many photos to this cache!
    public class CacheImages
    {

        #region -----------------------------------------PUBLIC:    REGION-----------------------------------------

        /// <summary>
        /// DefaultValue attributes are metadata only, so these auto-properties hold 0 until
        /// assigned. In this class only SmallMapWidth and SmallMapHeight are read, by GetSmallMap.
        /// </summary>
        [DefaultValue(300)]
        public static int BigMapWidth { get; set; }
        [DefaultValue(300)]
        public static int BigMapHeight { get; set; }
        [DefaultValue(15)]
        public static int SmallMapWidth { get; set; }
        [DefaultValue(100)]
        public static int SmallMapHeight { get; set; }
        [DefaultValue(13)]
        public static int MapZoom { get; set; }

        /// <summary>
        /// Stores the platform callbacks and empties the RAM cache under the lock. It sets no
        /// folders, so ChangeCacheDirectory must also run before photos or maps are read or
        /// written.
        /// </summary>
        public static void Initialize(GetMemoryInfoD getMemoryInfoFN, CreateImageD createImageFN, LoadImageD loadImageFN, SaveImageD saveImageFN, GetImageCopyD getImageCopyFN, ReleaseImageD releaseImageFN)
        {
            lock (Locker)
            {
                GetMemoryInfoFN = getMemoryInfoFN;
                CreateImageFN = createImageFN;
                LoadImageFN = loadImageFN;
                SaveImageFN = saveImageFN;
                GetImageCopyFN = getImageCopyFN;
                ReleaseImageFN = releaseImageFN;

                ImagesD = new Dictionary<string, LinkedListNode<ImageInfo>>();
                ImagesL = new LinkedList<ImageInfo>();
                MemoryUsingByCache = 0;
            }
        }

        /// <summary>
        /// Builds &lt;dir&gt;/IMG/Drivers/ and &lt;dir&gt;/IMG/Maps/ with a trailing delimiter, so
        /// file names are appended to them directly.
        /// </summary>
        public static void ChangeCacheDirectory(string cacheDirectory) //directory must not ends with path delimiter (just use "..Directory.Name + CacheMgr.PathDelimiter + <folder name here>" as a path name)
        {
            DriversPath = cacheDirectory + CacheMgr.PathDelimiterP + "IMG" + CacheMgr.PathDelimiterP + "Drivers" + CacheMgr.PathDelimiterP;
            MapsPath = cacheDirectory + CacheMgr.PathDelimiterP + "IMG" + CacheMgr.PathDelimiterP + "Maps" + CacheMgr.PathDelimiterP;

            //clear old map and driver cache directories
            CObjImagesCacheVer objImagesCacheVer = new CObjImagesCacheVer();
            // Read returns false when the version file can't be read or either stored version
            // differs from the expected one; only then are the folders checked and the file
            // rewritten. If the file was never written, the stored fields keep -1 unless
            // Deserialize ran, so both folders get emptied.
            if (!objImagesCacheVer.Read(cacheDirectory + CacheMgr.PathDelimiterP))
            {
                // Only the folder whose version differs is emptied; its files are deleted and
                // subfolders are left in place.
                if (objImagesCacheVer.MapsCacheCurrentVersion != CObjImagesCacheVer.MapsCacheVersion)
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(MapsPath);
                    if (dirInfo.Exists)
                        foreach (System.IO.FileInfo file in dirInfo.GetFiles())
                            file.Delete();
                }

                if (objImagesCacheVer.DriversCacheCurrentVersion != CObjImagesCacheVer.DriversCacheVersion)
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(DriversPath);
                    if (dirInfo.Exists)
                        foreach (System.IO.FileInfo file in dirInfo.GetFiles())
                            file.Delete();
                }

                // Write stamps the expected versions before saving, so the next call finds a match
                // and skips this block.
                objImagesCacheVer.Write(cacheDirectory + CacheMgr.PathDelimiterP);
            }

            // The RAM cache is reset because its entries belong to the previous folder.
            ImagesD = new Dictionary<string, LinkedListNode<ImageInfo>>();
            ImagesL = new LinkedList<ImageInfo>();
            MemoryUsingByCache = 0;

            // CacheMaps scans MapsPath after any emptying, so it indexes only map files that
            // passed the version check.
            CacheMaps.Initialize(MapsPath);
        }


        /// <summary>
        /// "DRV"+id is both the RAM key and the file name: id 42 gives "DRV42" and
        /// &lt;DriversPath&gt;DRV42.jpg. Returns null when neither RAM nor disk has the photo.
        /// </summary>
        public static object GetDriverPhoto(int id)
        {
            lock (Locker)
            {
                string sid = "DRV" + id;

                //1. find on RAM cache ? found
                ImageInfo imgInfo = GetFromCache(sid);
                if (imgInfo != null)
                    return imgInfo.Image;

                //2. find on Disk cache ?  found
                imgInfo = new ImageInfo();
                // An exception from the loader is treated as a miss, the same as a null image; the
                // loader's bool result is not used.
                try { LoadImageFN(DriversPath + sid + ".jpg", out imgInfo.Image, out imgInfo.Size); }
                catch { imgInfo.Image = null; }
                if (imgInfo.Image == null) return null;

                //3. add to RAM cache
                imgInfo.SearchKey = sid;
                // The image is returned to the caller even when AddWithCheckingMemory finds no
                // room for it in RAM.
                AddWithCheckingMemory(imgInfo);

                return imgInfo.Image;
            }
        }

        /// <summary>
        /// Replaces the photo in RAM and on disk. Passing null imgData only deletes both copies and
        /// returns null.
        /// </summary>
        public static object SetDriverPhoto(int id, byte[] imgData)
        {
            lock (Locker)
            { 
                string sid = "DRV" + id;

                //1. remove from RAM cache
                RemoveFromCache(sid);

                //2. remove at Disk cache
                if (File.Exists(DriversPath + sid + ".jpg")) File.Delete(DriversPath + sid + ".jpg");

                //3. check Image null
                if (imgData == null) return null;

                //4. create image from data
                ImageInfo imgInfo = new ImageInfo();
                // Both old copies are already removed here, so a failed create leaves no photo at
                // all.
                try { CreateImageFN(imgData, EImageType.Driver, out imgInfo.Image, out imgInfo.Size); }
                catch { imgInfo.Image = null; }
                if (imgInfo.Image == null) return null;

                //5. save image to disk
                imgInfo.SearchKey = sid;
                // If saving fails, the image is not put in RAM either, so RAM never holds a photo
                // that is missing on disk; the caller gets null.
                try { if (!SaveImageFN(DriversPath + sid + ".jpg", imgInfo.Image)) return null; }
                catch { return null; }

                //6. save image to memory
                AddWithCheckingMemory(imgInfo);

                return imgInfo.Image;
            }
        }

        /// <summary>
        /// Checks only the disk, because photos reach RAM only after being loaded from or saved to
        /// this file.
        /// </summary>
        public static bool CheckDriverPhoto(int id)
        {
            lock (Locker)
            { 
                string sid = "DRV" + id;

                return File.Exists(DriversPath + sid + ".jpg");
            }
        }

        /// <summary>
        /// Full-size maps use the RAM key "N"+sid, while the file is
        /// &lt;MapsPath&gt;&lt;sid&gt;_.png. With sid "MAP_100_200" the file is MAP_100_200_.png,
        /// the pattern CacheMaps parses back.
        /// </summary>
        public static object GetMap(string sid)
        {
            lock (Locker)
            {
                //1. find on RAM cache ? found
                ImageInfo imgInfo = GetFromCache("N" + sid);
                if (imgInfo != null)
                    return imgInfo.Image;

                //2. find on Disk cache ?  found
                imgInfo = new ImageInfo();
                try { LoadImageFN(MapsPath + sid + "_.png", out imgInfo.Image, out imgInfo.Size); }
                catch { imgInfo.Image = null; }
                if (imgInfo.Image == null) return null;

                //3. add to RAM cache
                imgInfo.SearchKey = "N" + sid;
                AddWithCheckingMemory(imgInfo);

                return imgInfo.Image;
            }
        }
        /// <summary>
        /// The small copy exists only in RAM under "S"+sid and is rebuilt from the full map after
        /// eviction. GetMap may load and cache the full map first, which can evict other entries
        /// before the copy is added.
        /// </summary>
        public static object GetSmallMap(string sid)
        {
            lock (Locker)
            {
                //1. find in cache small object
                ImageInfo imgInfo = GetFromCache("S" + sid);
                if (imgInfo != null)
                    return imgInfo.Image;

                //2. find big object
                object bigImg = GetMap(sid);
                if (bigImg == null)
                    return null;

                //3. create new small object
                int newSize = 0;
                // newSize is the copy's byte size and counts toward the memory budget on its own,
                // apart from the full map.
                object newImg = GetImageCopyFN(bigImg, SmallMapWidth, SmallMapHeight, out newSize);

                //4. Save small image and return
                imgInfo = new ImageInfo();
                imgInfo.Image = newImg;
                imgInfo.Size = newSize;
                imgInfo.SearchKey = "S" + sid;
                AddWithCheckingMemory(imgInfo);
                return imgInfo.Image;
            }
        }

        /// <summary>
        /// Removes both the "N" and "S" entries, so a small copy of the old map is not served after
        /// replacement. Null imgData only deletes.
        /// </summary>
        public static object SetMap(string sid, byte[] imgData)
        {
            lock (Locker)
            {
                //1. remove from RAM cache
                RemoveFromCache("N" + sid);
                RemoveFromCache("S" + sid);

                //2. remove from Disk cache
                if (File.Exists(MapsPath + sid + "_.png")) File.Delete(MapsPath + sid + "_.png");

                //3. check Image null
                if (imgData == null) return null;

                //4. create image from data
                ImageInfo imgInfo = new ImageInfo();
                try { CreateImageFN(imgData, EImageType.Map, out imgInfo.Image, out imgInfo.Size); }
                catch { imgInfo.Image = null; }
                if (imgInfo.Image == null) return null;

                //5. save image to disk
                imgInfo.SearchKey = "N" + sid;
                // On a failed save the map is kept out of RAM and null is returned, as in
                // SetDriverPhoto.
                try { if (!SaveImageFN(MapsPath + sid + "_.png", imgInfo.Image)) return null; }
                catch { return null; }

                //6. save image to memory
                AddWithCheckingMemory(imgInfo);

                return imgInfo.Image;
            }
        }

        #endregion --------------------------------------------------------------------------------------------------


        #region -----------------------------------------DEFINITION:REGION-----------------------------------------
        public enum EImageType
        {
            Unknown,
            Driver,
            Map,
        }

        /// <summary>
        /// Eviction keeps (used RAM + new image size) / max RAM at or below this fraction.
        /// </summary>
        private const double MaxMemoryUsingByPictures = 0.6; // 60% of memory for pictures, 40% for another instructions!
        /// <summary>
        /// Used as max RAM only when no GetMemoryInfoFN was given.
        /// </summary>
        private const long MaxMemoryForApp = 128000000; // 128 Megabytes limit for cache of RAM Memory

        /// <summary>
        /// Both values must use the same unit as the image sizes, since AddWithCheckingMemory
        /// divides their sum by maxRAM.
        /// </summary>
        public delegate void GetMemoryInfoD(out long usingRAMforAPP, out long maxRAMforAPP);
        /// <summary>
        /// For loading and creating, the cache judges success by a non-null image and ignores the
        /// bool; for saving, the bool is checked.
        /// </summary>
        public delegate bool LoadImageD(string path, out object image, out int bytesSize);
        public delegate bool SaveImageD(string path, object image);
        public delegate bool CreateImageD(byte[] data, EImageType imageType, out object image, out int bytesSize);
        /// <summary>
        /// Returns a resized copy; the original image stays cached.
        /// </summary>
        public delegate object GetImageCopyD(object img, int newWidth, int newHeight, out int bytesSize);
        /// <summary>
        /// Called only from RemoveLast, when an entry is evicted.
        /// </summary>
        public delegate void ReleaseImageD(object img);

        #endregion --------------------------------------------------------------------------------------------------


        #region -----------------------------------------PRIVATE:   REGION-----------------------------------------

        /// <summary>
        /// Bytes the cache counts as held. It stands in for used RAM only when there is no
        /// GetMemoryInfoFN, and it is set after each successful add.
        /// </summary>
        static long MemoryUsingByCache = 0;

        /// <summary>
        /// ImagesD and ImagesL must hold the same nodes; each add and remove updates both.
        /// </summary>
        static Dictionary<string, LinkedListNode<ImageInfo>> ImagesD = new Dictionary<string, LinkedListNode<ImageInfo>>();
        static LinkedList<ImageInfo> ImagesL = new LinkedList<ImageInfo>();

        /// <summary>
        /// The public image methods lock this, and the helpers lock it again. The C# lock re-enters
        /// for the same thread, so the nesting does not block.
        /// </summary>
        static object Locker = new object();

        static GetMemoryInfoD GetMemoryInfoFN = null;
        static LoadImageD LoadImageFN = null;
        static SaveImageD SaveImageFN = null;
        static CreateImageD CreateImageFN = null;
        static GetImageCopyD GetImageCopyFN = null;
        static ReleaseImageD ReleaseImageFN = null;

        static string DriversPath = "";
        static string MapsPath = "";

        /// <summary>
        /// SearchKey must equal the entry's ImagesD key, so that RemoveLast can find the dictionary
        /// entry from the list node.
        /// </summary>
        class ImageInfo
        {
            public string SearchKey = "";
            public object Image;
            public int Size;
        }

        /// <summary>
        /// Keeps the versions of the two image folders in images_cache_ver.dat. The static fields
        /// are the versions the code expects; the instance fields are the versions found on disk.
        /// </summary>
        class CObjImagesCacheVer : CObj
        {
            public static readonly short MapsCacheVersion = 2; //increase if map image cache invalid
            public static readonly short DriversCacheVersion = 2;  //increase if driver image cache invalid

            public short MapsCacheCurrentVersion = -1;
            public short DriversCacheCurrentVersion = -1;

            public CObjImagesCacheVer() : base("images_cache_ver.dat") { }

            /// <summary>
            /// The write order must match Deserialize: the maps version, then the drivers version,
            /// one Int16 each.
            /// </summary>
            public override void Serialize(BinaryWriter bw)
            {
                bw.Write(MapsCacheCurrentVersion);
                bw.Write(DriversCacheCurrentVersion);
            }
            public override void Deserialize(BinaryReader br)
            {
                MapsCacheCurrentVersion = br.ReadInt16();
                DriversCacheCurrentVersion = br.ReadInt16();
            }

            /// <summary>
            /// Returns false on a version mismatch even when the base read succeeded.
            /// </summary>
            public override bool Read(string dir)
            {
                bool res = base.Read(dir);

                if (MapsCacheCurrentVersion != MapsCacheVersion || DriversCacheCurrentVersion != DriversCacheVersion) return false;

                return res;
            }
            public override bool Write(string dir)
            {
                MapsCacheCurrentVersion = MapsCacheVersion;
                DriversCacheCurrentVersion = DriversCacheVersion;

                return base.Write(dir);
            }
        }

        #endregion --------------------------------------------------------------------------------------------------


        #region -----------------------------------------PRIVATE:   METHODS----------------------------------------
        /// <summary>
        /// A hit moves the node to the front of the list, marking it most recently used; eviction
        /// takes from the back.
        /// </summary>
        static ImageInfo GetFromCache(string sid)
        {
            lock (Locker)
            {
                LinkedListNode<ImageInfo> res;
                if (!ImagesD.TryGetValue(sid, out res)) return null;
                ImagesL.Remove(res);
                ImagesL.AddFirst(res);
                return res.Value;
            }
        }
        /// <summary>
        /// Drops the entry from both structures and ignores a missing key.
        /// </summary>
        static void RemoveFromCache(string sid)
        {
            lock (Locker)
            {
                LinkedListNode<ImageInfo> res;
                if (!ImagesD.TryGetValue(sid, out res)) return;
                ImagesL.Remove(res);
                ImagesD.Remove(sid);
            }
        }
        /// <summary>
        /// Evicts the least recently used entry, passes its image to the release callback, and
        /// returns it so the caller can subtract its Size.
        /// </summary>
        static ImageInfo RemoveLast()
        {
            lock (Locker)
            {
                if (ImagesL.Count == 0) return null;
                LinkedListNode<ImageInfo> tmp = ImagesL.Last;
                ImagesL.RemoveLast();
                ImagesD.Remove(tmp.Value.SearchKey);
                if (ReleaseImageFN != null) ReleaseImageFN(tmp.Value.Image);
                return tmp.Value;
            }
        }
        /// <summary>
        /// Dictionary.Add throws on an existing key, so callers make sure the key is absent: Get
        /// methods check first and Set methods remove first.
        /// </summary>
        static void AddFirst(ImageInfo imgInfo)
        {
            lock (Locker)
            {
                LinkedListNode<ImageInfo> imgInfoNode = new LinkedListNode<ImageInfo>(imgInfo);
                ImagesL.AddFirst(imgInfoNode);
                ImagesD.Add(imgInfo.SearchKey, imgInfoNode);
            }
        }
        static void AddWithCheckingMemory(ImageInfo imgInfo)
        {
            lock (Locker)
            {
                //1. Update MemoryUsingByCache (to show fluent progressbar)
                long usingRAM, maxRAM;
                // With the callback, the figures cover the whole app rather than only the cached
                // images, so eviction also reacts to other memory use.
                if (GetMemoryInfoFN != null)
                    GetMemoryInfoFN(out usingRAM, out maxRAM);
                else
                {
                    usingRAM = MemoryUsingByCache;
                    maxRAM = MaxMemoryForApp;
                }

                // Example: maxRAM 128,000,000, usingRAM 70,000,000 and a new image of 8,000,000
                // give 78/128 ≈ 0.609 > 0.6, so the oldest entry is evicted. If that entry held
                // 2,000,000, the ratio is 76/128 ≈ 0.594 and the loop stops.
                while ((double)(usingRAM + imgInfo.Size) / maxRAM > MaxMemoryUsingByPictures)
                {
                    //2. Check memory use
                    Logs.Log(1, Logs.LogLevel.Debug, "DelImage. UsingF={0:F2}; ImagesL.Count={1}; ImagesD.Count={2}", (double)(usingRAM + imgInfo.Size) / maxRAM, ImagesL.Count, ImagesD.Count);

                    //3. Remove last
                    ImageInfo tmp = RemoveLast();
                    // When the list is empty, the loop ends even if the image still doesn't fit.
                    if (tmp != null) usingRAM -= tmp.Size;
                    else break;
                }

                //3. Add to cache/Disk
                if ((double) (usingRAM + imgInfo.Size) / maxRAM <= MaxMemoryUsingByPictures)
                {
                    //4. save to memory
                    MemoryUsingByCache = usingRAM + imgInfo.Size;
                    // Reached only when the image fits. Otherwise it is not cached and
                    // MemoryUsingByCache keeps its old value.
                    AddFirst(imgInfo);
                }
            }
        }

        #endregion --------------------------------------------------------------------------------------------------
    }
}

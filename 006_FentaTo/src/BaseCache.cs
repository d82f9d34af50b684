using System;
using System.Collections.Generic;
using System.IO;
using FentaTo.Log;

namespace FentaTo
{
    /// <summary>
    /// Bazowa klasa do zarzadania (z cache) obiektami na serwerze
    /// </summary>
    public class BaseCache<TCacheObject> : ICache where TCacheObject : class
    {
        /// <summary>
        /// Kolekcja przechowujaca obiekty. Klucz jest indeeksem cache -> GetIndex()
        /// </summary>
        protected Dictionary<int, TCacheObject> mItemsColl;

        /// <summary>
        /// Flaga czy odczytano/wczytano obiekty
        /// </summary>
        protected bool mInit;

        /// <summary>
        /// Index bazowy cache
        /// </summary>
        private int mIndex;

        /// <summary>
        /// Czas (UTC) ostatniego odswiezenia cache
        /// </summary>
        protected DateTime mLastRefTime = DateTime.MinValue;

        /// <summary>
        /// The index is the key in CacheMngr. It is also the file header that LoadFromFile checks.
        /// </summary>
        public BaseCache(int index)
        {
            mIndex = index;
            mInit = false;
            mItemsColl = new Dictionary<int, TCacheObject>();
        }

        /// <summary>
        /// Zwraca obiekt o podanym indeksie. Jesli nie istnieje to trigruje wyjatek IndexOutOfRangeException
        /// </summary>
        /// <param name="indx">Indeks obiektu</param>
        /// <returns>Obiekt cache, lub wyjatek IndexOutOfRangeException jesli obiekt nie istnieje</returns>
        public TCacheObject GetItem(int indx)
        {
            TCacheObject ret;
            if (mItemsColl.TryGetValue(indx, out ret))
            {
                return ret;
            }
            else throw new IndexOutOfRangeException(string.Format("Index {0} don't exist in cache {1}.", indx, this.ToString()));
        }

        public TCacheObject TryGetItem(int indx)
        {
            TCacheObject item;
            if(mItemsColl.TryGetValue(indx, out item))
            {
                return item;
            }
            return null;
        }

        public bool Exist(int indx)
        {
            return mItemsColl.ContainsKey(indx);
        }

        #region --- Zapis & odczyt z pliku

        /// <summary>
        /// Zapisuje liste obiektow do pliku
        /// </summary>
        /// <param name="fileName">Plik docelowy</param>
        /// <returns>Operacja zakonczyla sie sukcesem</returns>
        public bool SaveToFile(string fileName)
        {
            bool ret = true;
            // A cache that was never loaded writes nothing and still reports success, so any
            // existing file is left untouched.
            if (!mInit) return ret; // cache not initialized
            FileStream saveStream = null;
            BinaryWriter writer = null;
            try
            {
                //otwarcie pliku
                saveStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                writer = new BinaryWriter(saveStream);

                // File layout: int32 cache index, int64 ticks of the last refresh, int32 item
                // count, then each item's own record. LoadFromFile reads in this exact order, so
                // change both together.
                writer.Write(this.mIndex);//Zapisz indetyfikator
                writer.Write(mLastRefTime.Ticks); // Zapisz czas ostatniego odswiezenia
                writer.Write(mItemsColl.Count);

                foreach (var citem in mItemsColl)
                {
                    BaseCacheObj item = citem.Value as BaseCacheObj;
                    // Each item writes itself. TCacheObject must derive from BaseCacheObj for this
                    // to work.
                    item.Serialize(writer);
                }

                // Closing and nulling inside the try means the finally only closes what a failure
                // left open.
                writer.Close();
                writer = null;
                saveStream.Close();
                saveStream = null;
            }
            catch (Exception err)
            {
                Logs.Log(Logs.LogLevel.Error, err);
                ret = false;
            }
            finally
            {
                if (writer != null) writer.Close();
                if (saveStream != null) saveStream.Close();
            }

            return ret;
        }

        /// <summary>
        /// Wczytuje liste obiektow z pliku
        /// </summary>
        /// <param name="fileName">Plik z zapisanymi obiektami</param>
        /// <returns>Operacja wczytywania sie powiodla</returns>
        public bool LoadFromFile(string fileName)
        {
            bool ret = true;
            FileStream loadStream = null;
            BinaryReader reader = null;
            try
            {
                //Odczytanie obiektow z pliku
                loadStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                reader = new BinaryReader(loadStream);

                int index = reader.ReadInt32();
                // A file written by a cache with another index is rejected.
                if (index != mIndex) throw new Exception(string.Format("Load cache index fail {0}", this.mIndex));

                long refMemTicks = reader.ReadInt64();
                // Only ticks are stored, so the restored DateTime has Kind Unspecified.
                mLastRefTime = new DateTime(refMemTicks);

                int count = reader.ReadInt32();

                // A file with zero items leaves the cache uninitialized, so a later SaveToFile
                // writes nothing.
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Requires a public parameterless constructor on TCacheObject.
                        TCacheObject citem = Activator.CreateInstance<TCacheObject>();
                        BaseCacheObj item = citem as BaseCacheObj;
                        if (!item.Deserialize(reader)) throw new Exception(string.Format("Fail to load cache {0}", mIndex));
                        mItemsColl.Add(item.Index, citem);
                    }
                    mInit = true;
                }
                else
                {
                    mInit = false;
                }
                reader.Close();
                reader = null;
                loadStream.Close();
                loadStream = null;
            }
            catch (Exception err)
            {
                Logs.Log(Logs.LogLevel.Error, err);
                ret = false;
            }
            finally
            {
                if (reader != null) reader.Close();
                if (loadStream != null) loadStream.Close();
            }

            // On any failure the items and refresh time are discarded, so a partial load never
            // remains in the collection.
            if (!ret)
            {
                mLastRefTime = DateTime.MinValue;
                mItemsColl.Clear();
            }

            return ret;
        }
        
        #endregion

        /// <summary>
        /// Po wydaniu polecenia odswierzenia cache, poszczegolna klasa potomna decyduje czy ten rozkaz wykonywac
        /// </summary>
        public virtual void Refresh(CacheRefreshType refresh)
        {
            // Subclasses must override this. CacheMngr.GetCache calls it for every refresh type
            // except NotRefresh, so a cache without an override throws there.
            throw new NotImplementedException(string.Format("Cache refresh function not implemented for cache {0}.", this.ToString()));
        }

        /// <summary>
        /// Index bazowy cache
        /// </summary>
        public int Index => mIndex;
        
        /// <summary>
        /// Czas (UTC) ostatniego odswiezenia cache
        /// </summary>
        public DateTime LastRefreshTime => mLastRefTime;

        /// <summary>
        /// This is a live view of the dictionary. Adding or removing items while enumerating it
        /// throws.
        /// </summary>
        public Dictionary<int, TCacheObject>.ValueCollection Items => mItemsColl.Values;

        /// <summary>
        /// Zwraca obiekt o podanym indeksie. Jesli nie istnieje to trigruje wyjatek IndexOutOfRangeException
        /// </summary>
        /// <param name="indx">Indeks obiektu</param>
        /// <returns>Obiekt cache, lub wyjatek IndexOutOfRangeException jesli obiekt nie istnieje</returns>
        public TCacheObject this[int indx]
        {
            get
            {
                TCacheObject ret;
                if (mItemsColl.TryGetValue(indx, out ret))
                {
                    return ret;
                }
                else throw new IndexOutOfRangeException(string.Format("Index {0} don't exist in cache {1}.", indx, this.ToString()));
            }
        }
    }
}

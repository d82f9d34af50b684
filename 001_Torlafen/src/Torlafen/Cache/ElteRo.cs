/*
 * Holds records in memory, keyed by an int index, loads them from SQL Server and can save them to
 * or load them from a binary file. BaseCache owns the dictionary and the file format, and it
 * treats every item as a BaseCacheObj whose Index is the dictionary key. CacheMngr looks caches up
 * by index and passes on refresh calls, change messages and new connections. SqlMsgCache queues
 * change messages for single records and reloads only those IDs, while SqlLogCache asks the
 * database for every change since its last refresh time. Both SQL caches rely on a subclass
 * overriding Translate to fill an object from a reader row. The tile types at the end parse "XxY"
 * names into value keys and hold plain per-tile data.
 */
namespace Torlafen.Cache
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.IO;
  using System.Text;

  using FentaTo.Log;
  using Torlafen.DataTypes;
  using ICache = FentaTo.ICache;
  using CacheRefreshType = FentaTo.CacheRefreshType;


  public class BaseCache<TCacheObject> : ICache
    where TCacheObject : class
  {
    /// <summary>
    /// Keyed by each item's BaseCacheObj.Index, so two items with the same Index can never both be
    /// present.
    /// </summary>
    protected System.Collections.Generic.Dictionary<int, TCacheObject> mItemsColl;
    /// <summary>
    /// Stays false until a full SQL load succeeds, or until a file load reads at least one item;
    /// SaveToFile skips the write while it is false, and the SQL caches' Refresh does a full
    /// reload.
    /// </summary>
    protected bool mInit;
    protected DateTime mLastRefTime = DateTime.MinValue;
    private int mIndex;
    public BaseCache(int index)
    {
      mIndex = index;
      mInit = false;
      mItemsColl = new Dictionary<int, TCacheObject>();
    }
    /// <summary>
    /// Throws IndexOutOfRangeException for a missing key; TryGetItem returns null instead, and the
    /// indexer behaves like this method.
    /// </summary>
    public TCacheObject GetItem(int indx)
    {
      TCacheObject obj;
      if (mItemsColl.TryGetValue(indx, out obj)) return obj;
      throw new IndexOutOfRangeException(string.Format("Index {0} don't exist in cache {1}.", indx, ToString()));
    }
    public TCacheObject TryGetItem(int indx)
    {
      TCacheObject obj;
      if (mItemsColl.TryGetValue(indx, out obj)) return obj;
      return null;
    }
    /// <summary>
    /// File layout is the int cache index, the long tick count of the last refresh, the int item
    /// count, then each item's own Serialize output in dictionary order. Returns true without
    /// creating a file when the cache is not initialised. On any exception it logs the error and
    /// returns false.
    /// </summary>
    public bool SaveToFile(string fileName)
    {
      bool retVal = true;
      if (!mInit) // empty cache, nothing to save
        return retVal;
      FileStream file = null;
      BinaryWriter writer = null;
      try
      {
        file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
        writer = new BinaryWriter(file);
        writer.Write(mIndex);
        writer.Write(mLastRefTime.Ticks);
        writer.Write(mItemsColl.Count);
        foreach (KeyValuePair<int, TCacheObject> obj in mItemsColl)
          (obj.Value as BaseCacheObj).Serialize(writer);
        // Each writer and stream is closed and set to null on success, so the finally block only
        // closes whatever an exception left open.
        writer.Close();
        writer = null;
        file.Close();
        file = null;
      }
      catch (Exception ex)
      {
        Logs.Log(Logs.LogLevel.Error, ex);
        retVal = false;
      }
      finally
      {
        if (writer != null) writer.Close();
        if (file != null) file.Close();
      }
      return retVal;
    }
    /// <summary>
    /// Reads the layout that SaveToFile writes, and the stored index must equal this cache's index.
    /// Items are added to whatever the dictionary already holds, so a key that is already present
    /// makes Add throw and the load fails.
    /// </summary>
    public bool LoadFromFile(string fileName)
    {
      bool retVal = true;
      FileStream file = null;
      BinaryReader reader = null;
      try
      {
        file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        reader = new BinaryReader(file);
        if (reader.ReadInt32() != mIndex)
          throw new Exception(string.Format("Load cache index fail {0}", mIndex));
        long ticks = reader.ReadInt64();
        mLastRefTime = new DateTime(ticks);
        int count = reader.ReadInt32();
        if (count > 0)
        {
          for (int NdxC = 0; NdxC < count; ++NdxC)
          {
            // Needs a public parameterless constructor; Deserialize is expected to fill in the
            // object's Index along with its data.
            TCacheObject obj = Activator.CreateInstance<TCacheObject>();
            BaseCacheObj cacheObj = obj as BaseCacheObj;
            if (!cacheObj.Deserialize(reader))
              throw new Exception(string.Format("Fail to load cache {0}", mIndex));
            mItemsColl.Add(cacheObj.Index, obj);
          }
          mInit = true;
        }
        else mInit = false;
        reader.Close();
        reader = null;
        file.Close();
        file = null;
      }
      catch (Exception ex)
      {
        Logs.Log(Logs.LogLevel.Error, ex);
        retVal = false;
      }
      finally
      {
        if (reader != null) reader.Close();
        if (file != null) file.Close();
      }
      // After any failure the refresh time is reset and every item is dropped, including items
      // added before the error; mInit is left as it was.
      if (!retVal)
      { // clear cache all is unvalid
        mLastRefTime = DateTime.MinValue;
        mItemsColl.Clear();
      }
      return retVal;
    }


    #region ICache Members

    public int Index
    {
      get { return mIndex; }
    }
    public DateTime LastRefreshTime
    {
      get { return mLastRefTime; }
    }
    /// <summary>
    /// The SQL caches override this method; calling it on a plain BaseCache always throws.
    /// </summary>
    public virtual void Refresh(CacheRefreshType refresh)
    {
      throw new NotImplementedException(
        string.Format("Cache refresh function not implemented for cache {0}.", ToString()));
    }

    #endregion

    /// <summary>
    /// Returns the live value collection, so enumerating it while a refresh changes the dictionary
    /// throws InvalidOperationException.
    /// </summary>
    public Dictionary<int, TCacheObject>.ValueCollection Items
    {
      get { return mItemsColl.Values; }
    }
    public TCacheObject this[int indx]
    {
      get
      {
        TCacheObject obj;
        if (mItemsColl.TryGetValue(indx, out obj)) return obj;
        throw new IndexOutOfRangeException(string.Format("Index {0} don't exist in cache {1}.", indx, ToString()));
      }
    }
  }

  /// <summary>
  /// Base type for cached records: Index becomes the dictionary key, and subclasses override
  /// Serialize and Deserialize so the file methods work.
  /// </summary>
  public class BaseCacheObj
  {
    protected int mIndex;
    public BaseCacheObj() { }
    public int Index { get { return mIndex; } set { mIndex = value; } }
    public virtual void Serialize(BinaryWriter wr)
    {
      throw new NotImplementedException();
    }
    public virtual bool Deserialize(BinaryReader br)
    {
      throw new NotImplementedException();
    }
  }

  public class CacheMngr
  {
    private Dictionary<int, ICache> mCacheColl;
    /// <summary>
    /// Guards GetCache, Refresh and SetConnection; AddCache and SetRefreshMsg use the dictionary
    /// without taking it.
    /// </summary>
    private object mLocker;

    public CacheMngr()
    {
      mCacheColl = new Dictionary<int, ICache>();
      mLocker = new object();
    }
    public ICache GetCache(int cacheNdx)
    {
      // Uses CacheRefreshType.Refresh, so every plain lookup first applies any pending changes.
      return GetCache(cacheNdx, CacheRefreshType.Refresh);
    }
    /// <summary>
    /// The refresh runs inside the lock, so other callers wait while a cache reloads from the
    /// database. The enum value zero skips the refresh. An unknown index throws
    /// CacheNotExistException after the lock is released.
    /// </summary>
    public ICache GetCache(int cacheNdx, CacheRefreshType refresh)
    {
      ICache cache = null;
      lock (mLocker)
      {
        if (mCacheColl.TryGetValue(cacheNdx, out cache))
        {
          if (refresh != 0) cache.Refresh(refresh);
          return cache;
        }
      }
      throw new CacheNotExistException(string.Format("Cache object of index {0} not found!", cacheNdx));
    }
    public void Refresh()
    {
      lock (mLocker)
      {
        foreach (ICache cache in mCacheColl.Values)
          cache.Refresh(CacheRefreshType.Refresh);
      }
    }
    public void AddCache(ICache cache)
    {
      // Add throws ArgumentException when another cache already uses the same Index.
      mCacheColl.Add(cache.Index, cache);
    }
    /// <summary>
    /// Only caches that implement IMsgCache receive the message; an unknown index or any other
    /// cache type is silently ignored.
    /// </summary>
    public void SetRefreshMsg(int cacheNdx, ModTypes modType, int recID)
    {
      ICache cache = null;
      if (mCacheColl.TryGetValue(cacheNdx, out cache))
      {
        if (cache is IMsgCache) (cache as IMsgCache).AddMessage(recID, modType);
      }
    }
    /// <summary>
    /// Passes the new connection to every registered cache that implements IUseMsSql, under the
    /// manager lock.
    /// </summary>
    public void SetConnection(SqlConnection connection)
    {
      lock (mLocker)
      {
        foreach (ICache cache in mCacheColl.Values)
        {
          if (cache is IUseMsSql)
            (cache as IUseMsSql).SetConnection(connection);
        }
      }
    }
  }

  /// <summary>
  /// Instead of polling, this cache is told which records changed through AddMessage, and on
  /// Refresh it queries only those IDs.
  /// </summary>
  public class SqlMsgCache<TCacheObject> : BaseCache<TCacheObject>, IMsgCache, IUseMsSql
    where TCacheObject : class
  {
    public delegate void CacheRefresh(BaseCache<TCacheObject> cache);
    public delegate void AddRecord(TCacheObject rec);
    public delegate void ModRecord(TCacheObject rec);
    public delegate void DelRecord(int indx);
    public event CacheRefresh RefreshEvent;
    public event AddRecord AddEvent;
    public event ModRecord ModEvent;
    public event DelRecord DelEvent;
    private SqlConnection mConnection;
    /// <summary>
    /// Maps a record ID to the change waiting to be applied. Key 0 with AllRecords means a full
    /// reload is pending, and while that key is present no other IDs are queued.
    /// </summary>
    private Dictionary<int, ModTypes> mRefreshMsg;
    private string mSqlGetStr;
    /// <summary>
    /// Used unvalidated as the column name in the IN clause that BuildRefreshString appends.
    /// </summary>
    private string mIDFieldName;
    /// <summary>
    /// Guards mRefreshMsg between AddMessage callers and Refresh.
    /// </summary>
    private object mSyncRoot;

    public SqlMsgCache(int index, SqlConnection connection, string sqlGetStr, string idFieldName)
      : base(index)
    {
      if (connection == null)
        throw new ArgumentException("Reference to connection object is null");
      if (string.IsNullOrEmpty(sqlGetStr))
        throw new ArgumentException("SQL strings can't be empty.");
      mRefreshMsg = new Dictionary<int, ModTypes>();
      mConnection = connection;
      mSqlGetStr = sqlGetStr;
      mIDFieldName = idFieldName;
      mSyncRoot = new object();
    }

    /// <summary>
    /// Before the first load, or for RefreshAll, this does a full load and leaves the pending
    /// messages as they are. A pending AllRecords message does a full reload, clears the queue and
    /// raises RefreshEvent. Otherwise any queued IDs are reloaded one by one through
    /// RefreshRecords.
    /// </summary>
    public override void Refresh(CacheRefreshType refresh)
    {
      if (!mInit || refresh == CacheRefreshType.RefreshAll)
        GetAllRecords();
      else if (refresh == CacheRefreshType.Refresh)
      {
        lock (mSyncRoot)
        {
          ModTypes modType;
          if (mRefreshMsg.TryGetValue(0, out modType) && modType == ModTypes.AllRecords)
          {
            GetAllRecords();
            mRefreshMsg.Clear();
            if (RefreshEvent != null) RefreshEvent(this);
            return;
          }
        }
        // RefreshRecords takes mSyncRoot itself, so this count check runs outside the lock.
        if (mRefreshMsg.Count > 0) RefreshRecords();
      }
    }
    /// <summary>
    /// Ignored before the first load, which will read everything anyway. An index of zero or less,
    /// or AllRecords, replaces the whole queue with the single key 0 entry. Otherwise the first
    /// message for an ID wins: ModRecord and then DelRecord for ID 7 leaves ModRecord queued.
    /// </summary>
    public virtual void AddMessage(int index, ModTypes modyfi)
    {
      if (!mInit) return;
      lock (mSyncRoot)
      {
        if (modyfi == ModTypes.AllRecords || index <= 0)
        {
          mRefreshMsg.Clear();
          mRefreshMsg.Add(0, ModTypes.AllRecords);
        }
        else
        { // add message to refresh ID
          ModTypes modType;
          if (mRefreshMsg.TryGetValue(0, out modType)) return; // already exist msg for all 
          if (!mRefreshMsg.TryGetValue(index, out modType)) // if not alredy exist fo id
            mRefreshMsg.Add(index, modyfi);
        }
      }
    }
    public void SetConnection(SqlConnection connection)
    {
      if (connection == null)
        throw new ArgumentException("Reference to connection object is null");
      mConnection = connection;
    }
    protected virtual void Translate(ref TCacheObject obj, SqlDataReader rd)
    {
      throw new NotImplementedException(
        string.Format("Cache translate function not implemented for {0}.", ToString()));
    }

    /// <summary>
    /// The timestamp comes from the local clock before the query runs. The dictionary is cleared
    /// only after the reader has opened. If Translate gives two rows the same Index, Add throws,
    /// the transaction rolls back and CacheInitException is thrown, with the dictionary partly
    /// filled. mInit and the refresh time change only after the commit.
    /// </summary>
    private void GetAllRecords()
    {
      SqlTransaction trans = null;
      SqlDataReader reader = null;
      try
      {
        trans = mConnection.BeginTransaction();
        SqlCommand command = mConnection.CreateCommand();
        command.Transaction = trans;
        command.CommandText = mSqlGetStr;
        DateTime refTime = DateTime.Now;
        reader = command.ExecuteReader();
        mItemsColl.Clear();
        while (reader.Read())
        {
          TCacheObject obj = Activator.CreateInstance<TCacheObject>();
          Translate(ref obj, reader);
          BaseCacheObj cacheObj = obj as BaseCacheObj;
          mItemsColl.Add(cacheObj.Index, obj);
        }
        reader.Close();
        trans.Commit();
        mInit = true; // mark cache already refresh
        mLastRefTime = refTime;
      }
      catch (Exception ex)
      {
        if (reader != null) reader.Close();
        if (trans != null) trans.Rollback();
        Logs.Log(Logs.LogLevel.Error, ex);
        throw new CacheInitException(
          string.Format("Fail to initialize cache {0}.\r\nInternal exception msg: {1}", ToString(), ex.Message), ex);
      }
    }
    /// <summary>
    /// Column 0 of every returned row must be the int ID, and that ID must be queued. An insert is
    /// added only if it is not already cached, while a modification needs the item to be present or
    /// the refresh fails. A row for an ID queued as DelRecord falls to the default branch and
    /// throws. The queue is cleared only on success, so a failed refresh retries the same IDs on
    /// the next call; every error is rethrown as CacheInitException.
    /// </summary>
    private void RefreshRecords()
    {
      lock (mSyncRoot)
      {
        SqlTransaction trans = null;
        SqlDataReader reader = null;
        try
        {
          trans = mConnection.BeginTransaction();
          SqlCommand command = mConnection.CreateCommand();
          command.Transaction = trans;
          command.CommandText = BuildRefreshString();
          DateTime refTime = DateTime.Now;
          reader = command.ExecuteReader();
          while (reader.Read())
          {
            int ndx = reader.GetInt32(0);
            ModTypes modType;
            if (!mRefreshMsg.TryGetValue(ndx, out modType)) throw new Exception("Uknow refresh index!");
            switch (modType)
            {
              case ModTypes.InsRecord: // add record type
              case ModTypes.Cloned: // set same as add record
                if (!mItemsColl.ContainsKey(ndx))
                { // if item's not in cache collection then add it
                  TCacheObject obj = Activator.CreateInstance<TCacheObject>();
                  Translate(ref obj, reader);
                  BaseCacheObj cacheObj = obj as BaseCacheObj;
                  mItemsColl.Add(cacheObj.Index, obj);
                  if (AddEvent != null) AddEvent(obj);
                }
                break;
              case ModTypes.ModRecord: // modify
              case ModTypes.Archived: // set same as modify
              case ModTypes.Restored: // set same as modify
                TCacheObject modObj;
                if (mItemsColl.TryGetValue(ndx, out modObj))
                { //set modified values  
                  Translate(ref modObj, reader);
                  if (ModEvent != null) ModEvent(modObj);
                }
                else
                  throw new CacheRefreshException(
                    string.Format("Invalidate refresh cache data for cache {0}.", ToString()));
                break;
              default:
                throw new CacheRefreshException(string.Format("Uknow refresh type for cache {0}!", ToString()));
            } // switch
          }// while read
          reader.Close();
          trans.Commit();
          // delete all marked for deletion
          foreach (int indx in mRefreshMsg.Keys)
          {
            if (mRefreshMsg[indx] == ModTypes.DelRecord)
            {
              mItemsColl.Remove(indx);
              if (DelEvent != null) DelEvent(indx);
            }
          }
          mRefreshMsg.Clear(); // clear all refresh ids  
          mLastRefTime = refTime;
        }
        catch (Exception ex)
        {
          if (reader != null) reader.Close();
          if (trans != null) trans.Rollback();
          Logs.Log(Logs.LogLevel.Error, ex);
          throw new CacheInitException(string.Format("Fail to refresh cache {0}.\r\nInternal exception msg: {1}",
            ToString(), ex.Message), ex);
        }
      }
    }
    /// <summary>
    /// Appends an IN clause to the base query. IDs 3 and 9 with field name ID give "&lt;base&gt;
    /// WHERE ID IN (3,9)", so the base query must be able to take a WHERE clause at its end. An
    /// empty queue would give "IN ()", but Refresh only calls this when IDs are queued.
    /// </summary>
    private string BuildRefreshString()
    {
      StringBuilder query = new StringBuilder();
      query.Append(mSqlGetStr);
      query.AppendFormat(" WHERE {0} IN (", mIDFieldName);
      bool first = true;
      foreach (int id in mRefreshMsg.Keys)
      {
        if (!first)
          query.AppendFormat(",{0}", id);
        else
        {
          query.Append(id);
          first = false;
        }
      }
      query.Append(")");
      return query.ToString();
    }
    public string SqlGetString { get { return mSqlGetStr; } }
  }

  /// <summary>
  /// This cache keeps no message queue: each refresh runs mSqlRefStr with the cache index and the
  /// last refresh time, and applies every change row the query returns.
  /// </summary>
  public class SqlLogCache<TCacheObject> : BaseCache<TCacheObject>, IUseMsSql
    where TCacheObject : class
  {
    public delegate void AddRecord(TCacheObject rec);
    public delegate void ModRecord(TCacheObject rec);
    public delegate void DelRecord(int indx);
    public event AddRecord AddEvent;
    public event ModRecord ModEvent;
    public event DelRecord DelEvent;
    protected SqlConnection mConnection;
    private string mSqlSelStr;
    private string mSqlRefStr;

    public SqlLogCache(int index, SqlConnection connection, string sqlSelStr, string sqlRefStr)
      : base(index)
    {
      if (connection == null)
        throw new ArgumentException("Reference to connection object is null");
      if (string.IsNullOrEmpty(sqlRefStr) || string.IsNullOrEmpty(sqlSelStr))
        throw new ArgumentException("SQL strings can't be empty.");
      mConnection = connection;
      mSqlSelStr = sqlSelStr;
      mSqlRefStr = sqlRefStr;
    }
    /// <summary>
    /// After the first load, any refresh type other than RefreshAll or Refresh does nothing.
    /// </summary>
    public override void Refresh(CacheRefreshType refresh)
    {
      if (!mInit || refresh == CacheRefreshType.RefreshAll)
        GetAllRecords();
      else if (refresh == CacheRefreshType.Refresh)
        RefreshRecords();
    }

    #region IUseMsSql Members
    public void SetConnection(SqlConnection connection)
    {
      if (connection == null)
        throw new ArgumentException("Reference to connection object is null");
      mConnection = connection;
    }
    #endregion

    protected virtual void Translate(ref TCacheObject obj, SqlDataReader rd)
    {
      throw new NotImplementedException(
        string.Format("Cache translate function not implemented for {0}.", ToString()));
    }
    /// <summary>
    /// Hook called after a successful full load, once mInit and the refresh time have been set.
    /// </summary>
    protected virtual void OnCacheInit()
    {
    }
    private void GetAllRecords()
    {
      SqlTransaction trans = null;
      SqlDataReader reader = null;
      try
      {
        trans = mConnection.BeginTransaction();
        SqlCommand timeCmd = mConnection.CreateCommand();
        timeCmd.Transaction = trans;
        timeCmd.CommandText = "SELECT GetDate()";
        DateTime refTime = (DateTime)timeCmd.ExecuteScalar();
        SqlCommand command = mConnection.CreateCommand();
        command.Transaction = trans;
        command.CommandText = mSqlSelStr;
        reader = command.ExecuteReader();
        mItemsColl.Clear();
        while (reader.Read())
        {
          TCacheObject obj = Activator.CreateInstance<TCacheObject>();
          Translate(ref obj, reader);
          BaseCacheObj cacheObj = obj as BaseCacheObj;
          mItemsColl.Add(cacheObj.Index, obj);
        }
        reader.Close();
        trans.Commit();
        mInit = true; // mark cache already refresh
        mLastRefTime = refTime;
        OnCacheInit();
      }
      catch (Exception ex)
      {
        if (reader != null) reader.Close();
        if (trans != null) trans.Rollback();
        Logs.Log(Logs.LogLevel.Error, ex);
        Logs.Log(Logs.LogLevel.Debug, mSqlSelStr);
        throw new CacheInitException(
          string.Format("Fail to refresh cache {0}.\r\nInternal exception msg: {1}", ToString(), ex.Message), ex);
      }
    }
    /// <summary>
    /// Applies the change rows in order. Unlike SqlMsgCache, a modification for a record that is
    /// not cached adds it, without raising AddEvent. The refresh time moves forward only after the
    /// commit, so a failure repeats the same time window, although dictionary changes made before
    /// the error stay.
    /// </summary>
    private void RefreshRecords()
    {
      SqlTransaction trans = null;
      SqlDataReader reader = null;
      try
      {
        trans = mConnection.BeginTransaction();
        SqlCommand timeCmd = mConnection.CreateCommand();
        timeCmd.Transaction = trans;
        timeCmd.CommandText = "SELECT GetDate()";
        DateTime refTime = (DateTime)timeCmd.ExecuteScalar();
        SqlCommand command = mConnection.CreateCommand();
        command.Transaction = trans;
        command.CommandText = mSqlRefStr;
        // mSqlRefStr must use exactly the parameter names @cacheID and @refTime.
        command.Parameters.Add("@cacheID", SqlDbType.Int).Value = Index;
        command.Parameters.Add("@refTime", SqlDbType.DateTime).Value = mLastRefTime;
        command.Prepare();
        reader = command.ExecuteReader();
        while (reader.Read())
        {
          int ndx = reader.GetInt32(0);
          // GetInt16 requires column 1 to be a smallint that holds a ModTypes value; unknown
          // values reach the default branch.
          ModTypes modType = (ModTypes)reader.GetInt16(1);
          switch (modType)
          {
            case ModTypes.InsRecord: // add record type
            case ModTypes.Cloned: // set same as add record
              if (!mItemsColl.ContainsKey(ndx))
              { // if item's not in cache collection then add it
                TCacheObject obj = Activator.CreateInstance<TCacheObject>();
                Translate(ref obj, reader);
                BaseCacheObj cacheObj = obj as BaseCacheObj;
                mItemsColl.Add(cacheObj.Index, obj);
                if (AddEvent != null) AddEvent(obj);
              }
              break;
            case ModTypes.ModRecord: // modify
            case ModTypes.Archived: // set same as modify
            case ModTypes.Restored: // set same as modify
              TCacheObject modObj;
              if (mItemsColl.TryGetValue(ndx, out modObj))
              { //set modified values  
                Translate(ref modObj, reader);
                if (ModEvent != null) ModEvent(modObj);
              }
              else
              { // item not in cache collection, add it
                modObj = Activator.CreateInstance<TCacheObject>();
                Translate(ref modObj, reader);
                BaseCacheObj cacheObj = modObj as BaseCacheObj;
                mItemsColl.Add(cacheObj.Index, modObj);
              }
              break;
            case ModTypes.DelRecord:
              mItemsColl.Remove(ndx);
              if (DelEvent != null) DelEvent(ndx);
              break;
            default:
              throw new CacheRefreshException(string.Format("Uknow refresh type for cache {0}!", ToString()));
          } // switch
        }// while read
        reader.Close();
        trans.Commit();
        mLastRefTime = refTime;
      }
      catch (Exception ex)
      {
        if (reader != null) reader.Close();
        if (trans != null) trans.Rollback();
        Logs.Log(Logs.LogLevel.Error, ex);
        Logs.Log(Logs.LogLevel.Debug, mSqlRefStr);
        throw new CacheRefreshException(string.Format("Fail to refresh cache {0}.\r\nInternal exception msg: {1}",
          ToString(), ex.Message), ex);
      }
    }
    public string SqlInitString { get { return mSqlSelStr; } }
    public string SqlRefreshString { get { return mSqlRefStr; } }
  }

  /// <summary>
  /// An X and Y pair used as a value key. Equals casts its argument to CacheTile, so it must be
  /// called with one.
  /// </summary>
  public class CacheTile
  {
    private int mX;
    private int mY;
    public CacheTile(int x, int y)
    {
      mX = x; mY = y;
    }
    public CacheTile()
    {
      mX = 0; mY = 0;
    }
    public int X
    {
      get { return mX; }
      set { mX = value; }
    }
    public int Y
    {
      get { return mY; }
      set { mY = value; }
    }
    public override bool Equals(object obj)
    {
      CacheTile tile = (CacheTile)obj;
      if (mX != tile.X) return false;
      if (mY != tile.Y) return false;
      return true;
    }
    /// <summary>
    /// XOR keeps equal tiles on equal hashes, but mirrored pairs collide: (1,2) and (2,1) both give
    /// 3.
    /// </summary>
    public override int GetHashCode()
    {
      return mX ^ mY;
    }
    /// <summary>
    /// Splits at the first 'x', so "12x34" gives X 12 and Y 34. No 'x', or an 'x' at the start,
    /// returns false with nothing changed. Any text after the second number, such as "12x34.png",
    /// makes the conversion fail. If only the Y part fails, as with "5xab", X has already been set
    /// to 5 when false is returned.
    /// </summary>
    public bool SetTile(string fName)
    {
      int indx = fName.IndexOf('x');
      if (indx <= 0) return false;
      string sx = fName.Substring(0, indx);
      string sy = fName.Substring(indx + 1, fName.Length - (indx + 1));
      try
      {
        mX = Convert.ToInt32(sx);
        mY = Convert.ToInt32(sy);
      }
      catch
      {
        return false;
      }
      return true;
    }
  }
  /// <summary>
  /// Plain holder for a tile's file name and two long time values, with no logic of its own.
  /// </summary>
  public class TileDesc
  {
    public string FileName;
    public long LastUse;
    public long CreateTime;
    public TileDesc() { }
  }
  /// <summary>
  /// Groups a zoom value, a tile and its descriptor into one plain record.
  /// </summary>
  class TileFree
  {
    public int Zoom;
    public CacheTile Tile;
    public TileDesc Desc;
    public TileFree() { }
  }
}

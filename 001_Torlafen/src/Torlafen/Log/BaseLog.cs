using System;
using System.Collections.Generic;

namespace Torlafen.Log
{
    /// <summary>
    /// Базовый класс для протоколирования.
    /// Реализует интерфейс ILogBase, позволяет протоколировать
    /// на несколько потоков вывода одновременно.
    /// </summary>
    abstract public class BaseLog : ILogBase
    {
        //-------------------------
        #region    Конструктор
        //-------------------------

        public BaseLog()            
        {
            // The stream list starts empty, so WriteToAll returns false until a stream is added.
            mLogStreams  = new List<ILogStream>();
            mCurrLevel   = LogLevel.Trace;
            mTimeFormat  = "yyyy-MM-dd HH:mm:ss";
            Locker       = new object();
        }
    
        //-------------------------
        #endregion 
        //region    Конструктор

        //-------------------------
        #region Общие свойства
        //-------------------------

        public LogLevel CurrentLogLevel
        {
            get { return mCurrLevel; }
            set { mCurrLevel = value; }
        }
        //-------------------------

        public string TimeFormat
        {
            get { return mTimeFormat; }
            set { mTimeFormat = value; }
        }
        //-------------------------

        #endregion  
        //endregion Общие свойства

        //-------------------------
        #region Методы протоколирования
        //-------------------------

        public virtual bool Log(LogLevel level, String message)
        {
            // Every Log overload throws here, so a derived class must override each overload it is
            // called with.
            throw new NotImplementedException("This method is not implemented");
        }

        public virtual bool Log(LogLevel level, String message, byte[] buff)
        {
            throw new NotImplementedException("This method is not implemented");
        }

        public virtual bool Log(LogLevel level, String msgFormat, params Object[] args)
        {
            throw new NotImplementedException("This method is not implemented");
        }

        public virtual bool Log(LogLevel level, Exception exp)
        {
            throw new NotImplementedException("This method is not implemented");
        }

        public virtual bool Log(LogLevel level, Exception exp, string message)
        {
            throw new NotImplementedException("This method is not implemented");
        }

        #endregion 
        //endregion    Методы протоколирования

        //-------------------------
        #region Общие методы
        //-------------------------

        protected virtual void OnStreamMsg(ILogStream sender, MsgType msg)
        {   
        }
        /// <summary>
        /// Репликация протоколирования.
        /// Протоколируемая строка выводится во все добавленные протоколирующие потоки.
        /// </summary>
        /// <param name="message">Сообщение для протоколирования</param>
        /// <returns></returns>
        protected bool WriteToAll(ref string message)
        {
            // With no streams, returning false tells the caller the message was written nowhere.
            if (mLogStreams.Count == 0)
                return false;

            // message is passed by ref, so a change made by one stream is seen by the streams
            // after it, in the order they were added.
            foreach (ILogStream curStream in mLogStreams)
            {
                curStream.WriteMessage(ref message);
            }
            return true;
        }

        /// <summary>
        /// Добавление файлового потока <see cref="AutoCutFileStream"/> в список потоков вывода.
        /// </summary>
        /// <param name="namePrefWithPath">Имя файла + префикс</param>
        /// <param name="extension">Расширение</param>
        /// <returns>Ссылка на созданный поток <see cref="AutoCutFileStream"/></returns>
        public AutoCutFileStream AddACFileStream(string namePrefWithPath, string extension)
        {
            AutoCutFileStream retStream = new AutoCutFileStream(namePrefWithPath, extension);
            AddStream(retStream);
            return retStream;            
        }

        /// <summary>
        /// Добавление файлового потока <see cref="ContinuousFileStream"/> в список потоков вывода.
        /// </summary>
        /// <param name="nameWithPath">Полное имя файла</param>
        /// <returns>Ссылка на созданный поток <see cref="ContinuousFileStream"/></returns>
        public ContinuousFileStream AddConFileStream(string nameWithPath)
        {
            ContinuousFileStream retStream = new ContinuousFileStream(nameWithPath);
            AddStream(retStream);
            return retStream;
        }

        /// <summary>
        /// Добавление потока в список потоков вывода.
        /// </summary>
        /// <param name="stream">Поток вывода</param>
        public void AddStream(ILogStream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // Duplicates are not filtered; a stream added twice receives every message twice.
            mLogStreams.Add(stream);
            // Streams report back through OnStreamMsg, which does nothing unless a derived class
            // overrides it.
            stream.AddMsgDelegate(OnStreamMsg);
        }

        /// <summary>
        /// Удаление потока из списка потоков вывода.
        /// </summary>
        /// <param name="stream">Поток вывода</param>
        public void RemoveStream(ILogStream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // Removes only the first occurrence; removing a stream that is not in the list does
            // nothing.
            mLogStreams.Remove(stream);
        }

        /// <summary>
        /// Освобождение захваченных ресурсов.
        /// Закрывает все добавленные протоколирующие потоки.
        /// </summary>
        public void Dispose()
        {
            // The log owns every added stream, including those passed to AddStream: each is
            // disposed here. The list is then emptied, so later writes return false.
            foreach (ILogStream curStream in mLogStreams)
                curStream.Dispose();
            mLogStreams.Clear();
        }


        #endregion
        //endregion Общие методы
        //-------------------------
        #region Приватные данные
        //-------------------------

        protected string mTimeFormat;
        protected LogLevel mCurrLevel;
        private List<ILogStream> mLogStreams;
        protected object Locker;

        #endregion
        //endregion Приватные данные
    }
}

/*
 * Keeps a static registry keyed by observer ID and builds hand-written JSON snapshots of the
 * registered observers. Observer constructors call Add, and the factory methods here create list
 * and object observers. One lock guards the dictionary for both registering and reading.
 * GetObserversState wraps each observer's fragment in an "observators" array. The private
 * GetObserverState writes ID, name, type number and owner, plus a value or a list summary
 * depending on the type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FentaTo.Log;

namespace FentaTo.Observer
{
    public class ObserverManager
    {
        private static Object Locker = new Object();
        private static Dictionary<int, IObserver> Observers = new Dictionary<int, IObserver>();


        //-- Add
        internal static void Add(IObserver observer)
        {
            lock (Locker)
            {
                // A repeated ID replaces the older observer, which then no longer appears in any
                // state output.
                if (Observers.ContainsKey(observer.ID))
                    Observers[observer.ID] = observer;
                else
                    Observers.Add(observer.ID, observer);
            }
        }




        //-- CreateListWithObserver - Создать список и поместить под наблюдение
        public static List<T> CreateListWithObserver<T>(int id, string name, int owner)
        {
            ListObserver<T> observer = new ListObserver<T>(id, name, owner);
            // The constructor has already registered this observer, so this Add finds the same ID
            // and overwrites the entry with the same object.
            ObserverManager.Add(observer);
            // The caller gets the watched list itself, so the items it adds are what ObjectCount
            // later reports.
            return observer.List;
        }



        //-- AddObjectObserver - добавить объект под наблюдение
        public static void AddObjectObserver(Object obj, int id, string name, int owner)
        {
            ObjectObserver observer = new ObjectObserver(id, name, owner);
            // The observer stays reachable only through the registry, where it was placed before
            // Value is set here.
            observer.Value = obj;
        }



        //-- GetObserversState - получить состояние всех наблюдателей
        public static String GetObserversState()
        {
            StringBuilder stb = new StringBuilder();
            stb.Append("{\"observators\":[");
            lock (Locker)
            {
                int i = 0;
                foreach (IObserver observer in ObserverManager.Observers.Values)
                {
                    if (i > 0)
                        stb.Append(",");
                    stb.Append(ObserverManager.GetObserverState(observer));
                    i++;
                }
                stb.Append("]}");
            }
            return stb.ToString();
        }


        //-- GetObserverState - получить состояние наблюдателя по ID
        public static String GetObserverState(int id)
        {
            lock (Locker)
            {
                IObserver observer;
                if (ObserverManager.Observers.TryGetValue(id, out observer))
                    return ObserverManager.GetObserverState(observer);
                // An unknown ID gives null rather than a JSON error object.
                return null;
            }
        }



        //-- GetObserverState - получить состояние наблюдателя
        private static String GetObserverState(IObserver o)
        {
            try
            {
                StringBuilder stb = new StringBuilder();
                stb.Append("{");
                stb.AppendFormat("\"ID\":{0}", o.ID);
                stb.AppendFormat(",\"Name\":\"{0}\"", o.Name);
                // Type is written as its enum number: Object gives 0, Variable 1 and List 2.
                stb.AppendFormat(",\"Type\":{0}", ((int)o.Type).ToString("D"));
                stb.AppendFormat(",\"Owner\":{0}", o.Owner.ToString());
                // Object observers match no case, so only the common fields are written for them.
                switch (o.Type)
                {
                    case ObserverTypes.Variable: // - переменная
                        // o.ToString is the Observer override, giving the value's text or the type
                        // name when the value is null.
                        stb.AppendFormat(",\"Value\":\"{0}\"", o.ToString());
                        break;

                    case ObserverTypes.List: // - список
                        IListObserver lobs = o as IListObserver;
                        if (lobs != null)
                        {
                            stb.Append(",\"List\":{");
                            stb.AppendFormat("\"ItemCount\":{0}", lobs.ObjectCount);
                            stb.AppendFormat(",\"ObjectType\":\"{0}\"", lobs.TypeOfObject);
                            stb.Append("}");
                        }
                        break;
                }
                stb.Append("}");
              
                return stb.ToString();
            }
            catch (Exception e)
            {
                Logs.Log(Logs.LogLevel.Trace, e);
                // An exception while rendering yields an error object in place of this observer,
                // so one failing observer does not break the whole array.
                return String.Format("{{\"Error\":\"{0}\"}}", e.Message);
            }
        }

    }
}

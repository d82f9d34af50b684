/*
 * Observers wrap a watched value, list or object under an ID, name and owner. Each one registers
 * itself with ObserverManager from the base constructor, so creating an observer is enough to have
 * it reported. The Type property tells ObserverManager how to render each observer: Variable for
 * the base class, List for ListObserver and Object for ObjectObserver. Subclass constructors
 * overwrite Type after the base constructor has registered the instance. Because the registry
 * holds that same object, it sees the final Type.
 */
using System;
using System.Collections.Generic;
using FentaTo.Log;


namespace FentaTo.Observer
{
    // Тип обозреваемой сущности
    public enum ObserverTypes
    {
        Object,       // Object
        Variable,     // Variable
        List,         // List
    }



    public class Observer<T> : IObserver
    {
        private T _T;

        //-- Value
        public T Value
        {
            get
            {
                return _T;
            }
            set
            {
                _T = value;
            }
        }

        //-- Name
        public string Name { get; private set; }

        //-- ID
        public int ID { get; private set; }

        //-- Owner
        public int Owner { get; private set; }

        //-- Type
        public ObserverTypes Type { get; protected set; }


        public Observer(int id, string name, int owner)
		{
            ID = id;
            Name = name;
            Owner = owner;
            Type = ObserverTypes.Variable;
            // Registration runs before any subclass constructor body. An observer whose ID is
            // already registered replaces the earlier one.
            ObserverManager.Add(this);
        }


        // ToString
        public override string ToString()
        {
            // With no value set, this falls back to Object.ToString, which gives the type name.
            return (_T == null) ? base.ToString() : _T.ToString();
        }
    }






    // Обозреватель для списка сущностей
    class ListObserver<T> : Observer<T>, IListObserver
    {
        public List<T> List;


        public ListObserver(int id, string name, int owner) : base(id, name, owner)
        {
            this.List = new List<T>();
            this.Type = ObserverTypes.List;
        }

        //-- ObjectCount
        public int ObjectCount
        {
            get
            {
                return this.List.Count;
            }
        }

        //-- TypeOfObject
        public String TypeOfObject
        {
            get
            {
                return typeof(T).ToString();
            }
        }

        //-- GetObject
        public Object GetObject(int index)
        {
            // Only an index past the end yields null. A negative index reaches the List indexer,
            // which throws.
            if (index >= this.List.Count)
                return null;
            return this.List[index];
        }
    }





    // Обозреватель для конкретного объекта
    class ObjectObserver : Observer<Object>
    {
        public ObjectObserver(int id, string name, int owner) : base(id, name, owner)
        {
            this.Type = ObserverTypes.Object;
        }
   }
}

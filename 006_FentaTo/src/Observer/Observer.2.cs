using System;
using System.Collections.Generic;
using System.Threading;
using FentaTo.Reflection;

namespace FentaTo.Observer
{
    public interface IObserver
    {
        string Name { get; }
        int ID { get; }
        int Owner { get; }
        ObserverTypes Type { get; }
    }

    public enum ObserverTypes { Variable, List, Queue, Thread, Object }

    interface IListObserver
    {
        int ObjectCount { get; }

        string TypeOfObject { get; }

        object GetObject(int index);
    }
}

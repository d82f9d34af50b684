/*
 * Declares an observer's identity (name, ID, owner and type) and an internal contract for indexed
 * access to a list of objects.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace FentaTo.Observer
{
    public interface IObserver
    {
        string Name { get; }
        int ID { get; }
        int Owner { get; }
        ObserverTypes Type { get; }
    }

    interface IListObserver
    {
        int ObjectCount { get; }

        string TypeOfObject { get; }

        object GetObject(int index);
    }
}

/*
 * Blocking thread-safe queue. The semaphore counts queued items, so Receive waits until Post has
 * enqueued one. Post releases only after enqueuing, so a woken receiver always finds an item.
 */
using System.Collections.Generic;
using System.Threading;

namespace FentaTo
{
    class BufferBlock<T>
    {
        Semaphore _pool = new Semaphore(0, int.MaxValue);
        volatile Queue<T> _queue = new Queue<T>();

        public BufferBlock() 
        { }

        public void Post(T element)
        {
            lock (_queue)
            {
                _queue.Enqueue(element);
            }
            _pool.Release();
        }

        public T Receive()
        {
            _pool.WaitOne();
            T result;
            lock (_queue)
            {
                result = _queue.Dequeue();
            }
            return result;
        }
    }
}

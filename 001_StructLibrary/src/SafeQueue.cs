/*
 * Wraps a Queue<V> behind a lock on the queue itself, so several threads can enqueue, dequeue and
 * copy it. TryDequeue returns false and leaves value unchanged when the queue is empty.
 */
using System.Collections.Generic;

namespace StructLibrary
{
    class SafeQueue<V>
    {
        public bool TryDequeue(ref V value)
        {
            lock (qu)
            {
                if (qu.Count > 0)
                {
                    value = qu.Dequeue();
                    return true;
                }
            }
            return false;
        }
        public void Enqueue(V value)
        {
            lock (qu)
            {
                qu.Enqueue(value);
            }
        }
        public List<V> ToList() {
            lock (qu)
            {
                return new List<V>(qu);
            }
        }
        Queue<V> qu = new Queue<V>();
    }
}

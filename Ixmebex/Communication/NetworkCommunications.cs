using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Ixmebex.HubHelper;

using ns;

namespace Ixmebex.Communication
{
    /// <summary>
    /// Represents a pool of reusable SocketAsyncEventArgs objects.
    /// </summary>
    internal class SocketAsyncEventArgsPool
    {
        /// <summary>
        /// A stack, so the most recently returned args are handed out first. Access is guarded by
        /// locking m_pool.
        /// </summary>
        Stack<SocketAsyncEventArgs> m_pool;

        // Initializes the object pool to the specified size
        // The "capacity" parameter is the maximum number of
        // SocketAsyncEventArgs objects the pool can hold
        public SocketAsyncEventArgsPool(int capacity)
        {
            // The capacity only presizes the stack. Push keeps accepting items beyond it.
            m_pool = new Stack<SocketAsyncEventArgs>(capacity);
        }

        // Add a SocketAsyncEventArg instance to the pool
        //
        // The "item" parameter is the SocketAsyncEventArgs instance 
        // to add to the pool
        public void Push(SocketAsyncEventArgs item)
        {

            if (item == null)
            {
                throw new ArgumentNullException("Items added to a SocketAsyncEventArgsPool cannot be null");
            }

            lock (m_pool)
            {
                m_pool.Push(item);
            }

        }

        // Removes a SocketAsyncEventArgs instance from the pool
        // and returns the object removed from the pool
        public SocketAsyncEventArgs Pop()
        {
            // Pop on an empty pool throws InvalidOperationException from Stack, so callers must
            // check Count first.
            lock (m_pool)
            {
                return m_pool.Pop();
            }
        }

        // The number of SocketAsyncEventArgs instances in the pool
        public Int32 Count { get { return m_pool.Count; } }
    }

    /// <summary>
    /// Token holding the socket associated with an asynchronous socket operation.
    /// </summary>
    internal class AsyncUserToken
    {
         /// <summary>
         /// The socket the pending asynchronous operation belongs to.
         /// </summary>
         public Socket m_Socket;

         public AsyncUserToken(){ }
   }
}

/*
 * Keeps a list of handlers for each type and calls them in registration order. A handler is called
 * only for objects whose runtime type is exactly the registered type, so a base class or interface
 * does not match. Registration and lookup share one lock on the dictionary. Handlers run outside
 * that lock. When a handler throws, the exception goes to OnException, or to the file log if
 * nobody has subscribed, and the handlers after it still run.
 */
using System;
using System.Collections.Generic;

namespace AsyncSocket
{
    /// <summary>
    /// Hands received objects to the handlers registered for their exact type; objects without a handler are dropped.
    /// </summary>
    public class ObjectDispatcher
    {
        private readonly Dictionary<Type, List<MessageHandleAbs>> handles = new Dictionary<Type, List<MessageHandleAbs>>();

        public event Action<Exception, SocketConnection, object, PacketHeader, byte[]> OnException;

        public void RegisterObject<T>(OnReceiveMessageDel<T> del, bool callAsync)
        {
            lock (handles)
            {
                List<MessageHandleAbs> list;
                if (!handles.TryGetValue(typeof(T), out list))
                    handles[typeof(T)] = list = new List<MessageHandleAbs>();
                list.Add(new MessageHandle<T>(del, callAsync));
            }
        }

        public void DispatchObject(SocketConnection sockconn, object obj, PacketHeader header, byte[] data)
        {
            MessageHandleAbs[] list;
            lock (handles)
            {
                List<MessageHandleAbs> found;
                if (obj == null || !handles.TryGetValue(obj.GetType(), out found))
                    return;
                // The handlers are copied under the lock, so handlers registered during this
                // dispatch do not join this pass and iteration cannot race with Add.
                list = found.ToArray();
            }
            foreach (MessageHandleAbs h in list)
            {
                try
                {
                    h.Call(sockconn, obj, header, data);
                }
                catch (Exception ex)
                {
                    if (OnException != null)
                        OnException(ex, sockconn, obj, header, data);
                    else
                        FileLogLib.FileLog.Error(ex.ToString());
                }
            }
        }
    }
}

/*
 * Keeps a static list of handlers for each message name, which lasts across scene loads. Listeners
 * register and unregister by name, and DispatchMessage calls them in the order they were added. A
 * handler added during a dispatch first runs on the next one.
 */
using System.Collections.Generic;

// 消息中心：按消息名注册、移除、派发
public static class MessageCenter
{
    public delegate void MsgHandler(MessageEntity msgEntity);

    private static Dictionary<string, List<MsgHandler>> _handlers = new Dictionary<string, List<MsgHandler>>();

    public static void AddMsgListener(string name, MsgHandler handler)
    {
        List<MsgHandler> list;
        if (!_handlers.TryGetValue(name, out list))
        {
            list = new List<MsgHandler>();
            _handlers.Add(name, list);
        }
        // Adding the same handler twice makes it run twice on each dispatch.
        list.Add(handler);
    }

    public static void RemoveMsgListener(string name, MsgHandler handler)
    {
        List<MsgHandler> list;
        if (_handlers.TryGetValue(name, out list))
        {
            // Each call removes only one registration.
            list.Remove(handler);
        }
    }

    public static void DispatchMessage(string name, MessageEntity msgEntity = null)
    {
        List<MsgHandler> list;
        if (!_handlers.TryGetValue(name, out list))
        {
            // A message that nobody listens to is ignored.
            return;
        }
        //遍历副本，回调里可以移除监听；已被移除的不再调用
        foreach (MsgHandler handler in list.ToArray())
        {
            if (list.Contains(handler))
            {
                handler(msgEntity);
            }
        }
    }
}

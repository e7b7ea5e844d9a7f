using System;
using System.Collections.Generic;

/// <summary>
/// Messages by name between the parts of the game: every listener added under a name gets each
/// MessageEntity dispatched under it, in the order the listeners were added. A name without
/// listeners is ignored.
/// </summary>
public static class MessageCenter
{
    private static readonly Dictionary<string, Action<MessageEntity>> _listeners = new Dictionary<string, Action<MessageEntity>>();

    public static void AddMsgListener(string name, Action<MessageEntity> listener)
    {
        Action<MessageEntity> current;
        _listeners.TryGetValue(name, out current);
        _listeners[name] = current + listener;
    }

    public static void RemoveMsgListener(string name, Action<MessageEntity> listener)
    {
        Action<MessageEntity> current;
        if (_listeners.TryGetValue(name, out current))
        {
            current -= listener;
            if (current == null)
                _listeners.Remove(name);
            else
                _listeners[name] = current;
        }
    }

    public static void DispatchMessage(string name, MessageEntity me)
    {
        Action<MessageEntity> current;
        // The listeners are read before the call, so one that removes itself does not change this
        // dispatch.
        if (_listeners.TryGetValue(name, out current))
        {
            current(me);
        }
    }
}

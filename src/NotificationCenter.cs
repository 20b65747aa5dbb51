/*
 * Keeps one lazily created center that maps each notification name to a list of observer
 * components. PostNotification wraps the sender, name and data in a Notification and calls
 * SendMessage on each observer, using the notification name as the method name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a named notification to the objects of every observer of that name.
/// </summary>
public class NotificationCenter
{
    public class Notification
    {
        public Component sender;
        public string name;
        public Hashtable data;

        public Notification(Component sender, string name, Hashtable data)
        {
            this.sender = sender;
            this.name = name;
            this.data = data;
        }
    }

    static NotificationCenter defaultCenter;
    readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
            {
                defaultCenter = new NotificationCenter();
            }
            return defaultCenter;
        }
    }

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
        {
            observers[name] = new List<Component>();
        }
        // Nothing checks for duplicates, so an observer added twice under one name gets each
        // posting twice.
        observers[name].Add(observer);
    }

    /// <summary>
    /// Destroyed observers are dropped.
    /// </summary>
    public void PostNotification(Component sender, string name, Hashtable data = null)
    {
        List<Component> list;
        if (!observers.TryGetValue(name, out list))
        {
            // Posting a name that no observer ever registered does nothing.
            return;
        }
        // Unity's overloaded == reports destroyed components as null, so they are pruned from the
        // list here.
        list.RemoveAll(o => o == null);
        Notification note = new Notification(sender, name, data);
        // The loop runs over a copy, so a handler that adds observers for this name cannot break
        // the enumeration.
        foreach (Component observer in list.ToArray())
        {
            observer.SendMessage(name, note);
        }
    }
}

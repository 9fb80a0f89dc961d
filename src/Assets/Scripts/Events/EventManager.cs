using System;

namespace Assets.Scripts.Events
{
    /// <summary>
    /// The game's event hub: one instance for the whole run, there before any script starts and
    /// kept through every scene load.
    /// </summary>
    public class EventManager
    {
        public static EventManager Instance { get; } = new EventManager();

        public event EventHandler<ValueEventArgs<int>> OnGivePoints;
        public event EventHandler<ValueEventArgs<string>> OnObjectDestroyed;
        public event EventHandler<MessageEventArgs> OnSayMessage;
        public event EventHandler<MessageEventArgs> OnSayNarative;

        public void GivePoints(object sender, ValueEventArgs<int> e)
        {
            OnGivePoints?.Invoke(sender, e);
        }

        public void ObjectDestroyed(object sender, ValueEventArgs<string> e)
        {
            OnObjectDestroyed?.Invoke(sender, e);
        }

        public void SayMessage(object sender, MessageEventArgs e)
        {
            OnSayMessage?.Invoke(sender, e);
        }

        public void SayNarative(object sender, MessageEventArgs e)
        {
            OnSayNarative?.Invoke(sender, e);
        }

        /// <summary>
        /// Drops every subscriber, so that the objects of a scene being left hear nothing more.
        /// </summary>
        public void ClearAllHandlers()
        {
            OnGivePoints = null;
            OnObjectDestroyed = null;
            OnSayMessage = null;
            OnSayNarative = null;
        }
    }
}

namespace Assets.Scripts.Events
{
    /// <summary>
    /// Carries one value with an event, such as the points of a pickup or the id of a destroyed
    /// object.
    /// </summary>
    public class ValueEventArgs<T> : System.EventArgs
    {
        public T Value { get; set; }

        public ValueEventArgs(T value)
        {
            Value = value;
        }
    }
}

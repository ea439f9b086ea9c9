namespace Beldetor.Base.Utils {

    /// <summary>
    /// Defines event data for use typed events.
    /// </summary>
    /// <remarks>
    /// <para>If you need an event with a custom event data argument it is flexible to define this argument as a <see cref="Beldetor.Base.Utils.GenericEventArgs`1"/>. The type of the event data is definable by the type argument.</para>
    /// </remarks>
    /// <typeparam name="T">The type argument. It defines the type of the event data</typeparam>
    /// <example>
    /// <para>This is an example for firing an event that passes an instance of a  <see cref="System.Collections.Generic.List`1">List&lt;String&gt;</see> as the event data argument using the <see cref="Beldetor.Base.Utils.GenericEventArgs`1">GenericEventArgs&lt;List&lt;String&gt;&gt;</see>.</para>
    /// <code>
    /// public class MyClass
    /// {
    ///   public delegate void TypedEventHandler(object sender, GenericEventArgs&lt;List&lt;String&gt;&gt; e);
    ///   public event TypedEventHandler TypedEvent;
    ///   
    ///   public void FireTypedEvent ()
    ///   {
    ///     // Fire the event and pass an instance of of List&lt;String&gt; 
    ///     List&lt;String&gt; content = new List&lt;String&gt;();
    ///     content.Add("Test");
    ///     TypedEvent(this, new GenericEventArgs&lt;List&lt;String&gt;&gt;(content));
    ///   }
    /// }
    /// </code>
    /// </example>
    public class GenericEventArgs<T> : System.EventArgs {

        /// <summary>
        /// Set only in the constructor. For reference types the property returns the same object,
        /// not a copy.
        /// </summary>
        private T value;

        /// <summary>
        /// Gets the event data value of the typed event argument.
        /// </summary>
        public T Value {
            get { return value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Beldetor.Base.Utils.GenericEventArgs`1"/> class.
        /// </summary>
        /// <param name="value">The event data value.</param>
        public GenericEventArgs(T value) {
            // Null is accepted for reference types.
            this.value = value;
        }
    }
}

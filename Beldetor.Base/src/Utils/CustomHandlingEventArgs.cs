namespace Beldetor.Base.Utils {

    /// <summary>
    /// Defines event data for events that support custom handling of the event. The custom handler can be any kind of external class and typically is used to handle the event synchronously on the main thread.
    /// </summary>
    /// <typeparam name="T">The class of the object that is processed in the event.</typeparam>
    /// <remarks>
    /// <para>Because of not all threads support synchronous event handling, any event-listener can inform the event firing class that this colsed class can synchronously handle the event using the <see cref="ICustomEventHandler{T}">ICustomEventHandler</see> interface.</para>
    /// <para>If a classes is registered as custom event handler event instances of this class are passed as event data argument to the event handler.</para>
    /// <para>If a custom event handler is defined within a listener the listener must on the one hand return <c>true</c> when asked by the sender via the interface <see cref="ICustomEventHandler{T}.CanHandleEventSynchronously">CanHandleEventSynchronously</see> and on the other hand it must set the the <see cref="CustomHandlingEventArgs`1.Handled">Handled</see> property to <c>true</c> when called via the event.</para>
    /// <para><note type="caution">The method <see cref="ICustomEventHandler{T}.CanHandleEventSynchronously">CanHandleEventSynchronously</see> and the event itself usually are handled in an different way. As example, the method could check if a shared form instance could handle the events synchronously, the event itself performs reinvokes on its GUI thread.</note></para>
    /// </remarks>
    /// <example>
    /// <code>
    /// public class RefreshEntityCache : ICustomEventHandler&lt;GenericPair&lt;Type,object&gt;&gt; {
    ///
    ///   private EntityCache cache;
    ///
    ///   public bool CanHandleEventSynchronously(GenericPair&lt;Type, object&gt; data) {
    ///     return (data.Value1 == typeof(BusinessRule));
    ///   }
    ///
    ///   public void EntitySelected(object sender, CustomHandlingEventArgs&lt;GenericPair&lt;Type, object&gt;&gt; e) {
    ///     if (e.Data.Value1 == typeof(BusinessRule)) {
    ///       cache.Refresh(e.Data.Value2);
    ///       e.Handled = true;
    ///     }
    ///   }
    /// }
    /// </code>
    /// </example>
    public class CustomHandlingEventArgs<T> : System.EventArgs {

        /// <summary>
        /// Set by the sender when it creates the args. Listeners can read it but not change it.
        /// </summary>
        private bool canHandle;

        /// <summary>
        /// Starts false. A listener that handles the event synchronously must set it to true so the
        /// sender knows it was processed.
        /// </summary>
        private bool handled;

        private T data;

        /// <summary>
        /// Gets a value indicating whether this instance can handle the event.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can handle the event; otherwise, <c>false</c>.
        /// </value>
        public bool CanHandle {
            get { return canHandle; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Beldetor.Base.Utils.CustomHandlingEventArgs`1">CustomHandlingEventArgs</see> instance is handled.
        /// </summary>
        /// <value><c>true</c> if handled; otherwise, <c>false</c>.</value>
        public bool Handled {
            get { return handled; }
            set { handled = value; }
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        public T Data {
            get { return data; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Beldetor.Base.Utils.CustomHandlingEventArgs`1">CustomHandlingEventArgs</see> class.
        /// </summary>
        /// <param name="canHandle"><c>true</c> if a custom event handler can handle the event; otherwise <c>false</c>.</param>
        /// <param name="data">The data if the event.</param>
        public CustomHandlingEventArgs(bool canHandle, T data) {
            // Data is fixed at construction, and only Handled can change during dispatch.
            this.canHandle = canHandle;
            this.data = data;
        }
    }
}

namespace peldador.Analytics {
    /// <summary>
    /// An event that carries only a name; just EventName is forwarded.
    /// </summary>
    public abstract class BaseAnalyticsEvent {
        public abstract string EventName { get; }
    }
}

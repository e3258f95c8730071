/*
 * Passes application events to every listener subscribed to the static EventSent. An optional hint
 * travels with each event, such as an NZCBaseSEventHint that wraps the changed measurement.
 */
using System;

namespace Melbelor.ZAF.Base.Service
{
    public delegate void DebugLogFunction(string strLine);

    public enum ApplicationEvent
    {
        SubjectsAdded,
        SubjectsDeleted,
        MeasurementAdded,
        MeasurementDeleted,
        MeasurementUpdated
    }

    public class NZCBaseSEventHint<T>
    {
        private T m_value;

        public NZCBaseSEventHint(T value)
        {
            m_value = value;
        }

        public T Value
        {
            get
            {
                return m_value;
            }
        }
    }

    public static class EventMediator
    {
        // the host's listeners subscribe here:
        public static event Action<ApplicationEvent, object> EventSent;

        public static void Send(ApplicationEvent applicationEvent)
        {
            Send(applicationEvent, null);
        }

        public static void Send(ApplicationEvent applicationEvent, object hint)
        {
            // Listeners run synchronously on the sender's thread, and when nothing is subscribed
            // the event is dropped.
            if (EventSent != null)
            {
                EventSent(applicationEvent, hint);
            }
        }
    }
}

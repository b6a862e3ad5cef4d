/*
 * Connects publishers and subscribers by event type: GetEvent returns one PubSubEvent instance per
 * type, and Subscribe and Publish work on that shared instance. Subscriptions hold their targets
 * weakly unless asked to keep them alive, and targets that have been collected are pruned when an
 * event is published. Handlers are gathered under a lock and invoked outside it, either on the
 * publishing thread or on a pool thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GuiShared.Events
{
    /// <summary>
    /// Where a subscriber's handler runs when an event is published.
    /// </summary>
    public enum ThreadOption
    {
        PublisherThread,
        BackgroundThread
    }

    /// <summary>
    /// Hands out one instance of each event type, so publishers and subscribers meet on it.
    /// </summary>
    public class EventAggregator
    {
        /// <summary>
        /// Created on the first request and guarded by a lock, so concurrent first calls for one
        /// type still share one instance.
        /// </summary>
        private readonly Dictionary<Type, object> mEvents = new Dictionary<Type, object>();

        public TEvent GetEvent<TEvent>() where TEvent : new()
        {
            lock (mEvents)
            {
                if (!mEvents.TryGetValue(typeof(TEvent), out object pubSubEvent))
                    mEvents[typeof(TEvent)] = pubSubEvent = new TEvent();

                return (TEvent)pubSubEvent;
            }
        }
    }

    public class PubSubEvent<TPayload>
    {
        /// <summary>
        /// A subscriber that is not kept alive is held through a weak reference to its target, so
        /// it stops receiving the event once it is collected.
        /// </summary>
        private class Subscription
        {
            private readonly Action<TPayload> mStrongAction;
            private readonly WeakReference mTarget;
            private readonly MethodInfo mMethod;

            public Subscription(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
            {
                ThreadOption = threadOption;
                mMethod = action.Method;
                // A static method has no target and is held strongly; otherwise a weak reference
                // leaves the subscriber collectable.
                if (keepSubscriberReferenceAlive || action.Target == null)
                    mStrongAction = action;
                else
                    mTarget = new WeakReference(action.Target);
            }

            public ThreadOption ThreadOption { get; }

            public Action<TPayload> GetAction()
            {
                if (mStrongAction != null)
                    return mStrongAction;

                object target = mTarget.Target;
                // A new delegate is built from the target and method on each call; delegate
                // equality compares target and method, so Unsubscribe still matches it while the
                // target lives.
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, mMethod);
            }
        }

        private readonly List<Subscription> mSubscriptions = new List<Subscription>();

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false)
        {
            lock (mSubscriptions)
                mSubscriptions.Add(new Subscription(action, threadOption, keepSubscriberReferenceAlive));
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (mSubscriptions)
                mSubscriptions.RemoveAll(s => s.GetAction() == action);
        }

        public void Publish(TPayload payload)
        {
            var handlers = new List<(Action<TPayload> Action, ThreadOption ThreadOption)>();
            lock (mSubscriptions)
            {
                // Iterating over a copy lets dead subscriptions be removed from the list inside
                // the loop.
                foreach (var subscription in mSubscriptions.ToList())
                {
                    var action = subscription.GetAction();
                    if (action == null)
                        mSubscriptions.Remove(subscription);
                    else
                        handlers.Add((action, subscription.ThreadOption));
                }
            }

            // Handlers run outside the lock, so a handler may subscribe or unsubscribe without
            // blocking on it.
            foreach (var handler in handlers)
            {
                // Background handlers do not delay the publisher, and their exceptions are only
                // logged; publisher-thread handlers run in subscription order, and an exception
                // from one skips the rest and reaches the caller of Publish.
                if (handler.ThreadOption == ThreadOption.BackgroundThread)
                    ThreadHelper.BackgroundTaskWithExceptionLoggingAsync(() => handler.Action(payload));
                else
                    handler.Action(payload);
            }
        }
    }
}

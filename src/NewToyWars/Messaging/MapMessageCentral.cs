/*
 * Queues messages by priority and delivers them one at a time, where a delivery may finish later
 * by calling back into the queue. Add keeps the list ordered from highest to lowest priority,
 * DeliverAllMessagesAndClear pops the head, and each Deliver receives TryDeliverNextMessage as its
 * completion callback, which pops the next message or ends the run. Started and finished events
 * bracket a run, and MapMessageCentral adds a lazily created shared instance.
 */
using System.Linq;
using peldador.Utils;

namespace peldador.NewToyWars.Messaging {
    public abstract class BaseMessage {
        /// <param name="dropHangUpAction">No need to drop this, even if the returned value is true, because this action is already set internally to be dropped onCompleted.</param>
        public abstract bool Deliver(System.Action dropHangUpAction);

        protected BaseMessage() {
        }

        /// <summary>
        /// Read once by Add and stored next to the message, so a later change to this value does
        /// not reorder the queue.
        /// </summary>
        public virtual int Priority { get { return 0; } }
        /// <summary>
        /// When false, the message is taken off the queue and skipped without calling Deliver.
        /// </summary>
        public virtual bool NeedsToDeliver { get { return true; } }
    }

    public abstract class BaseMessageCentral {
        public delegate void BaseMessageCentralHandler(BaseMessageCentral messageCentral);
        public event BaseMessageCentralHandler OnStartedDeliveringMessages;
        public event BaseMessageCentralHandler OnFinishedDeliveringMessages;

        private System.Collections.Generic.List<MessageWithPriority> mMessagesAndPrioritiesToDeliver = new System.Collections.Generic.List<MessageWithPriority>();
        private BaseMessage mCurrentMessage;

        private bool _mIsDeliveringMessages;

        public BaseMessageCentral() {
            _mIsDeliveringMessages = false;
        }

        public bool HasMessages { get { return mMessagesAndPrioritiesToDeliver.Count > 0; } }
        public bool IsDelivering { get { return _mIsDeliveringMessages; } }

        /// <summary>
        /// Inserts after every entry of equal or higher priority, so equal priorities stay first
        /// in, first out. Example: with priorities 5, 3, 3, adding 3 goes to the end and adding 4
        /// goes to index 1; an empty list inserts at 0.
        /// </summary>
        public void Add(BaseMessage baseMessage) {
            int messagePriority = baseMessage.Priority;
            int indexToInsert = 0;
            for(int i = 0; i < mMessagesAndPrioritiesToDeliver.Count; ++i) {
                MessageWithPriority currentCheck = mMessagesAndPrioritiesToDeliver[i];
                int currentPriority = currentCheck.Priority;

                if(messagePriority > currentPriority) {
                    indexToInsert = i;
                    break;
                }
                else {
                    indexToInsert = i + 1;
                }
            }

            mMessagesAndPrioritiesToDeliver.Insert(indexToInsert, new MessageWithPriority(baseMessage, messagePriority));
        }

        public void Remove(BaseMessage baseMessage) {
            mMessagesAndPrioritiesToDeliver.RemoveAll(messageWithPriority => messageWithPriority.Message == baseMessage);
        }

        public void Remove(System.Predicate<BaseMessage> filter) {
            // Materialized with ToArray because Get lazily walks the same list, and removing
            // entries while it enumerates would throw InvalidOperationException.
            var messages = Get(filter).ToArray();

            foreach(var message in messages) {
                Remove(message);
            }
        }

        public bool ContainsAny(System.Predicate<BaseMessage> filter) {
            return Get(filter).Count() > 0;
        }

        public System.Collections.Generic.IEnumerable<BaseMessage> Get(System.Predicate<BaseMessage> filter) {
            foreach(MessageWithPriority currentMessageWithPriority in mMessagesAndPrioritiesToDeliver) {
                if(filter(currentMessageWithPriority.Message)) {
                    yield return currentMessageWithPriority.Message;
                }
            }
        }

        /// <summary>
        /// Does nothing on an empty queue, so neither event fires. Otherwise the chain runs through
        /// callbacks until the queue is empty and picks up messages added meanwhile in priority
        /// order.
        /// </summary>
        public void DeliverAllMessagesAndClear() {
            if(mMessagesAndPrioritiesToDeliver.Count > 0) {
                DeliverActualMessage();
            }
        }

        /// <summary>
        /// Serves as the completion callback handed to Deliver; on an empty queue it clears
        /// IsDelivering and raises the finished event.
        /// </summary>
        void TryDeliverNextMessage() {
            if(mMessagesAndPrioritiesToDeliver.Count == 0) {
                _mIsDeliveringMessages = false;
                InvokeFinishedEvent();
            }
            else {
                DeliverActualMessage();
            }
        }

        /// <summary>
        /// The head is removed before delivery so that a callback fired inside Deliver moves on to
        /// the next entry. A Deliver that returns false is treated as already finished.
        /// </summary>
        void DeliverActualMessage() {
            var messageToDeliver = mMessagesAndPrioritiesToDeliver[0].Message;
            mMessagesAndPrioritiesToDeliver.RemoveAt(0);

            if(messageToDeliver.NeedsToDeliver) {
                // Started is raised only for the first delivered message of a run; skipped
                // messages do not raise it.
                if(!_mIsDeliveringMessages) {
                    _mIsDeliveringMessages = true;
                    InvokeStartedEvent();
                }

                mCurrentMessage = messageToDeliver;
                if(!messageToDeliver.Deliver(TryDeliverNextMessage)) {
                    TryDeliverNextMessage();
                }
            }
            else {
                TryDeliverNextMessage();
            }
        }

        void InvokeStartedEvent() {
            if(OnStartedDeliveringMessages != null) {
                OnStartedDeliveringMessages(this);
            }
        }

        void InvokeFinishedEvent() {
            if(OnFinishedDeliveringMessages != null) {
                OnFinishedDeliveringMessages(this);
            }
        }

        class MessageWithPriority {
            private BaseMessage _mMessage;
            private int _mPriority;

            public MessageWithPriority(BaseMessage message, int priority) {
                _mMessage = message; _mPriority = priority;
            }
            public MessageWithPriority(BaseMessage message)
                : this(message, 0) {
            }

            public BaseMessage Message { get { return _mMessage; } }
            public int Priority { get { return _mPriority; } }
        }
    }

    public class MapMessageCentral : BaseMessageCentral {
        public MapMessageCentral()
            : base() {
        }

        static MapMessageCentral _sInstance = null;
        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public static MapMessageCentral Instance { get { if(_sInstance == null) { _sInstance = new MapMessageCentral(); } return _sInstance; } }
    }
}

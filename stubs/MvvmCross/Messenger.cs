// Stand-in for the MvvmCross messenger plugin (not served here), written from the callers in Core
// and Services.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public object Sender { get; }
    }

    /// <summary>
    /// Ends its subscription when disposed. Subscriptions are held strongly, so a subscriber
    /// keeps receiving until its token is disposed.
    /// </summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _dispose;

        public MvxSubscriptionToken(Guid id, Action dispose)
        {
            Id = id;
            _dispose = dispose;
        }

        public Guid Id { get; }

        public void Dispose() => _dispose();
    }

    public enum MvxReference
    {
        Weak,
        Strong
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
        bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly Dictionary<Type, Dictionary<Guid, (string Tag, Action<MvxMessage> Action)>> _subscriptions
            = new Dictionary<Type, Dictionary<Guid, (string, Action<MvxMessage>)>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
        {
            var id = Guid.NewGuid();
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var forType))
                    _subscriptions[typeof(TMessage)] = forType = new Dictionary<Guid, (string, Action<MvxMessage>)>();
                forType[id] = (tag, message => deliveryAction((TMessage)message));
            }

            return new MvxSubscriptionToken(id, () => Remove(typeof(TMessage), id));
        }

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
            => Subscribe(deliveryAction, reference, tag);

        private void Remove(Type messageType, Guid id)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.TryGetValue(messageType, out var forType))
                    forType.Remove(id);
            }
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage
            => Remove(typeof(TMessage), subscriptionToken.Id);

        /// <summary>
        /// Delivers to the subscribers of the message's type and of each type it derives from.
        /// </summary>
        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            List<Action<MvxMessage>> actions;
            lock (_subscriptions)
            {
                actions = _subscriptions.Where(s => s.Key.IsInstanceOfType(message))
                    .SelectMany(s => s.Value.Values.Select(v => v.Action)).ToList();
            }

            foreach (var action in actions)
                action(message);
        }

        public bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage
        {
            lock (_subscriptions)
            {
                return _subscriptions.TryGetValue(typeof(TMessage), out var forType) && forType.Count > 0;
            }
        }
    }
}

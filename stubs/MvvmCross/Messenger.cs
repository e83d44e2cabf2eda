// Stand-in for MvvmCross's Messenger plugin: subscribers are called in order, on the publishing thread.
using MvvmCross.IoC;

namespace MvvmCross.Plugin
{
    public interface IMvxPlugin
    {
        void Load(IMvxIoCProvider provider);
    }

    public interface IMvxPluginManager
    {
        void EnsurePluginLoaded<TPlugin>(bool forceLoad = false) where TPlugin : IMvxPlugin, new();
    }

    public class MvxPluginManager(IMvxIoCProvider provider) : IMvxPluginManager
    {
        /// <summary>
        /// Makes and loads a new plugin on every call and ignores forceLoad, while MvvmCross loads
        /// a plugin once unless forced.
        /// </summary>
        public void EnsurePluginLoaded<TPlugin>(bool forceLoad = false) where TPlugin : IMvxPlugin, new() => new TPlugin().Load(provider);
    }
}

namespace MvvmCross.Plugin.Messenger
{
    public enum MvxReference { Weak, Strong }

    public abstract class MvxMessage(object sender)
    {
        public object Sender { get; } = sender;
    }

    public sealed class MvxSubscriptionToken
    {
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly List<(Type Type, MvxSubscriptionToken Token, Action<object> Action)> _subscriptions = [];

        /// <summary>
        /// The reference argument is ignored, so every subscription holds its action strongly, even
        /// with the Weak default MvvmCross would honour.
        /// </summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak) where TMessage : MvxMessage
        {
            var token = new MvxSubscriptionToken();
            lock (_subscriptions)
                _subscriptions.Add((typeof(TMessage), token, message => deliveryAction((TMessage)message)));
            return token;
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Token == token);
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<Action<object>> actions;
            lock (_subscriptions)
                actions = _subscriptions.Where(s => s.Type == typeof(TMessage)).Select(s => s.Action).ToList();
            actions.ForEach(action => action(message));
        }
    }

    public class Plugin : IMvxPlugin
    {
        public void Load(IMvxIoCProvider provider) => provider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
    }
}

// Stand-in for MvvmCross's Messenger plugin: subscribers are called on the publishing thread.
using MvvmCross.IoC;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender) => Sender = sender;

        public object Sender { get; }
    }

    public enum MvxReference
    {
        Weak,
        Strong
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _dispose;

        public MvxSubscriptionToken(Action dispose) => _dispose = dispose;

        public void Dispose() => _dispose();
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly List<(Type Type, MvxSubscriptionToken Token, Action<MvxMessage> Action)> _subscriptions = new();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
        {
            MvxSubscriptionToken token = null;
            token = new MvxSubscriptionToken(() => Remove(token));
            lock (_subscriptions)
                _subscriptions.Add((typeof(TMessage), token, message => deliveryAction((TMessage)message)));
            return token;
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage => Remove(token);

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<Action<MvxMessage>> actions;
            lock (_subscriptions)
                actions = _subscriptions.Where(s => s.Type.IsInstanceOfType(message)).Select(s => s.Action).ToList();
            actions.ForEach(action => action(message));
        }

        private void Remove(MvxSubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Token == token);
        }
    }

    public class Plugin : IMvxPlugin
    {
        public void Load() => Mvx.IoCProvider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
    }
}

namespace MvvmCross.Plugin
{
    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxPluginManager
    {
        void EnsurePluginLoaded<TPlugin>(bool forceLoad = false) where TPlugin : IMvxPlugin, new();
    }

    public class MvxPluginManager : IMvxPluginManager
    {
        private readonly HashSet<Type> _loaded = new();

        public void EnsurePluginLoaded<TPlugin>(bool forceLoad = false) where TPlugin : IMvxPlugin, new()
        {
            if (_loaded.Add(typeof(TPlugin)))
                new TPlugin().Load();
        }
    }
}

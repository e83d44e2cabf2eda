// Stand-in for MvvmCross's IoC container (Mvx.IoCProvider): singletons, types and constructor injection.
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; set; }
    }

    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        T Resolve<T>() where T : class;
        object IoCConstruct(Type type);
    }

    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _resolvers = [];

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class =>
            _resolvers[typeof(TInterface)] = () => instance;

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom =>
            _resolvers[typeof(TFrom)] = () => IoCConstruct(typeof(TTo));

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        /// <summary>
        /// An unregistered type throws InvalidOperationException, where MvvmCross throws its own
        /// MvxIoCResolveException.
        /// </summary>
        private object Resolve(Type type) => _resolvers.TryGetValue(type, out var resolver)
            ? resolver()
            : throw new InvalidOperationException($"No registration for {type}");
    }

    /// <summary>
    /// Empty here, with no Inject method, while MvvmCross's MvxPropertyInjector sets resolvable
    /// properties on an object.
    /// </summary>
    public class MvxPropertyInjector
    {
    }
}

// Stand-in for the Adic dependency-injection library. Not Adic: context roots that set up their
// containers on Awake, bindings of a type to the component on a named object, and [Inject] fields
// filled from the live containers; only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Adic
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class InjectAttribute : Attribute { }

    public interface IContextRoot { void SetupContainers(); void Init(); }

    public interface IBindingFactory { IInjectionContainer Container { get; } Type Type { get; } }
    public interface IBindingConditionFactory { }
    public interface IBinder { IBindingFactory Bind<T>(); }
    public interface IInjectionContainer : IBinder { object Resolve(Type type); }

    public class InjectionContainer : IInjectionContainer, IBindingConditionFactory
    {
        internal ContextRoot owner;
        internal readonly Dictionary<Type, Func<object>> bindings = new Dictionary<Type, Func<object>>();
        class Factory : IBindingFactory { public IInjectionContainer Container { get; set; } public Type Type { get; set; } }
        public IBindingFactory Bind<T>() => new Factory { Container = this, Type = typeof(T) };
        internal void Add(Type t, Func<object> get) => bindings[t] = get;
        public object Resolve(Type type) => bindings.TryGetValue(type, out var get) ? get() : null;
    }

    public abstract class ContextRoot : MonoBehaviour, IContextRoot
    {
        internal static readonly List<InjectionContainer> Live = new List<InjectionContainer>();
        public abstract void SetupContainers();
        public abstract void Init();

        public IInjectionContainer AddContainer<T>() where T : IInjectionContainer, new()
        {
            var c = new T();
            if (c is InjectionContainer ic) { ic.owner = this; Live.Add(ic); }
            return c;
        }

        protected virtual void Awake()
        {
            SetupContainers();
            Init();
        }

        internal static object Resolve(Type type)
        {
            Live.RemoveAll(c => c.owner == null);
            for (int i = Live.Count - 1; i >= 0; i--)
            {
                var v = Live[i].Resolve(type);
                if (v != null && !(v is UnityEngine.Object o && !o)) return v;
            }
            return null;
        }
    }

    public static class UnityBindingExtension
    {
        /// <summary>Binds the type to its component on the object named <paramref name="name"/>, found when first injected.</summary>
        public static IBindingConditionFactory ToGameObject(this IBindingFactory bindingFactory, string name)
        {
            var container = (InjectionContainer)bindingFactory.Container;
            var type = bindingFactory.Type;
            Component cached = null;
            container.Add(type, () =>
            {
                if (cached == null) cached = GameObject.Find(name)?.GetComponent(type);
                return cached;
            });
            return container;
        }
    }
}

public static class MonoInjectionExtension
{
    /// <summary>Fills the [Inject] fields of <paramref name="script"/> from the live containers.</summary>
    public static void Inject(this MonoBehaviour script)
    {
        for (var t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (f.IsDefined(typeof(Adic.InjectAttribute), true))
                {
                    var v = Adic.ContextRoot.Resolve(f.FieldType);
                    if (v != null) f.SetValue(script, v);
                }
    }
}

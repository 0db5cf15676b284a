// Replacement for uFrame's IOC container: instances registered by type and name, [Inject] members filled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace uFrame.IOC
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
        public InjectAttribute() { }
        public InjectAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public interface IUFrameContainer
    {
        void RegisterInstance(Type type, object instance, string name = null, bool injectNow = true);
        void RegisterInstance<T>(T instance, string name = null, bool injectNow = true);
        T Resolve<T>(string name = null) where T : class;
        object Resolve(Type type, string name = null);
        IEnumerable<T> ResolveAll<T>();
        object CreateInstance(Type type, params object[] args);
        void Inject(object obj);
    }

    public class UFrameContainer : IUFrameContainer
    {
        private readonly Dictionary<(Type, string), object> _instances = new Dictionary<(Type, string), object>();
        private readonly List<(Type type, object instance)> _all = new List<(Type, object)>();

        public UFrameContainer()
        {
            RegisterInstance<IUFrameContainer>(this, null, false);
        }

        public void RegisterInstance(Type type, object instance, string name = null, bool injectNow = true)
        {
            _instances[(type, name)] = instance;
            _all.Add((type, instance));
            if (injectNow) Inject(instance);
        }

        public void RegisterInstance<T>(T instance, string name = null, bool injectNow = true)
        {
            RegisterInstance(typeof(T), instance, name, injectNow);
        }

        public T Resolve<T>(string name = null) where T : class { return (T)Resolve(typeof(T), name); }

        /// <summary>The instance registered under the type and name; a name that was not registered falls back to the type alone.</summary>
        public object Resolve(Type type, string name = null)
        {
            if (_instances.TryGetValue((type, name), out var found)) return found;
            if (name != null && _instances.TryGetValue((type, null), out found)) return found;
            return null;
        }

        public IEnumerable<T> ResolveAll<T>()
        {
            return _all.Where(x => x.type == typeof(T)).Select(x => x.instance).OfType<T>().Distinct().ToList();
        }

        public object CreateInstance(Type type, params object[] args)
        {
            var obj = args != null && args.Length > 0 ? Activator.CreateInstance(type, args) : Activator.CreateInstance(type);
            Inject(obj);
            return obj;
        }

        public void Inject(object obj)
        {
            if (obj == null) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags | BindingFlags.DeclaredOnly))
                {
                    var attr = f.GetCustomAttribute<InjectAttribute>(true);
                    if (attr == null) continue;
                    var value = Resolve(f.FieldType, attr.Name);
                    if (value != null) f.SetValue(obj, value);
                }
                foreach (var p in t.GetProperties(flags | BindingFlags.DeclaredOnly))
                {
                    var attr = p.GetCustomAttribute<InjectAttribute>(true);
                    if (attr == null || !p.CanWrite) continue;
                    var value = Resolve(p.PropertyType, attr.Name);
                    if (value != null) p.SetValue(obj, value);
                }
            }
        }
    }
}

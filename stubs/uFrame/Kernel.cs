// Replacement for the uFrame kernel: the event aggregator, system loaders, system services and uFrameKernel,
// which loads them in order and publishes the kernel-loaded events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using uFrame.IOC;
using UnityEngine;

namespace uFrame.Kernel
{
    public interface IEventAggregator
    {
        IObservable<TEvent> GetEvent<TEvent>();
        void Publish<TEvent>(TEvent evt);
    }

    /// <summary>Delivers every published event to the subscribers of its type (or of a type it is assignable to).</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Subject<object> _events = new Subject<object>();

        public IObservable<TEvent> GetEvent<TEvent>() { return _events.OfType<TEvent>(); }

        public void Publish<TEvent>(TEvent evt) { _events.OnNext(evt); }
    }

    public interface IDisposableContainer
    {
        UniRx.CompositeDisposable Disposer { get; set; }
    }

    public interface ISystemService
    {
        IEventAggregator EventAggregator { get; set; }
        void Setup();
        IEnumerator SetupAsync();
    }

    public static class uFrameKernelExtensions
    {
        public static void Publish(this MonoBehaviour behaviour, object eventMessage) { uFrameKernel.EventAggregator.Publish(eventMessage); }

        public static IObservable<TEvent> OnEvent<TEvent>(this MonoBehaviour behaviour) { return uFrameKernel.EventAggregator.GetEvent<TEvent>(); }

        public static uFrameKernel Kernel(this MonoBehaviour behaviour) { return uFrameKernel.Instance; }
    }

    public static class DisposableContainerExtensions
    {
        public static T DisposeWith<T>(this T disposable, IDisposableContainer container) where T : IDisposable
        {
            container.Disposer.Add(disposable);
            return disposable;
        }
    }

    public class SystemsLoadedEvent { public uFrameKernel Kernel { get; set; } }
    public class KernelLoadedEvent { public uFrameKernel Kernel { get; set; } }

    /// <summary>A MonoBehaviour joined to the kernel: it publishes and receives events and is told when the kernel is loaded.</summary>
    public class uFrameComponent : MonoBehaviour, IDisposableContainer
    {
        private UniRx.CompositeDisposable _disposer;

        public UniRx.CompositeDisposable Disposer
        {
            get => _disposer ?? (_disposer = new UniRx.CompositeDisposable());
            set => _disposer = value;
        }

        public IEventAggregator EventAggregator
        {
            get => uFrameKernel.EventAggregator;
            set { }
        }

        public IObservable<TEvent> OnEvent<TEvent>() { return uFrameKernel.EventAggregator.GetEvent<TEvent>(); }

        public void Publish(object eventMessage) { uFrameKernel.EventAggregator.Publish(eventMessage); }

        public void Publish<TEvent>(TEvent eventMessage) { uFrameKernel.EventAggregator.Publish(eventMessage); }

        public void Publish<TEvent>() where TEvent : new() { Publish(new TEvent()); }

        public void BindButtonToHandler(UnityEngine.UI.Button button, Action handler) { uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToHandler(this, button, handler); }

        public void BindToggleToHandler(UnityEngine.UI.Toggle toggle, Action<bool> handler) { uFrame.MVVM.Bindings.UGUIExtensions.BindToggleToHandler(this, toggle, handler); }

        protected virtual void Start()
        {
            StartCoroutine(WaitForKernel());
        }

        private IEnumerator WaitForKernel()
        {
            while (!uFrameKernel.IsKernelLoaded) yield return null;
            KernelLoaded();
        }

        public virtual void KernelLoaded() { }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy()
        {
            _disposer?.Dispose();
        }
    }

    public class SystemLoader : MonoBehaviour
    {
        public IUFrameContainer Container { get; set; }
        public IEventAggregator EventAggregator { get; set; }

        public virtual void Load() { }
    }

    public class SystemServiceMonoBehavior : uFrameComponent, ISystemService
    {
        public virtual void Setup() { }

        public virtual IEnumerator SetupAsync() { yield break; }
    }

    public class uFrameKernel : MonoBehaviour
    {
        private static IUFrameContainer _container;
        private static IEventAggregator _eventAggregator;

        public static uFrameKernel Instance { get; private set; }
        public static bool IsKernelLoaded { get; private set; }

        public static IUFrameContainer Container
        {
            get
            {
                if (_container == null)
                {
                    _container = new UFrameContainer();
                    _container.RegisterInstance<IEventAggregator>(EventAggregator);
                }
                return _container;
            }
        }

        public static IEventAggregator EventAggregator => _eventAggregator ?? (_eventAggregator = new EventAggregator());

        public List<ISystemService> Services { get; } = new List<ISystemService>();

        protected virtual void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            if (GetComponent<SceneManagementService>() == null) gameObject.AddComponent<SceneManagementService>();
        }

        protected virtual void Start()
        {
            StartCoroutine(Startup());
        }

        private IEnumerator Startup()
        {
            var container = Container;
            container.RegisterInstance(this);
            foreach (var loader in GetComponentsInChildren<SystemLoader>())
            {
                loader.Container = container;
                loader.EventAggregator = EventAggregator;
                container.Inject(loader);
                loader.Load();
            }
            uFrame.MVVM.MVVMKernelExtensions.SetupControllers(container);
            foreach (var service in GetComponentsInChildren<ISystemService>())
            {
                Services.Add(service);
                container.RegisterInstance(service.GetType(), service, null, false);
                container.RegisterInstance(typeof(ISystemService), service, service.GetType().Name, false);
            }
            foreach (var service in Services) container.Inject(service);
            foreach (var service in Services)
            {
                service.Setup();
                yield return StartCoroutine(service.SetupAsync());
            }
            EventAggregator.Publish(new SystemsLoadedEvent { Kernel = this });
            IsKernelLoaded = true;
            EventAggregator.Publish(new KernelLoadedEvent { Kernel = this });
        }

        protected virtual void OnDestroy()
        {
            if (Instance != this) return;
            Instance = null;
            IsKernelLoaded = false;
            _container = null;
            _eventAggregator = null;
        }
    }
}

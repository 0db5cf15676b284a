// Replacement for uFrame MVVM: controllers, the kernel's MVVM wiring (register, create and initialize view models),
// computed properties and DisposeWith.
using System;
using System.Collections.Generic;
using System.Linq;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;

namespace uFrame.MVVM
{
    public interface IJSonSerializable
    {
        string Serialize();
        void Deserialize(string json);
    }

    public abstract class Controller : IDisposable
    {
        [Inject] public IEventAggregator EventAggregator { get; set; }
        [Inject] public IUFrameContainer Container { get; set; }

        internal Type ViewModelType;

        public virtual void Setup() { }

        public virtual void Initialize(ViewModel viewModel) { }

        public abstract ViewModel CreateEmpty();

        public ViewModel Create(string identifier)
        {
            var vm = CreateEmpty();
            vm.Identifier = identifier;
            Initialize(vm);
            return vm;
        }

        public virtual void DisposingViewModel(ViewModel viewModel) { }

        public void Publish(object eventMessage) { EventAggregator.Publish(eventMessage); }

        public IObservable<TEvent> OnEvent<TEvent>() { return EventAggregator.GetEvent<TEvent>(); }

        public virtual void Dispose() { }
    }

    public static class MVVMKernelExtensions
    {
        private static readonly Dictionary<IUFrameContainer, List<ViewModel>> _registered = new Dictionary<IUFrameContainer, List<ViewModel>>();

        public static TViewModel CreateViewModel<TViewModel>(this SystemLoader loader, string identifier) where TViewModel : ViewModel
        {
            var vm = (TViewModel)Activator.CreateInstance(typeof(TViewModel), loader.EventAggregator);
            vm.Identifier = identifier;
            return vm;
        }

        public static void RegisterController<TController>(this IUFrameContainer container, TController controller) where TController : Controller
        {
            container.RegisterInstance<Controller>(controller, typeof(TController).Name, false);
            container.RegisterInstance<TController>(controller, null, false);
        }

        public static void RegisterViewModelManager<TViewModel>(this IUFrameContainer container, IViewModelManager<TViewModel> manager) where TViewModel : ViewModel
        {
            container.RegisterInstance<IViewModelManager<TViewModel>>(manager, null, false);
        }

        public static void RegisterViewModel<TViewModel>(this IUFrameContainer container, TViewModel viewModel, string identifier) where TViewModel : ViewModel
        {
            container.RegisterInstance<TViewModel>(viewModel, identifier, false);
            container.RegisterInstance<ViewModel>(viewModel, identifier, false);
            if (!_registered.TryGetValue(container, out var list)) _registered[container] = list = new List<ViewModel>();
            list.Add(viewModel);
        }

        /// <summary>The controller that creates and initializes view models of the given type.</summary>
        public static Controller ControllerFor(this IUFrameContainer container, Type viewModelType)
        {
            foreach (var controller in container.ResolveAll<Controller>())
            {
                if (controller.ViewModelType == null) controller.ViewModelType = controller.CreateEmpty().GetType();
                if (controller.ViewModelType == viewModelType) return controller;
            }
            return null;
        }

        /// <summary>Run by the kernel once every loader has loaded: controllers get their dependencies, the named
        /// view models are initialized by their controllers, then every controller is set up.</summary>
        internal static void SetupControllers(IUFrameContainer container)
        {
            var controllers = container.ResolveAll<Controller>().ToList();
            foreach (var c in controllers) container.Inject(c);
            if (_registered.TryGetValue(container, out var vms))
            {
                foreach (var vm in vms) container.ControllerFor(vm.GetType())?.Initialize(vm);
                _registered.Remove(container);
            }
            foreach (var c in controllers) c.Setup();
        }

        /// <summary>Keeps the property equal to the computation, recomputed whenever a dependent property changes.</summary>
        public static IDisposable ToComputed<T>(this P<T> property, Func<T> compute, params IObservableProperty[] dependents)
        {
            property.Value = compute();
            var subscriptions = dependents.Select(d => d.SubscribeInternal(_ => property.Value = compute())).ToList();
            return new Disposable(() => subscriptions.ForEach(s => s.Dispose()));
        }

        public static IDisposable DisposeWith(this IDisposable disposable, ViewModel viewModel)
        {
            viewModel.Disposer.Add(disposable);
            return disposable;
        }
    }

    internal sealed class Disposable : IDisposable
    {
        private Action _dispose;
        public Disposable(Action dispose) { _dispose = dispose; }
        public void Dispose() { _dispose?.Invoke(); _dispose = null; }
    }
}

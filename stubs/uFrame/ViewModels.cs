// Replacement for uFrame MVVM view models: ViewModel, observable properties (P<T>), signals, collections and managers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Subjects;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;

namespace uFrame.MVVM.ViewModels
{
    public interface IObservableProperty
    {
        string PropertyName { get; }
        object ObjectValue { get; set; }
        Type ValueType { get; }
        IDisposable SubscribeInternal(Action<object> propertyChanged);
    }

    public class P<T> : IObservableProperty, IObservable<T>
    {
        private readonly Subject<T> _changes = new Subject<T>();
        private T _value;

        public P() { }

        public P(ViewModel owner, string propertyName)
        {
            Owner = owner;
            PropertyName = propertyName;
        }

        public P(T value) { _value = value; }

        public ViewModel Owner { get; set; }
        public string PropertyName { get; }
        public Type ValueType => typeof(T);
        public T LastValue { get; private set; }

        public T Value
        {
            get => _value;
            set
            {
                if (Equals(_value, value)) return;
                LastValue = _value;
                _value = value;
                _changes.OnNext(value);
            }
        }

        public object ObjectValue { get => _value; set => Value = (T)value; }

        public IDisposable Subscribe(IObserver<T> observer) { return _changes.Subscribe(observer); }

        public IDisposable SubscribeInternal(Action<object> propertyChanged) { return _changes.Subscribe(v => propertyChanged(v)); }

        public void OnNext(T value) { Value = value; }
    }

    public interface IViewModelCommand
    {
        ViewModel Sender { get; set; }
    }

    public class ViewModelCommand : IViewModelCommand
    {
        public ViewModel Sender { get; set; }
    }

    /// <summary>A view model's command: OnNext runs the controller's handler (Action), then tells the bindings.</summary>
    public class Signal<T> : IObservable<T> where T : IViewModelCommand
    {
        private readonly Subject<T> _executed = new Subject<T>();

        public Signal(ViewModel owner) { Owner = owner; }

        public ViewModel Owner { get; }
        public Action<T> Action { get; set; }

        public void OnNext(T command)
        {
            if (command.Sender == null) command.Sender = Owner;
            Action?.Invoke(command);
            _executed.OnNext(command);
        }

        public IDisposable Subscribe(IObserver<T> observer) { return _executed.Subscribe(observer); }
    }

    public class ModelCollection<T> : ObservableCollection<T>
    {
        public ModelCollection() { }

        public ModelCollection(ViewModel owner, string propertyName)
        {
            Owner = owner;
            PropertyName = propertyName;
        }

        public ViewModel Owner { get; }
        public string PropertyName { get; }

        public void AddRange(IEnumerable<T> items) { foreach (var item in items) Add(item); }
    }

    public class ViewModelCommandInfo
    {
        public ViewModelCommandInfo(string name, object signal)
        {
            Name = name;
            Signal = signal;
        }

        public string Name { get; }
        public object Signal { get; }
        public Type ParameterType { get; set; }
    }

    public class ViewModelPropertyInfo
    {
        public ViewModelPropertyInfo(object property, bool isElementProperty, bool isCollectionProperty, bool isEnum, bool isComputed)
        {
            Property = property;
            IsElementProperty = isElementProperty;
            IsCollectionProperty = isCollectionProperty;
            IsEnum = isEnum;
            IsComputed = isComputed;
        }

        public object Property { get; }
        public bool IsElementProperty { get; }
        public bool IsCollectionProperty { get; }
        public bool IsEnum { get; }
        public bool IsComputed { get; }
    }

    public abstract class ViewModel : IDisposableContainer, IDisposable
    {
        private UniRx.CompositeDisposable _disposer;
        private List<ViewModelCommandInfo> _commands;
        private List<ViewModelPropertyInfo> _properties;

        protected ViewModel(IEventAggregator aggregator)
        {
            Aggregator = aggregator;
            Bind();
        }

        public IEventAggregator Aggregator { get; set; }
        public string Identifier { get; set; }
        public UniRx.CompositeDisposable Disposer
        {
            get => _disposer ?? (_disposer = new UniRx.CompositeDisposable());
            set => _disposer = value;
        }

        public List<ViewModelCommandInfo> Commands
        {
            get
            {
                if (_commands == null) FillCommands(_commands = new List<ViewModelCommandInfo>());
                return _commands;
            }
        }

        public List<ViewModelPropertyInfo> Properties
        {
            get
            {
                if (_properties == null) FillProperties(_properties = new List<ViewModelPropertyInfo>());
                return _properties;
            }
        }

        public virtual void Bind() { }

        public virtual void Read(ISerializerStream stream) { Identifier = stream.DeserializeString("Identifier"); }

        public virtual void Write(ISerializerStream stream) { stream.SerializeString("Identifier", Identifier); }

        protected virtual void FillCommands(List<ViewModelCommandInfo> list) { }

        protected virtual void FillProperties(List<ViewModelPropertyInfo> list) { }

        public void Publish(object eventMessage) { Aggregator.Publish(eventMessage); }

        public IObservable<TEvent> OnEvent<TEvent>() { return Aggregator.GetEvent<TEvent>(); }

        public virtual void Dispose()
        {
            _disposer?.Dispose();
        }
    }

    public interface IViewModelManager
    {
        void Add(ViewModel viewModel);
        void Remove(ViewModel viewModel);
    }

    public interface IViewModelManager<T> : IViewModelManager where T : ViewModel
    {
        IEnumerable<T> ViewModels { get; }
    }

    public class ViewModelManager<T> : IViewModelManager<T> where T : ViewModel
    {
        private readonly List<T> _viewModels = new List<T>();

        public IEnumerable<T> ViewModels => _viewModels;

        public void Add(ViewModel viewModel) { if (viewModel is T vm && !_viewModels.Contains(vm)) _viewModels.Add(vm); }

        public void Remove(ViewModel viewModel) { if (viewModel is T vm) _viewModels.Remove(vm); }
    }
}

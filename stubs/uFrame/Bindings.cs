// Replacement for uFrame MVVM bindings: properties, commands, collections and uGUI controls bound to handlers;
// every binding is disposed with its view.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace uFrame.MVVM.Bindings
{
    public static class ViewBindings
    {
        public static IDisposable BindProperty<T>(this uFrameComponent view, P<T> property, Action<T> changed, bool onlyWhenChanged = false)
        {
            if (!onlyWhenChanged) changed(property.Value);
            return UniRx.ObservableExtensions.Subscribe(property, changed).DisposeWith(view);
        }

        public static IDisposable BindCommandExecuted<T>(this uFrameComponent view, Signal<T> signal, Action<T> executed) where T : IViewModelCommand
        {
            return UniRx.ObservableExtensions.Subscribe(signal, executed).DisposeWith(view);
        }

        /// <summary>Keeps one view per item of the collection under the parent, created by the callback. View first:
        /// the views already under the parent come first, and their view models join the collection.</summary>
        public static IDisposable BindToViewCollection<T>(this uFrameComponent view, ModelCollection<T> collection, Func<ViewModel, ViewBase> createView,
            Action<ViewBase> added, Action<ViewBase> removed, Transform parent, bool viewFirst = false)
        {
            var views = new Dictionary<object, ViewBase>();
            void Add(object item)
            {
                var v = createView(item as ViewModel);
                if (v == null) return;
                v.transform.SetParent(parent ?? view.transform, false);
                views[item] = v;
                added?.Invoke(v);
            }
            void Remove(object item)
            {
                if (!views.TryGetValue(item, out var v)) return;
                views.Remove(item);
                removed?.Invoke(v);
                UnityEngine.Object.Destroy(v.gameObject);
            }
            if (viewFirst && parent != null)
            {
                foreach (Transform child in parent)
                {
                    var childView = child.GetComponents<ViewBase>().FirstOrDefault();
                    if (childView == null) continue;
                    var model = ViewService.FetchViewModel(childView);
                    if (model is T item && !collection.Contains(item))
                    {
                        views[model] = childView;
                        collection.Add(item);
                    }
                }
            }
            foreach (var item in collection.ToList()) if (!views.ContainsKey(item)) Add(item);
            NotifyCollectionChangedEventHandler handler = (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    foreach (var item in views.Keys.ToList()) Remove(item);
                    return;
                }
                if (e.OldItems != null) foreach (var item in e.OldItems) Remove(item);
                if (e.NewItems != null) foreach (var item in e.NewItems) Add(item);
            };
            collection.CollectionChanged += handler;
            return Disposable(() => collection.CollectionChanged -= handler).DisposeWith(view);
        }

        public static T EnsureComponent<T>(GameObject gameObject) where T : Component
        {
            return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        }

        internal static IDisposable Disposable(Action dispose) { return new Disposable(dispose); }
    }

    public static class UGUIExtensions
    {
        public static IDisposable BindButtonToHandler(this uFrameComponent view, Button button, Action handler)
        {
            return button.BindButtonToHandler(handler).DisposeWith(view);
        }

        public static IDisposable BindButtonToHandler(this Button button, ViewBase view, Action handler)
        {
            return BindButtonToHandler(view, button, handler);
        }

        public static IDisposable BindButtonToHandler(this Button button, Action handler)
        {
            UnityEngine.Events.UnityAction listener = () => handler();
            button.onClick.AddListener(listener);
            return ViewBindings.Disposable(() => button.onClick.RemoveListener(listener));
        }

        public static IDisposable BindToggleToHandler(this Toggle toggle, Action<bool> handler)
        {
            UnityEngine.Events.UnityAction<bool> listener = v => handler(v);
            toggle.onValueChanged.AddListener(listener);
            return ViewBindings.Disposable(() => toggle.onValueChanged.RemoveListener(listener));
        }

        public static IDisposable BindSliderToHandler(this Slider slider, Action<float> handler)
        {
            UnityEngine.Events.UnityAction<float> listener = v => handler(v);
            slider.onValueChanged.AddListener(listener);
            return ViewBindings.Disposable(() => slider.onValueChanged.RemoveListener(listener));
        }

        public static IDisposable BindButtonToCommand<T>(this uFrameComponent view, Button button, Signal<T> command) where T : IViewModelCommand, new()
        {
            return BindButtonToHandler(view, button, () => command.OnNext(new T()));
        }

        public static IDisposable BindToggleToHandler(this uFrameComponent view, Toggle toggle, Action<bool> handler)
        {
            return toggle.BindToggleToHandler(handler).DisposeWith(view);
        }
    }
}

namespace uFrame.MVVM
{
    /// <summary>The uGUI controls bound from the control's side.</summary>
    public static class UGUIExtensions
    {
        public static IDisposable BindButtonToHandler(this Button button, uFrameComponent view, Action handler)
        {
            return uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToHandler(view, button, handler);
        }
    }
}

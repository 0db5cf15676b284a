// Replacement for UniRx: the reactive members the game calls, handing on to System.Reactive.
using System;
using System.Reactive.Linq;
using uFrame.Kernel;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Observable.Where(source, predicate);
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return Observable.Select(source, selector);
        }

        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            // Take(1) completes with no value and no error when the source ends empty, unlike
            // UniRx's First, which then sends an InvalidOperationException to OnError.
            return Observable.Take(source, 1);
        }

        public static IObservable<Unit> OnClickAsObservable(this UnityEngine.UI.Button button)
        {
            return Observable.Create<Unit>(observer =>
            {
                UnityEngine.Events.UnityAction listener = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(listener);
                return () => button.onClick.RemoveListener(listener);
            });
        }

        public static IObservable<T> Repeat<T>(this IObservable<T> source)
        {
            return Observable.Repeat(source);
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return Observable.Take(source, count);
        }

        public static IDisposable DisposeWith(this IDisposable disposable, IDisposableContainer container)
        {
            return uFrame.Kernel.DisposableContainerExtensions.DisposeWith(disposable, container);
        }

    }

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    /// <summary>Disposes every member with itself; a member added after that is disposed at once.</summary>
    public sealed class CompositeDisposable : IDisposable
    {
        private readonly System.Reactive.Disposables.CompositeDisposable _inner = new System.Reactive.Disposables.CompositeDisposable();

        public void Add(IDisposable item) { _inner.Add(item); }

        public void Dispose() { _inner.Dispose(); }
    }
}

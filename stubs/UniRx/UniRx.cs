// Stand-in for the UniRx plug-in: observables driven by the engine's frame loop on the one
// thread, with timers in scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public struct Unit { public static readonly Unit Default = new Unit(); }

    /// <summary>An observable made from its subscribe function.</summary>
    class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    class ActionObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) => onNext(value);
        public void OnError(Exception error) => Engine.Exceptions.Add(error);
        public void OnCompleted() { }
    }

    public sealed class Disposable : IDisposable
    {
        Action dispose;
        public Disposable(Action dispose) { this.dispose = dispose; }
        public bool IsDisposed { get; private set; }
        public void Dispose() { if (IsDisposed) return; IsDisposed = true; dispose?.Invoke(); dispose = null; }
    }

    public class Subject<T> : IObservable<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        public void OnNext(T value) { foreach (IObserver<T> o in observers.ToArray()) o.OnNext(value); }
        public virtual IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Disposable(() => observers.Remove(observer));
        }
    }

    /// <summary>Gives its current value to a new subscriber, then each change.</summary>
    public class ReactiveProperty<T> : Subject<T>
    {
        T value;
        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }
        public T Value
        {
            get => value;
            set { if (EqualityComparer<T>.Default.Equals(this.value, value)) return; this.value = value; OnNext(value); }
        }
        public override IDisposable Subscribe(IObserver<T> observer)
        {
            IDisposable d = base.Subscribe(observer);
            observer.OnNext(value);
            return d;
        }
    }

    public class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;
        public void Add(IDisposable d) { if (disposed) d.Dispose(); else items.Add(d); }
        public void Clear() { foreach (IDisposable d in items.ToArray()) d.Dispose(); items.Clear(); }
        public void Dispose() { Clear(); disposed = true; }
    }

    public class SerialDisposable : IDisposable
    {
        IDisposable current;
        public IDisposable Disposable { get => current; set { current?.Dispose(); current = value; } }
        public void Dispose() => Disposable = null;
    }

    public static class Observable
    {
        /// <summary>One value after the due time of scaled time.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime) => new AnonymousObservable<long>(o =>
        {
            var d = new Disposable(null);
            Engine.After(dueTime.TotalSeconds, () => !d.IsDisposed, () => o.OnNext(0));
            return d;
        });

        /// <summary>One value after that many frames.</summary>
        public static IObservable<long> TimerFrame(int dueFrameCount) => new AnonymousObservable<long>(o =>
        {
            var d = new Disposable(null);
            int due = Time.frameCount + dueFrameCount;
            Engine.AddTicker(() =>
            {
                if (d.IsDisposed) return false;
                if (Time.frameCount < due) return true;
                o.OnNext(0);
                return false;
            });
            return d;
        });

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            new AnonymousObservable<T>(o => source.Subscribe(x => { if (predicate(x)) o.OnNext(x); }));

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => new AnonymousObservable<T>(o =>
        {
            bool has = false;
            T last = default;
            return source.Subscribe(x =>
            {
                if (has && EqualityComparer<T>.Default.Equals(last, x)) return;
                has = true;
                last = x;
                o.OnNext(x);
            });
        });

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => new AnonymousObservable<T>(o =>
        {
            var all = new CompositeDisposable();
            all.Add(source.Subscribe(x => all.Add(Timer(dueTime).Subscribe(_ => o.OnNext(x)))));
            return all;
        });

        /// <summary>The last value, once the due time has passed with no newer one.</summary>
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) => new AnonymousObservable<T>(o =>
        {
            var timer = new SerialDisposable();
            IDisposable sub = source.Subscribe(x => timer.Disposable = Timer(dueTime).Subscribe(_ => o.OnNext(x)));
            return new Disposable(() => { sub.Dispose(); timer.Dispose(); });
        });

        /// <summary>Collects the values and hands them on each time the closing observable fires.</summary>
        public static IObservable<IList<T>> Buffer<T, TClose>(this IObservable<T> source, IObservable<TClose> closing) => new AnonymousObservable<IList<T>>(o =>
        {
            var buffer = new List<T>();
            IDisposable a = source.Subscribe(x => buffer.Add(x));
            IDisposable b = closing.Subscribe(_ => { List<T> full = buffer; buffer = new List<T>(); o.OnNext(full); });
            return new Disposable(() => { a.Dispose(); b.Dispose(); });
        });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new ActionObserver<T>(onNext));
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Disposed when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            Disposables.Add(component, disposable);
            return disposable;
        }
    }
}

namespace UniRx.Triggers
{
    /// <summary>Sends a value in each Update of the object it sits on.</summary>
    public class ObservableUpdateTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> update = new Subject<Unit>();
        void Update() => update.OnNext(Unit.Default);
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            var trigger = component.GetComponent<ObservableUpdateTrigger>() ?? component.gameObject.AddComponent<ObservableUpdateTrigger>();
            return trigger.update;
        }
    }
}

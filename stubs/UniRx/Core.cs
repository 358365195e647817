// Stand-in for UniRx (reactive extensions for Unity): own small implementation of the members this game calls.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IObservable<out T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface IObserver<in T>
    {
        void OnNext(T value);
        void OnError(Exception error);
        void OnCompleted();
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T> { }

    /// <summary>The "no value" value: what an observable of nothing in particular emits.</summary>
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();
        public bool Equals(Unit other) { return true; }
        public override bool Equals(object obj) { return obj is Unit; }
        public override int GetHashCode() { return 0; }
        public override string ToString() { return "()"; }
        public static bool operator ==(Unit a, Unit b) { return true; }
        public static bool operator !=(Unit a, Unit b) { return false; }
    }

    /// <summary>A pair with value equality (usable as a dictionary key).</summary>
    [Serializable]
    public class Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
    {
        public Tuple(T1 item1, T2 item2) { Item1 = item1; Item2 = item2; }

        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }

        public bool Equals(Tuple<T1, T2> other)
        {
            return !ReferenceEquals(other, null)
                && EqualityComparer<T1>.Default.Equals(Item1, other.Item1)
                && EqualityComparer<T2>.Default.Equals(Item2, other.Item2);
        }
        public override bool Equals(object obj) { return Equals(obj as Tuple<T1, T2>); }
        public override int GetHashCode()
        {
            return EqualityComparer<T1>.Default.GetHashCode(Item1) * 31 + EqualityComparer<T2>.Default.GetHashCode(Item2);
        }
        public override string ToString() { return "(" + Item1 + ", " + Item2 + ")"; }
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = new AnonymousDisposable(null);
        /// <summary>
        /// This is internal here, while UniRx's Disposable.Create is public, so game code cannot
        /// call it with this library.
        /// </summary>
        internal static IDisposable Create(Action dispose) { return new AnonymousDisposable(dispose); }
    }

    /// <summary>A group of disposables disposed together; added after disposal means disposed at once.</summary>
    public sealed class CompositeDisposable : IDisposable
    {
        private List<IDisposable> items = new List<IDisposable>();

        public bool IsDisposed { get { return items == null; } }

        public void Add(IDisposable item)
        {
            if (item == null) throw new ArgumentNullException("item");
            if (items == null) item.Dispose();
            else items.Add(item);
        }

        /// <summary>
        /// This is internal and returns nothing, whereas UniRx's CompositeDisposable.Remove is
        /// public and returns whether the item was found; both dispose the removed item. UniRx's
        /// class also offers Count, Clear and Contains, which this one lacks.
        /// </summary>
        internal void Remove(IDisposable item)
        {
            if (items != null && items.Remove(item)) item.Dispose();
        }

        public void Dispose()
        {
            var current = items;
            items = null;
            if (current != null) foreach (var item in current) item.Dispose();
        }
    }

    /// <summary>Broadcasts to its observers; after OnError/OnCompleted it is ended and tells late subscribers so.</summary>
    public class Subject<T> : ISubject<T>
    {
        /// <summary>
        /// Unlike UniRx's Subject, this one does not implement IDisposable and has no HasObservers.
        /// </summary>
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        private bool ended;
        private Exception error;

        public void OnNext(T value)
        {
            if (ended) return;
            foreach (var observer in observers.ToArray()) observer.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (error == null) throw new ArgumentNullException("error");
            End(error);
        }

        public void OnCompleted() { End(null); }

        private void End(Exception e)
        {
            if (ended) return;
            ended = true;
            error = e;
            var current = observers.ToArray();
            observers.Clear();
            foreach (var observer in current)
            {
                if (e != null) observer.OnError(e); else observer.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException("observer");
            if (ended)
            {
                if (error != null) observer.OnError(error); else observer.OnCompleted();
                return Disposable.Empty;
            }
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }
    }

    public static class Observer
    {
        /// <summary>Without an onError, an error is rethrown to whoever raised it (Rx's unhandled error).</summary>
        public static IObserver<T> Create<T>(Action<T> onNext)
        {
            return new AnonymousObserver<T>(onNext, Rethrow, Nothing);
        }

        public static IObserver<T> Create<T>(Action<T> onNext, Action<Exception> onError)
        {
            return new AnonymousObserver<T>(onNext, onError, Nothing);
        }

        public static IObserver<T> Create<T>(Action<T> onNext, Action onCompleted)
        {
            return new AnonymousObserver<T>(onNext, Rethrow, onCompleted);
        }

        internal static void Rethrow(Exception e) { throw e; }
        internal static void Nothing() { }
    }

    // ---- plumbing shared by the factories and operators ----

    internal sealed class AnonymousDisposable : IDisposable
    {
        private Action dispose;
        public AnonymousDisposable(Action dispose) { this.dispose = dispose; }
        public void Dispose()
        {
            var action = dispose;
            dispose = null;
            if (action != null) action();
        }
    }

    /// <summary>Holds one disposable that may arrive after the holder was disposed (then it is disposed on arrival).</summary>
    internal sealed class Holder : IDisposable
    {
        private IDisposable held;
        private bool disposed;

        public void Set(IDisposable d)
        {
            if (disposed) d.Dispose();
            else held = d;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            var d = held;
            held = null;
            if (d != null) d.Dispose();
        }
    }

    /// <summary>An observer that can tell whether anything it passes on would still be heard.</summary>
    internal interface IStoppable
    {
        bool IsStopped { get; }
    }

    /// <summary>Terminal observer from delegates: nothing after the first OnError/OnCompleted.</summary>
    internal sealed class AnonymousObserver<T> : IObserver<T>, IStoppable
    {
        private readonly Action<T> onNext;
        private readonly Action<Exception> onError;
        private readonly Action onCompleted;
        private bool stopped;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            if (onNext == null) throw new ArgumentNullException("onNext");
            this.onNext = onNext;
            this.onError = onError ?? Observer.Rethrow;
            this.onCompleted = onCompleted ?? Observer.Nothing;
        }

        public bool IsStopped { get { return stopped; } }
        public void OnNext(T value) { if (!stopped) onNext(value); }
        public void OnError(Exception error) { if (stopped) return; stopped = true; onError(error); }
        public void OnCompleted() { if (stopped) return; stopped = true; onCompleted(); }
    }

    /// <summary>
    /// The observer handed to a subscribe function: passes calls on until the first OnError/OnCompleted
    /// or until disposed, and on either ends the subscription (disposes what the subscribe function returned).
    /// </summary>
    internal sealed class Sink<T> : IObserver<T>, IStoppable, IDisposable
    {
        private readonly IObserver<T> observer;
        private readonly bool safe;
        private bool stopped, disposed;
        private IDisposable upstream;

        public Sink(IObserver<T> observer, bool safe) { this.observer = observer; this.safe = safe; }

        public bool IsStopped
        {
            get
            {
                var next = observer as IStoppable;
                return stopped || disposed || (next != null && next.IsStopped);
            }
        }

        public void SetUpstream(IDisposable d)
        {
            if (disposed) { if (d != null) d.Dispose(); }
            else upstream = d;
        }

        public void OnNext(T value)
        {
            if (stopped || disposed) return;
            if (!safe) { observer.OnNext(value); return; }
            try { observer.OnNext(value); }
            catch (Exception e) { OnError(e); }
        }

        public void OnError(Exception error)
        {
            if (stopped || disposed) return;
            stopped = true;
            try { observer.OnError(error); } finally { Dispose(); }
        }

        public void OnCompleted()
        {
            if (stopped || disposed) return;
            stopped = true;
            try { observer.OnCompleted(); } finally { Dispose(); }
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            var d = upstream;
            upstream = null;
            if (d != null) d.Dispose();
        }
    }

    /// <summary>An operator's observer on its source: delegates, stopped when the operator's own sink is.</summary>
    internal sealed class Relay<T> : IObserver<T>, IStoppable
    {
        private readonly IStoppable owner;
        private readonly Action<T> onNext;
        private readonly Action<Exception> onError;
        private readonly Action onCompleted;

        public Relay(IStoppable owner, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.owner = owner;
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public bool IsStopped { get { return owner.IsStopped; } }
        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { onError(error); }
        public void OnCompleted() { onCompleted(); }
    }

    /// <summary>Observable from a subscribe function that gets a <see cref="Sink{T}"/>.</summary>
    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<Sink<T>, IDisposable> subscribe;
        private readonly bool safe;

        public AnonymousObservable(Func<Sink<T>, IDisposable> subscribe, bool safe)
        {
            this.subscribe = subscribe;
            this.safe = safe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException("observer");
            var sink = new Sink<T>(observer, safe);
            if (!safe)
            {
                sink.SetUpstream(subscribe(sink));
                return sink;
            }
            try { sink.SetUpstream(subscribe(sink)); }
            catch (Exception e) { sink.OnError(e); }
            return sink;
        }
    }
}

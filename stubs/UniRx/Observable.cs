// Stand-in for UniRx (reactive extensions for Unity): own small implementation of the members this game calls.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static partial class Observable
    {
        internal static IObservable<T> Make<T>(Func<Sink<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T>(subscribe, false);
        }

        /// <summary>Each subscription runs <paramref name="subscribe"/>; what it returns is disposed when the
        /// subscription ends. Calls after OnError/OnCompleted are dropped.</summary>
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            if (subscribe == null) throw new ArgumentNullException("subscribe");
            return new AnonymousObservable<T>(o => subscribe(o), false);
        }

        /// <summary>Like Create, but an exception thrown by the subscribe function or by the observer's
        /// OnNext goes to OnError.</summary>
        public static IObservable<T> CreateSafe<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            if (subscribe == null) throw new ArgumentNullException("subscribe");
            return new AnonymousObservable<T>(o => subscribe(o), true);
        }

        public static IObservable<T> Return<T>(T value)
        {
            return Make<T>(o =>
            {
                o.OnNext(value);
                o.OnCompleted();
                return Disposable.Empty;
            });
        }

        public static IObservable<T> Empty<T>()
        {
            return Make<T>(o =>
            {
                o.OnCompleted();
                return Disposable.Empty;
            });
        }

        /// <summary>Emits the elements in order, then completes; stops early once nobody listens.</summary>
        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return Make<T>(o =>
            {
                try
                {
                    foreach (var item in source)
                    {
                        if (o.IsStopped) return Disposable.Empty;
                        o.OnNext(item);
                    }
                }
                catch (Exception e)
                {
                    o.OnError(e);
                    return Disposable.Empty;
                }
                o.OnCompleted();
                return Disposable.Empty;
            });
        }

        /// <summary>Pairs the n-th element of <paramref name="first"/> with the n-th of <paramref name="second"/>;
        /// completes when one side has completed and no element of it waits for a partner.
        /// Called as Observable.Zip(a, b, f) or a.Zip(b, f).</summary>
        public static IObservable<TResult> Zip<TLeft, TRight, TResult>(this IObservable<TLeft> first, IObservable<TRight> second, Func<TLeft, TRight, TResult> resultSelector)
        {
            if (first == null) throw new ArgumentNullException("first");
            if (second == null) throw new ArgumentNullException("second");
            if (resultSelector == null) throw new ArgumentNullException("resultSelector");
            return Make<TResult>(o =>
            {
                var lefts = new Queue<TLeft>();
                var rights = new Queue<TRight>();
                bool leftDone = false, rightDone = false;
                Action drain = () =>
                {
                    while (lefts.Count > 0 && rights.Count > 0)
                    {
                        TResult result;
                        try { result = resultSelector(lefts.Dequeue(), rights.Dequeue()); }
                        catch (Exception e) { o.OnError(e); return; }
                        o.OnNext(result);
                    }
                    if ((leftDone && lefts.Count == 0) || (rightDone && rights.Count == 0)) o.OnCompleted();
                };
                var group = new CompositeDisposable();
                group.Add(first.Subscribe(new Relay<TLeft>(o, x => { lefts.Enqueue(x); drain(); }, o.OnError, () => { leftDone = true; drain(); })));
                if (o.IsStopped) return group;
                group.Add(second.Subscribe(new Relay<TRight>(o, x => { rights.Enqueue(x); drain(); }, o.OnError, () => { rightDone = true; drain(); })));
                return group;
            });
        }
    }

    public static class ObservableExtensions
    {
        /// <summary>Subscribes ignoring the values; an error is rethrown.</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return source.Subscribe(Observer.Create<T>(_ => { }));
        }

        /// <summary>Subscribes with an onNext; an error is rethrown.</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(Observer.Create(onNext));
        }
    }

    public static partial class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException("disposable");
            if (container == null) throw new ArgumentNullException("container");
            container.Add(disposable);
            return disposable;
        }
    }
}

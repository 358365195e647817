// Stand-in for UniRx (reactive extensions for Unity): own small implementation of the members this game calls.
using System;

namespace UniRx
{
    // Every operator subscribes its source once per subscription. An exception thrown by a delegate
    // passed to an operator goes to OnError. A terminal call ends the subscription and unsubscribes
    // from the sources (see Sink in Core.cs).
    public static partial class Observable
    {
        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return Make<TResult>(o => source.Subscribe(new Relay<T>(o, x =>
            {
                TResult result;
                try { result = selector(x); }
                catch (Exception e) { o.OnError(e); return; }
                o.OnNext(result);
            }, o.OnError, o.OnCompleted)));
        }

        public static IObservable<TResult> Cast<TSource, TResult>(this IObservable<TSource> source)
        {
            return source.Select(x => (TResult)(object)x);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Make<T>(o => source.Subscribe(new Relay<T>(o, x =>
            {
                bool pass;
                try { pass = predicate(x); }
                catch (Exception e) { o.OnError(e); return; }
                if (pass) o.OnNext(x);
            }, o.OnError, o.OnCompleted)));
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
        {
            return Make<T>(o => source.Subscribe(new Relay<T>(o, x =>
            {
                try { onNext(x); }
                catch (Exception e) { o.OnError(e); return; }
                o.OnNext(x);
            }, o.OnError, o.OnCompleted)));
        }

        /// <summary>Runs <paramref name="onSubscribe"/> on each subscription, before subscribing the source.</summary>
        public static IObservable<T> DoOnSubscribe<T>(this IObservable<T> source, Action onSubscribe)
        {
            return Make<T>(o =>
            {
                try { onSubscribe(); }
                catch (Exception e) { o.OnError(e); return Disposable.Empty; }
                return source.Subscribe(o);
            });
        }

        /// <summary>Merges the sequences <paramref name="selector"/> gives for each element; completes when the
        /// source and every inner sequence have completed.</summary>
        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
        {
            return Make<TResult>(o =>
            {
                var group = new CompositeDisposable();
                var active = 1;
                Action completeOne = () => { if (--active == 0) o.OnCompleted(); };
                var outer = new Holder();
                group.Add(outer);
                outer.Set(source.Subscribe(new Relay<T>(o, x =>
                {
                    IObservable<TResult> inner;
                    try { inner = selector(x); }
                    catch (Exception e) { o.OnError(e); return; }
                    active++;
                    var holder = new Holder();
                    group.Add(holder);
                    holder.Set(inner.Subscribe(new Relay<TResult>(o, o.OnNext, o.OnError, () =>
                    {
                        group.Remove(holder);
                        completeOne();
                    })));
                }, o.OnError, completeOne)));
                return group;
            });
        }

        /// <summary>The elements of the newest inner sequence; each new one unsubscribes the one before. Completes when
        /// the outer and the newest inner have completed.</summary>
        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources)
        {
            return Make<T>(o =>
            {
                var current = new Holder();
                var latest = 0;
                bool outerDone = false, innerDone = true;
                var outer = sources.Subscribe(new Relay<IObservable<T>>(o, inner =>
                {
                    var id = ++latest;
                    current.Dispose();
                    var holder = current = new Holder();
                    innerDone = false;
                    holder.Set(inner.Subscribe(new Relay<T>(o, x => { if (id == latest) o.OnNext(x); }, o.OnError, () =>
                    {
                        if (id != latest) return;
                        innerDone = true;
                        if (outerDone) o.OnCompleted();
                    })));
                }, o.OnError, () =>
                {
                    outerDone = true;
                    if (innerDone) o.OnCompleted();
                }));
                return Disposable.Create(() => { outer.Dispose(); current.Dispose(); });
            });
        }

        /// <summary>The first element, then completes; an error if the source completes empty.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Make<T>(o => source.Subscribe(new Relay<T>(o, x =>
            {
                o.OnNext(x);
                o.OnCompleted();
            }, o.OnError, () => o.OnError(new InvalidOperationException("sequence is empty")))));
        }

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.Where(predicate).First();
        }

        /// <summary>The first element, or default(T) if the source completes empty; then completes.</summary>
        public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source)
        {
            return Make<T>(o => source.Subscribe(new Relay<T>(o, x =>
            {
                o.OnNext(x);
                o.OnCompleted();
            }, o.OnError, () =>
            {
                o.OnNext(default(T));
                o.OnCompleted();
            })));
        }

        /// <summary>The first <paramref name="count"/> elements, then completes.</summary>
        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            if (count < 0) throw new ArgumentOutOfRangeException("count");
            if (count == 0) return Empty<T>();
            return Make<T>(o =>
            {
                var left = count;
                return source.Subscribe(new Relay<T>(o, x =>
                {
                    left--;
                    o.OnNext(x);
                    if (left == 0) o.OnCompleted();
                }, o.OnError, o.OnCompleted));
            });
        }

        /// <summary>On an error of type <typeparamref name="TException"/>, continues with the handler's sequence;
        /// other errors pass on.</summary>
        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler)
            where TException : Exception
        {
            return Make<T>(o =>
            {
                var group = new CompositeDisposable();
                var first = new Holder();
                group.Add(first);
                first.Set(source.Subscribe(new Relay<T>(o, o.OnNext, e =>
                {
                    var error = e as TException;
                    if (error == null) { o.OnError(e); return; }
                    IObservable<T> next;
                    try { next = errorHandler(error); }
                    catch (Exception thrown) { o.OnError(thrown); return; }
                    group.Remove(first);
                    var second = new Holder();
                    group.Add(second);
                    second.Set(next.Subscribe(o));
                }, o.OnCompleted)));
                return group;
            });
        }

        /// <summary>Ignores the elements; when the source completes, emits one Unit and completes.</summary>
        public static IObservable<Unit> AsSingleUnitObservable<T>(this IObservable<T> source)
        {
            return Make<Unit>(o => source.Subscribe(new Relay<T>(o, _ => { }, o.OnError, () =>
            {
                o.OnNext(Unit.Default);
                o.OnCompleted();
            })));
        }
    }
}

// Stand-in for UniRx (reactive extensions for Unity): own small implementation of the members this game calls.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    // The members that live on Unity's frames: coroutines run on a hidden runner kept across scene loads.
    public static partial class Observable
    {
        /// <summary>Emits 0, 1, 2, … once every <paramref name="period"/> of game time; disposing stops it.</summary>
        public static IObservable<long> Interval(TimeSpan period)
        {
            return Make<long>(o => CoroutineRunner.Run(IntervalLoop((float)period.TotalSeconds, o)));
        }

        private static IEnumerator IntervalLoop(float seconds, Sink<long> o)
        {
            for (long i = 0; ; i++)
            {
                yield return new WaitForSeconds(seconds);
                if (o.IsStopped) yield break;
                o.OnNext(i);
            }
        }

        /// <summary>Runs the coroutine <paramref name="coroutine"/> gives as a Unity coroutine; emits one Unit and
        /// completes when it ends, or errors if it throws. Disposing stops it.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            if (coroutine == null) throw new ArgumentNullException("coroutine");
            return Make<Unit>(o => CoroutineRunner.Run(Drive(coroutine(), o)));
        }

        /// <summary>The coroutine as an observable: see FromCoroutine (it can run only once).</summary>
        public static IObservable<Unit> ToObservable(this IEnumerator coroutine)
        {
            if (coroutine == null) throw new ArgumentNullException("coroutine");
            return FromCoroutine(() => coroutine);
        }

        private static IEnumerator Drive(IEnumerator coroutine, Sink<Unit> o)
        {
            while (true)
            {
                bool more;
                try { more = coroutine.MoveNext(); }
                catch (Exception e) { o.OnError(e); yield break; }
                if (!more) break;
                yield return coroutine.Current;
            }
            o.OnNext(Unit.Default);
            o.OnCompleted();
        }

        /// <summary>Emits a Unit on each click of the button.</summary>
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            if (button == null) throw new ArgumentNullException("button");
            return Make<Unit>(o =>
            {
                UnityAction listener = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(listener);
                return Disposable.Create(() => button.onClick.RemoveListener(listener));
            });
        }
    }

    public static partial class DisposableExtensions
    {
        /// <summary>Disposes <paramref name="disposable"/> when the component's GameObject is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException("disposable");
            if (component == null) throw new ArgumentNullException("component");
            component.gameObject.AddComponent<DisposeOnDestroy>().disposable = disposable;
            return disposable;
        }
    }

    /// <summary>Added to a GameObject by AddTo: disposes its disposable when the GameObject is destroyed.</summary>
    internal sealed class DisposeOnDestroy : MonoBehaviour
    {
        internal IDisposable disposable;

        private void OnDestroy()
        {
            var d = disposable;
            disposable = null;
            if (d != null) d.Dispose();
        }
    }

    /// <summary>The hidden GameObject (kept across scene loads) whose MonoBehaviour runs UniRx's coroutines.</summary>
    internal sealed class CoroutineRunner : MonoBehaviour
    {
        private static CoroutineRunner instance;

        internal static IDisposable Run(IEnumerator routine)
        {
            if (instance == null)
            {
                var go = new GameObject("UniRx CoroutineRunner");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<CoroutineRunner>();
            }
            var runner = instance;
            var coroutine = runner.StartCoroutine(routine);
            return Disposable.Create(() =>
            {
                if (runner != null) runner.StopCoroutine(coroutine);
            });
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(instance, this)) instance = null;
        }
    }
}

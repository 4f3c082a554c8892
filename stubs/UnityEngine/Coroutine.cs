// Stand-in for Unity's coroutine types (Coroutine, yield instructions) and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it finishes.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal object Waiting;
        internal float ResumeAt;
        internal int ReadyFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            Owner = owner;
            Stack.Push(root);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Waits while keepWaiting is true (checked once a frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => _predicate();
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();
        private static readonly object NextFrame = new object();
        private static readonly object EndOfFrame = new object();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine continue failure: routine is null");
                return null;
            }
            if (owner.IsDestroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            _running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && ReferenceEquals(co.Owner, owner)) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in _running.ToArray())
                if (ReferenceEquals(co.Owner, owner)) Finish(co);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in _running) co.Done = true;
            _running.Clear();
        }

        private static void Finish(Coroutine co)
        {
            co.Done = true;
            _running.Remove(co);
        }

        internal static void RunFrame()
        {
            foreach (Coroutine co in _running.ToArray())
            {
                if (co.Done || co.ReadyFrame > Time.frameCount) continue;
                bool ready;
                if (co.Waiting == NextFrame) ready = true;
                else if (co.Waiting is WaitForSeconds) ready = Time.time >= co.ResumeAt - 1e-5f;
                else if (co.Waiting is Coroutine other) ready = other.Done;
                else ready = false;
                if (ready) Advance(co);
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (Coroutine co in _running.ToArray())
                if (!co.Done && co.Waiting == EndOfFrame) Advance(co);
        }

        private static void Advance(Coroutine co)
        {
            co.Waiting = null;
            while (!co.Done)
            {
                if (co.Owner.IsDestroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.Done) return;
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.ReadyFrame = Time.frameCount + 1;
                switch (yielded)
                {
                    case WaitForSeconds wait:
                        co.Waiting = wait;
                        co.ResumeAt = Time.time + wait.Seconds;
                        break;
                    case WaitForEndOfFrame _:
                        co.Waiting = EndOfFrame;
                        break;
                    case Coroutine other:
                        co.Waiting = other;
                        break;
                    default:
                        co.Waiting = NextFrame;
                        break;
                }
                return;
            }
        }
    }
}

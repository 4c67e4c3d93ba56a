/*
 * Runs a producer/consumer test that shows its output in the attached Text. A background thread
 * adds a TestMessage to a queue once per second. A coroutine drains the queue every three seconds
 * of real time and appends each message's Id, or "x," when it finds nothing to take. Both sides
 * guard the queue with one shared semaphore. OnEnable starts the thread once and starts the
 * coroutine on every enable. OnDisable stops only the coroutine, and OnDestroy aborts the thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Commons.Unity.Logging;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Debugging
{
    /// <summary>
    /// Use this class as a playground to copy and paste snippets of code.
    /// </summary>
    [RequireComponent (typeof (Text))] public sealed class DebugAsync : MonoBehaviour
    {
        private const string TAG = "DebugAsync";
        /// <summary>
        /// The semaphore has a count of 1, so it works as a mutex. Because it is static, every
        /// instance of this component shares it.
        /// </summary>
        private static readonly Semaphore semaphore = new Semaphore (1, 1);
        private readonly UnityDebugLogger Log = Game.Services.Services.Current.UnityDebugLogger;
        private readonly Queue<TestMessage> messageQueue = new Queue<TestMessage> ();
        private Text text;
        private Thread backgroundThread;
        private Coroutine updateStateCoroutine;

        private void Run ()
        {
            try {
                while ( true ) {
                    // Blocks until the coroutine has finished draining and released the semaphore.
                    semaphore.WaitOne ();
                    // Released in finally, so an abort while the lock is held does not keep it taken.
                    try {
                        messageQueue.Enqueue (
                            TestMessage.Create (type: 2, (long) DateTime.UtcNow.TimeOfDay.TotalMilliseconds));
                    }
                    finally {
                        semaphore.Release ();
                    }
                    // The sleep runs outside the lock so the coroutine can acquire it. About three
                    // messages build up between drains.
                    Thread.Sleep (1000);
                }
            }
            catch ( ThreadAbortException ) {
            }
            catch ( Exception ) {
            }
        }

        #region MonoBehaviours

        internal void Awake ()
        {
            text = GetComponent<Text> ();
        }

        internal void OnEnable ()
        {
            text.text += "Resuming...\n";
            // The thread is created only once per component. Disabling and re-enabling restarts
            // the coroutine, but the same thread keeps enqueuing while the component is disabled.
            if ( backgroundThread == null ) {
                backgroundThread = new Thread (Run) { IsBackground = true };
                backgroundThread.Start ();
            }
            updateStateCoroutine = StartCoroutine (UpdateState ());
        }

        internal void Start ()
        {
            text.text += "[START]";
        }

        internal void OnDisable ()
        {
            if ( updateStateCoroutine != null ) {
                StopCoroutine (updateStateCoroutine);
                updateStateCoroutine = null;
            }
            text.text += "\nPausing...\n";
        }

        internal void OnDestroy ()
        {
            if ( backgroundThread != null ) {
                // Aborting lets the catch in Run end the thread.
                backgroundThread.Abort ();
                backgroundThread = null;
            }
        }

        #endregion

        #region Test

        internal IEnumerator UpdateState ()
        {
            while ( true ) {
                yield return new WaitForSecondsRealtime (3);
                // WaitOne(0) returns at once instead of blocking the main thread. If the queue is
                // empty or the producer holds the lock, this tick appends "x," and the queue is
                // left for the next tick.
                if ( messageQueue.Count > 0 && semaphore.WaitOne (0) ) {
                    while ( messageQueue.Count > 0 ) {
                        var message = messageQueue.Dequeue ();
                        text.text += message.Id + ",";
                    }
                    // Released only in this branch, because the else branch never acquired it.
                    semaphore.Release ();
                } else {
                    text.text += "x,";
                }
            }
        }

        #endregion
    }
}

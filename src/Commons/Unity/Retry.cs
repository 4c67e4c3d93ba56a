using System;
using System.Collections;
using UnityEngine;

namespace Commons.Unity
{
	/// <summary>
	/// Calls an attempt after a delay and again after waits growing by the back-off factor (1, 2,
	/// 4 ... seconds for delay 1 and back-off 2), up to maxAttempts, until stopped; it runs on
	/// Routine's manager. The attempt returns true to keep the retries going (its request answers
	/// later: the owner calls Stop once it has succeeded), false to end them.
	/// </summary>
	public class Retry
	{
		private readonly float delay;
		private readonly float backoff;
		private readonly int maxAttempts;
		private readonly Func<Retry, bool> attempt;
		private MonoBehaviour host;
		private Coroutine coroutine;

		public Retry(float delay, float backoff, int maxAttempts, Func<Retry, bool> attempt)
		{
			this.delay = delay;
			this.backoff = backoff;
			this.maxAttempts = maxAttempts;
			this.attempt = attempt;
		}

		public void Start()
		{
			Stop();
			host = Routine.Manager;
			coroutine = host.StartCoroutine(Run());
		}

		public void Stop()
		{
			if (coroutine != null)
			{
				host.StopCoroutine(coroutine);
				coroutine = null;
			}
		}

		private IEnumerator Run()
		{
			var wait = delay;
			for (var i = 0; i < maxAttempts; i++)
			{
				yield return new WaitForSeconds(wait);
				// Stop from within the attempt ends the retries too.
				if (!attempt(this) || coroutine == null)
				{
					break;
				}
				wait *= backoff;
			}
			coroutine = null;
		}
	}
}

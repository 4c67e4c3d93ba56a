/*
 * Runs a list of actions one per Call: the root's current pointer walks along the next links that
 * Then builds, and once past the last node Call does nothing.
 */
using System;

namespace Scripts.Tutorial
{
	public class CallChain
	{
		private CallChain current;
		private CallChain next;
		private readonly Action action;

		// root node
		public CallChain(Action action)
		{
			current = this;
			this.action = action;
		}

		public CallChain Then(Action action)
		{
			next = new CallChain(action);
			return next;
		}

		public void Call()
		{
			if (current != null)
			{
				current.action.Invoke();
				current = current.next;
			}
		}
	}
}

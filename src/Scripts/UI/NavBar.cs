/*
 * Maps integer indexes to groups of switchables and keeps one index current. On each switch it
 * tells the old group it was left and the new group it was entered; current starts at -1, meaning
 * none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	[RequireComponent(typeof(Button))]
	public sealed class NavBar : MonoBehaviour, ISwitcher<int>
	{
		private readonly IDictionary<int, List<ISwitchable>> dict = new Dictionary<int, List<ISwitchable>>();

		private int current = -1;

		public void Register(int index, ISwitchable switchable)
		{
			if (!dict.ContainsKey(index))
			{
				dict[index] = new List<ISwitchable>();
				dict[index].Add(switchable);
			}
			else if (!dict[index].Contains(switchable))
			{
				dict[index].Add(switchable);
			}
		}

		public void Unregister(int index, ISwitchable switchable)
		{
			if (dict.ContainsKey(index))
			{
				dict[index].Remove(switchable);
			}
		}

		/// <summary>
		/// Requests for the current index or for an unregistered one are ignored. For example,
		/// going from 0 to 2 calls OnSwitchedFrom on index 0's group and then OnSwitchedTo on index
		/// 2's group.
		/// </summary>
		public void RequestSwitch(int index)
		{
			if (index == current)
			{
				return;
			}
			if (!dict.ContainsKey(index))
			{
				return;
			}
			if (current >= 0)
			{
				foreach (ISwitchable switchable in dict[current])
				{
					switchable.OnSwitchedFrom();
				}
			}
			current = index;
			foreach (ISwitchable switchable in dict[index])
			{
				switchable.OnSwitchedTo();
			}
		}
	}
}

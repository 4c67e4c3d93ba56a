/*
 * A counter over the inclusive range From to To; every set, increase or decrease wraps back into
 * that range, and enumeration yields the range in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public struct WrapCounter : IEnumerable
{
	public WrapCounter(int from, int to) { Value= From= from; Length= to-from+1; }
	public int Value { get; private set; }
	public int Length { get; private set; }
	public int From { get; private set; }
	public int To { get { return From+Length-1; } }

	/// <summary>
	/// C#'s % keeps the dividend's sign, so a negative remainder gets Length added: From 1, To 5,
	/// value -1 gives v -2, then 3, so Value is 4.
	/// </summary>
	public int SetValue(int value) { int v = (value-From)%Length; Value= From+(v<0 ? v+Length : v); return Value; }
	public int Increase(int value=1) { return SetValue(Value+value); }
	public int Decrease(int value=1) { return SetValue(Value-value); }


	IEnumerator IEnumerable.GetEnumerator() { int last= To; for ( int i= From; i<=last; i++ ) yield return i; }
}

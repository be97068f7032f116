/*
 * Contract for objects that move forward one step when Advance is called.
 */
using UnityEngine;

public interface IAdvanced
{
	void Advance();
}

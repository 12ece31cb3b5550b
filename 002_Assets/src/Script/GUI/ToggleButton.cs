/*
 * Two-state control that passes its state to Show for child On and the opposite to child Off.
 */
using UnityEngine;

public class ToggleButton : ScriptBase
{
	Link<Transform> on = new Link<Transform>("On");
	Link<Transform> off = new Link<Transform>("Off");

	bool state;

	public bool State
	{
		get { return state; }
		set
		{
			state = value;
			Show(on, state);
			Show(off, !state);
		}
	}

	void Awake()
	{
		// Reapplies the current value, which is false unless set earlier, so both children match
		// it on wake.
		State = state;
	}
}

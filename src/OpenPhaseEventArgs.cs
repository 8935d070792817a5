/*
 * Event asking to open a stage by its int PhaseId, which only the constructor sets.
 */
using GameFramework.Event;
using UnityEngine;

public class OpenPhaseEventArgs : GameEventArgs
{
	public OpenPhaseEventArgs(int phase)
	{
		PhaseId = phase;
	}
    
	public int PhaseId { get; private set; }

	public override int Id
	{
		get { return EventId; }
	}

	public override void Clear()
	{
	}

	public static readonly int EventId = typeof(OpenPhaseEventArgs).GetHashCode();
}

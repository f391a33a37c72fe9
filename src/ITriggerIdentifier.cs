using UnityEngine;

/// <summary>
/// Given a trigger and whether the event is an enter or not.
/// </summary>
public interface ITriggerIdentifier
{
	void Identify(IdentifyTrigger c, bool enter);
}

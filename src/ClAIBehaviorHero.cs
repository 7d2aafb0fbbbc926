using UnityEngine;

/// <summary>
/// Kind of behaviour a hero's own AI would use; Charactor only tests for it with "is".
/// </summary>
public abstract class ClAIBehaviorHero : ClAIBehavior
{
	protected ClAIBehaviorHero(Charactor owner)
		: base(owner)
	{
	}
}

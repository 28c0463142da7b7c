/// <summary>
/// Callback that an implementer receives when an animation trigger finishes.
/// </summary>
public interface AnimObserver
{
	void animationTriggerFinished();
}

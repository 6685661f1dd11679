namespace Quest.Toad.Publishing
{
	/// <summary>
	/// An action a publishing engine publishes (IPublishingEngine.CurrentActions, PublishAction);
	/// the engine fills in its data sources.
	/// </summary>
	public class PublishingAction
	{
	}
}

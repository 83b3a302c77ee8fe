namespace Prime31
{
	/// <summary>
	/// Plain data record of a quest's current milestone. No file reads its fields, so it holds none.
	/// </summary>
	public class GPGQuestMilestone
	{
	}
}

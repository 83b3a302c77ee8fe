/*
 * Quest data holder that stores its state as a raw integer and exposes it as GPGQuestState through
 * stateEnum; the timestamps are DateTime values.
 */
using System;

namespace Prime31
{
	public enum GPGQuestState
	{
		Upcoming,
		Open,
		Accepted,
		Completed,
		Failed
	}


	public class GPGQuest
	{
		public string questId;
		public string name;
		public string questDescription;
		public string iconUrl;
		public string bannerUrl;
		public int state;
		
		public DateTime startTimestamp;
		public DateTime expirationTimestamp;
		public DateTime acceptedTimestamp;
		public GPGQuestMilestone currentMilestone;
		
		/// <summary>
		/// The cast does no range check, so an integer outside 0 to 4 yields an unnamed enum value.
		/// </summary>
		public GPGQuestState stateEnum { get { return (GPGQuestState)state; } }	
	}
}

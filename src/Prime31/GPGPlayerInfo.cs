/*
 * Plain data holder for a player's identity, avatar links at two resolutions, title, experience
 * points, and current and next levels.
 */
namespace Prime31
{
	public class GPGPlayerInfo
	{
		public string avatarUri;
		public string avatarUrl;
		public string avatarUriHiRes;
		public string avatarUrlHiRes;
		public string name;
		public string playerId;
		public string title;
		public long currentExperiencePoints;
		public long lastLevelUpTimestamp;
		public GPGPlayerLevel currentLevel;
		public GPGPlayerLevel nextLevel;
	}
}

/*
 * Plain data holder for one level number and its experience-point range.
 */
namespace Prime31
{
	public class GPGPlayerLevel
	{
		public int level;
		public long minExperiencePoints;
		public long maxExperiencePoints;
	}
}

/*
 * Plain data holder for one event: id, name, description, image, count and visibility.
 */
namespace Prime31
{
	public class GPGEvent
	{
		public long count;
		public string eventDescription;
		public string eventId;
		public string imageUrl;
		public string name;
		public bool visible;
	}
}

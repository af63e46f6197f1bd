/*
 * Byte-sized enum for whether ads are on, off, or either state.
 */
namespace Ads
{
	public enum AdsState : byte
	{
		Any,
		On,
		Off
	}
}

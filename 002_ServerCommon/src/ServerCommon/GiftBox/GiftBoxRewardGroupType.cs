/*
 * Gift box reward group kinds: Take at 1, Fake at 2.
 */
namespace ServerCommon.GiftBox
{
	public enum GiftBoxRewardGroupType {
		Take = 1
		,Fake = 2
	}
}

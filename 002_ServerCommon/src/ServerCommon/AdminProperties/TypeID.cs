/*
 * Numbers admin property types; DefDailyReward is the only member, fixed at 1.
 */
namespace ServerCommon.AdminProperties
{
	public enum TypeID
	{
		DefDailyReward = 1,
	}
}

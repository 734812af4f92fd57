/*
 * Four discount categories that take the implicit values 0 to 3, in order.
 */
namespace ServerCommon
{
	public enum DiscountCategory
	{
		HERO,
		EQUIP,
		DUNGEON,
		GUILD,
	}
}

/*
 * Chat-namespace parameter class that declares no fields, properties or methods.
 */
namespace ServerCommon.Chattings
{
	public class BroadCastGetHeroByeroAwakeningResultParameter
	{
	}
}

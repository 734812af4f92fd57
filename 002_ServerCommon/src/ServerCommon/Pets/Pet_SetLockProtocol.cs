/*
 * Toggles the lock flag on one pet; the result echoes the pet id and the new flag.
 */
namespace ServerCommon.Pets
{
	public class Pet_LockSwitch_Request : ClientProtocolGenenal
	{
		public long petmanidx;
		public short tlock;       //0:unlock, 1:lock
	}

	public class Pet_LockSwitch_Result
	{
		public long petmanidx;

		public short tlock;
	}
}

/*
 * Plain holders that pair a socket with a request id, or with a packet and two byte counts.
 */
namespace MyServerLibCP4
{
	public class ConnectFrame
	{
		public int reqID;
		public ASSocket socket;
	}

	public class IOFrame
	{
		public Packet packet;
		public ASSocket socket;
		public int reqByte;

		public int goingByte;
	}
}

/*
 * Carries a socket's managedID, creation tick and owning sender as one descriptor.
 */
namespace MyServerLibCP4
{
	public class ASSOCKDESC
	{
		public ASSOCKDESC() {}
		
		public INetworkSender theSender { get; set; }
		public long managedID{ get; set; }
		public int createTick{ get; set; }
	}

}

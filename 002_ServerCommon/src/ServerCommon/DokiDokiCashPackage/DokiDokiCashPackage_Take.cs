/*
 * An empty take request and a reply listing the rewards taken, plus the package's updated
 * DokiDokiCashPackageDesc state.
 */
using System.Collections.Generic;

namespace ServerCommon.DokiDokiCashPackage
{
	public class DokiDokiCashPackage_TakeRequestParameter : ClientProtocolGenenal
	{
	}
	
	public class DokiDokiCashPackage_TakeResultParameter
	{
		public List<ServerCommon.RewardValueDesc> takelist = new List<ServerCommon.RewardValueDesc>();
		public ServerCommon.CashProduct.DokiDokiCashPackageDesc state = new ServerCommon.CashProduct.DokiDokiCashPackageDesc();
	}
	
}

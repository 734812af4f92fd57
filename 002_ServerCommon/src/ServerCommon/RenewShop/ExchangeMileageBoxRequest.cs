namespace ServerCommon.RenewShop
{
	/// <summary>
	/// Exchanges the mileage points for the mileage box; the store sends nothing of its own.
	/// </summary>
	public class ExchangeMileageBoxRequest : ClientProtocolGenenal
	{
	}
}

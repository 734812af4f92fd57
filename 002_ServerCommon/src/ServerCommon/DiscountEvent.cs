/*
 * Describes a discount festival as a time window with remaining seconds and a list of per-category
 * discounts, each tied to a PacketType and a rate.
 */
using System;
using System.Collections.Generic;
using ServerCommon;

namespace ServerCommon
{
	public class DiscountFestival
	{
		public int evtidx;
		public DateTime startDate;
		public DateTime endDate;
		public int RemainTimeSec;
		public List<DiscountContent> contents = new List<DiscountContent>();
	}
	

	public class DiscountContent
	{
		public int evtidx;
		public DiscountCategory category;
		public PacketType protocol_id;
		public int discountrate;
		public string explains;
	}
}

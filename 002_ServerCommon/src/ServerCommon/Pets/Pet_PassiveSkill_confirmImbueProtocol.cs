/*
 * Confirms a passive-skill imbue on one pet slot and returns the updated pet.
 */
namespace ServerCommon.Pets
{
	public class Pet_PassiveSkill_ConfirmImbueRequestParameter : ClientProtocolGenenal
	{
		public long petmanidx;
		/// <summary>
		/// A short, the same type the imbue request uses for its slot.
		/// </summary>
		public short skillslot;
		public int PassiveSkillID;		//유저 실체크 의미 무시하고 명기
	}

	public class Pet_PassiveSkill_ConfirmImbueResultParameter
	{
		//참조
		public PetCompanion updatepet = new PetCompanion();
	}
}

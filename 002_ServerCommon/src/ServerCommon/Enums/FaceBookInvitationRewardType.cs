namespace ServerCommon.Enums
{
	public enum FaceBookInvitationRewardType
	{
		/// <summary>
		/// Starts at 1; 0 is unnamed.
		/// </summary>
		BasicInviteReward = 1,	//기본 보상
		AccrueInviteReward = 2,	// 누적 보상
	}
}

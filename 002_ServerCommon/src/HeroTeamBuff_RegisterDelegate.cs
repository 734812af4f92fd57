using System.Collections.Generic;

/// <summary>
/// Called by PopupTeamBuffRenewalCheck when the player confirms a team buff: the buff's uidx and its hero list.
/// </summary>
public delegate void HeroTeamBuff_RegisterDelegate(long _uidx, List<int> _herolist);

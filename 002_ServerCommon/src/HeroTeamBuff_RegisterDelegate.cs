using System.Collections.Generic;

public delegate void HeroTeamBuff_RegisterDelegate(long _uidx, List<int> _heroList);

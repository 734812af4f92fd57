#if DEV || UNITY_EDITOR
#else
using UnityEngine;

#endif
namespace ServerCommon {
public	enum MktType
	{
		IOS = 0,
		GooglePlay = 1,
		TStore = 2,
		Olleh = 3,
		OZ = 4,
        googleplay_norritec = 5

	}
}

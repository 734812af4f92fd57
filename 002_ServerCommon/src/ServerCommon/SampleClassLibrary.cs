// C++의 포인터 타입에 대한 C#의 처리방법 중 하나 입니다.
public delegate void delegateReceiveBinaryMessage(ref byte[] obj);	// 포인터 자체가 아닌 참조로 넘긴다.

public enum eMissionNavi
{
    WORLDMAP = 1,
    ARENA = 2,
    TOWER = 3,
    DEFENCE = 4,
    HERO = 5,
    FRIEND = 6,
    RAID = 7,
    MARBLE = 8,
    STORE_HERO = 9,
    DIMENSION = 10,
    /// <summary>
    /// Value 11 is unused; keep the explicit numbers, since navigation targets are chosen by these
    /// values.
    /// </summary>
    BOSSRAID = 12,
    HEROMIX = 13,           // 영웅 합성
}

namespace ServerCommon
{
    namespace Enums
    {
        public enum HeroAcension_ClassID
        {
            /// <summary>
            /// Class ids rise in steps of ten, from B at 10 to S at 30.
            /// </summary>
            B = 10,
            A = 20,
            S = 30,
        }
    }
}

delegate void TestDelegate();

using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServerCommon.Attendance
{
    public class AttendanceDesc
    {
        public int         remainGameTime; // 남은 기다릴 시간(분)
    }

    public class AttendancePathTile
    {
        public int         no;         // 타일주사위 넘버
        public RewardValueDesc reward = new RewardValueDesc();  // 지급된 보상간소화 구조
    }
}

namespace ServerCommon.Attendance
{
    public class GetAttendanceInfoRequestParameter : ClientProtocolGenenal
    {
    }

    public class GetAttendanceInfoResultParameter
    {
        public int         remainGameTime;             // 다음 주사위를 던질때까지 남은 게임시간(분)
        /// <summary>
        /// Daily dice uses left, not a time value.
        /// </summary>
        public int         remainDiceTime;             // 하루 남은 주사위 사용 횟수
        public int         curPathNo;                  // 현재 주사위넘버가 위치한 경로 번호
        public int         maxPath;                    // 경로의 갯수
        public int         useDia;                     // 강제 진행에 필요한 유리양(일회성)
        public List<ServerCommon.Attendance.AttendancePathTile> pathList = new List<ServerCommon.Attendance.AttendancePathTile>();    // 경유 타일
        public FinanceParameter fiance = new FinanceParameter();  // 변경된 유리 값
    }


    public class GoAttendanceRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Must be true when the wait time has not yet run out; the diamonds spent are reported by
        /// useDia.
        /// </summary>
        public bool          bUseDia;       // 주사위를 던지기까지의 시간이 부족할때는 무조건 True
        public int           diceNumber;    // 이동한 칸수
    }
}

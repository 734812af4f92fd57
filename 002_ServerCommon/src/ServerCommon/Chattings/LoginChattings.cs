using UnityEngine;
using System;
using System.Collections.Generic;


namespace ServerCommon.Chattings
{
	/// <summary>
	/// A notice bound to one language through manidx.
	/// </summary>
	public class NoticeInfo
	{
        public long manidx;    //어떤 언어의 공지인지
        public string chatmsg;
	}
    /// <summary>
    /// Sent when joining chat. guildNo is -1 when the player has no guild, so a check against zero
    /// cannot stand in for it.
    /// </summary>
    public class LoginChattingsRequestParameter
    {
        public long pid;    //세션 소유자
        public string nickname; //별칭
        public string countrycode = String.Empty;   //안드로이드로부터 받아오는 국가코드.
        /// <summary>
        /// Declared long, while the guild channel fields elsewhere are int.
        /// </summary>
        public long guildNo;	//가입한 길드가 있으면 가입한 길드의 manidx, 없으면 -1

        public string langCode; //클라이언트 언어
        public int prevArenaGrade; //마지막 아레나 등급 (TournamentGradeType enum 값)
        /// <summary>
        /// The zero default means no extra grade. Negative and positive values mean different
        /// ranks, so do not treat it as a count.
        /// </summary>
        public int prevArenaGrade_ex; //마지막 아레나 등급 외 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
    }
    /// <summary>
    /// Result of chat login. Both notice lists start empty, never null.
    /// </summary>
    public class LoginChattingsResultParameter
    {
        public int channelidx;  //들어가게 된 채널번호
        public string channelname; //들어가게 된 채널이름
        public int guildchannel_idx;    //길드 채널 번호
        public int channeltype;
        public List<string> noticeMessage = new List<string>();    //공지 메시지용 채팅
        /// <summary>
        /// Per-region notices. Each entry carries its language key, so the client can filter by
        /// language.
        /// </summary>
        public List<NoticeInfo> publicMessage = new List<NoticeInfo>();    //지역별 공지 메시지
    }
}

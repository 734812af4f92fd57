using UnityEngine;
using System.Collections.Generic;

namespace ServerCommon.Chattings
{
    /// <summary>
    /// A normal channel chat message.
    /// </summary>
    public class SendChatMsgRequestParameter
    {
        public string chatmsg;
        /// <summary>
        /// Spam flag set by the sender.
        /// </summary>
        public bool bSpam;

    }
    public class SendChatMsgResultParameter
    {
        /// <summary>
        /// Block state of the sender. When blocked, the message goes back only to the sender.
        /// </summary>
        public int blocktype; //채팅금지인지 아닌지 체크   블록안당했으면 메시지를 보내지 않고 블록한테만 메시지 보내줌
        /// <summary>
        /// Used only when blocked, to show when the chat ban ends.
        /// </summary>
        public System.DateTime expiredate; //채팅금지면 채팅금지 시간뛰어서 알림창에 넣어준다.

    }

    /// <summary>
    /// Server-wide message request. Its result carries no data.
    /// </summary>
    public class SendPublicMsgRequestParameter
    {
        public string chatmsg;
    }
    public class SendPublicMsgResultParameter
    {
    }

    /// <summary>
    /// Guild chat message. It starts as an empty string rather than null.
    /// </summary>
    public class SendGuildChatMsgRequestParameter
    {
        public string chatmsg = string.Empty;

    }
    public class SendGuildChatMsgResultParameter
    {
    }

    /// <summary>
    /// Pushed to channel members for each chat message. The grade fields let receivers show the
    /// sender's arena badge.
    /// </summary>
    public class ChatMsgNotificationParameter
    {
        public string sender = string.Empty;
        public string chatmsg = string.Empty;
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }
    /// <summary>
    /// Per-language notices pushed to clients. The list starts empty.
    /// </summary>
    public class PublicMsgNotificationParameter
    {
        public List<NoticeInfo> noticelist= new List<NoticeInfo>();
    }

    /// <summary>
    /// Plain notice lines with no language key.
    /// </summary>
    public class NoticeMsgNotificationParameter
    {
        public List<string> chatmsg = new List<string>();
    }

    /// <summary>
    /// Asks the server to announce a hero pick. The result is empty, and others receive
    /// PickHeroNotificationParameter.
    /// </summary>
    public class BroadCastPickHeroRequestParameter
    {
        public int heroidx;

    }
    public class BroadCastPickHeroResultParameter
    {
    }
    /// <summary>
    /// Announcement of a hero pick. All Broadcast notifications share the who, countrycode, accidx,
    /// grade and channelidx fields, so a shared renderer can read them alike.
    /// </summary>
    public class PickHeroNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int heroidx; //획득한 영웅
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Announces a fused hero. Receivers get FusionHeroNotificationParameter.
    /// </summary>
    public class BroadCastFusionHeroRequestParameter
    {
        public int heroidx;

    }
    public class BroadCastFusionHeroResultParameter
    {
    }
    public class FusionHeroNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int heroidx; //획득한 영웅
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// The server replies with the channel actually joined, which may differ from the one asked
    /// for.
    /// </summary>
    public class ChangeChatChannelRequestParameter
    {
        public int channelidx;
    }
    public class ChangeChatChannelResultParameter
    {
        public int channelidx;
        public string channelname;
    }

    /// <summary>
    /// Announces a hero gained from an ad reward.
    /// </summary>
    public class BroadCastGetHeroByAdtRewardRequestParameter
    {
        public int heroidx;

    }
    public class BroadCastGetHeroByAdtRewardResultParameter
    {
    }
    public class GetHeroByAdtRewardNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int heroidx; //획득한 영웅
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Announces a hero gained from the tower.
    /// </summary>
    public class BroadCastGetHeroByTowerHeroRequestParameter
    {
        public int heroidx;

    }
    public class BroadCastGetHeroByTowerHeroResultParameter
    {
    }
    public class GetHeroByTowerHeroNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int heroidx; //획득한 영웅
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }


    /// <summary>
    /// Announces a hero gained from a coupon.
    /// </summary>
    public class BroadCastGetHeroByCouponRequestParameter
    {
        public int heroidx;

    }
    public class BroadCastGetHeroByCouponResultParameter
    {
    }
    public class GetHeroByCouponNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int heroidx; //획득한 영웅
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }


    /// <summary>
    /// Announces an equipment pick. It is keyed by equipidx, not heroidx.
    /// </summary>
    public class BroadCastPickEquipRequestParameter
    {
        public int equipidx;

    }
    public class BroadCastPickEquipResultParameter
    {
    }
    public class PickEquipNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int equipidx; //획득한 장비
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }


    /// <summary>
    /// Announces equipment gained from a coupon.
    /// </summary>
    public class BroadCastGetEquipByCouponRequestParameter
    {
        public int equipidx;

    }
    public class BroadCastGetEquipByCouponResultParameter
    {
    }
    public class GetEquipByCouponNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int equipidx; //획득한 장비
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;


        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }


    /// <summary>
    /// Announces crafted equipment.
    /// </summary>
    public class BroadCastGetEquipByCraftingRequestParameter
    {
        public int equipidx;

    }
    public class BroadCastGetEquipByCraftingResultParameter
    {
    }
    public class GetEquipByCraftingNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int equipidx; //획득한 장비
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Announces a random hero level-up and how many levels were gained.
    /// </summary>
    public class BroadCastHeroRandomLevelUpRequestParameter
    {
        public int heroidx;
        public int lvup;

    }
    public class BroadCastHeroRandomLevelUpResultParameter
    {
    }
    public class HeroRandomLevelUpNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int heroidx; //업그레이드 된 영웅
        /// <summary>
        /// Grows in steps of ten, so 10 or 20. Receivers should not expect values such as 5.
        /// </summary>
        public int lvup; // 십단위로 증가시킨다( 10또는 20)
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Guild chat push. It has the same sender fields as the channel chat push.
    /// </summary>
    public class GuildChatMsgNotificationParameter
    {
        public string sender = string.Empty;
        public string chatmsg = string.Empty;
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Guild treasure hunter message. guildidx scopes it, and it carries no channelidx, unlike the
    /// other pushes.
    /// </summary>
    public class GuildTreasureHunterChatMsgNotificationParameter
    {
        public int guildidx;
        public string sender = string.Empty;
        public string chatmsg = string.Empty;
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
    }

    /// <summary>
    /// The server returns the guild channel to use. The client should keep that value, not compute
    /// it itself.
    /// </summary>
    public class EnterGuildChatChannelRequestParameter
    {
        public int guildidx;
    }

    public class EnterGuildChatChannelResultParameter
    {
        public int guildchannel_idx;
    }

    /// <summary>
    /// No input needed. The channel left is returned in the result.
    /// </summary>
    public class LeaveGuildChatChannelRequestParameter
    {
    }

    public class LeaveGuildChatChannelResultParameter
    {
        public int guildchannel_idx;
    }

    /// <summary>
    /// Carries no fields. Its arrival alone signals a member joining or leaving.
    /// </summary>
    public class GuildMemberChannelInOutNotificationParameter
    {
        
    }

    /// <summary>
    /// Guild raid start on a normal floor. floor is the floor fought.
    /// </summary>
    public class StartGuildRaidCombatNormalNotificationParameter
    {
        public string sender = string.Empty;
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;
        public int floor;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Normal floor clear. doorno adds which door was cleared.
    /// </summary>
    public class ClearGuildRaidCombatNormalNotificationParameter
    {
        public string sender = string.Empty;
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;
        public int floor;
        public int doorno;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Normal floor failure. It has the same fields as the start message.
    /// </summary>
    public class FailGuildRaidCombatNormalNotificationParameter
    {
        public string sender = string.Empty;
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;
        public int floor;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Boss fight start. It has no floor field.
    /// </summary>
    public class StartGuildRaidCombatBossNotificationParameter
    {
        public string sender = string.Empty;
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Boss fight end. It does not report a win or a loss.
    /// </summary>
    public class EndGuildRaidCombatBossNotificationParameter
    {
        public string sender = string.Empty;
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Guild-wide notice. manidx selects the language, as in NoticeInfo.
    /// </summary>
    public class GuildPublicMSGNotificationParameter
    {
        public long manidx;
        public int channelidx;
        public string msg;
    }
    /// <summary>
    /// Announces an awakened hero with the passive skill it gained.
    /// </summary>
    public class BroadCastGetHeroByHeroAwakeningRequestParameter
    {
        public int heroidx;
        public int PassiveSkillID;


    }
    public class BroadCastGetHeroByHeroAwakeningResultParameter
    {
    }
    public class GetHeroByHeroAwakeningNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int heroidx; //획득한 영웅
        public int PassiveSkillID; 
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    //하이드신각성
    public class BroadCastGetHeroByHeroSuperAwakeningRequestParameter
    {
        public int heroidx;
        public int PassiveSkillID1;
        public int PassiveSkillID2;

    }
    public class BroadCastGetHeroByHeroSuperAwakeningResultParameter
    {
    }
    public class GetHeroByHeroSuperAwakeningNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int heroidx; //획득한 영웅
        public int PassiveSkillID1;
        public int PassiveSkillID2;
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }



    /// <summary>
    /// Announces a hero fused with ruby.
    /// </summary>
    public class BroadCastRubyFusionHeroRequestParameter
    {
        public int heroidx;

    }
    public class BroadCastRubyFusionHeroResultParameter
    {
    }
    public class RubyFusionHeroNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int heroidx; //획득한 영웅
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }

    /// <summary>
    /// Announces a lottery coupon won from the lucky dice.
    /// </summary>
    public class Chat_BroadCastGetCouponByLuckyDiceRequestParameter
    {
        public int couponId;
    }

    public class Chat_BroadCastGetCouponByLuckyDiceResultParameter
    {
    }

    public class Chat_BroadCastGetCouponByLuckyDiceNotificationParameter
    {
        public string who = string.Empty; // 누가
        public int couponId; //복권 ID
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
        public long accidx;

        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int channelidx; // 보낸 채널 아이디
    }
    

    /// <summary>
    /// Invites players to a boss raid room. bPrivate and difficult let receivers decide before
    /// joining roomno.
    /// </summary>
    public class BroadCastBossRaidRoomShoutRequestParameter
    {
        public long roomno; // 방 번호
        public int shout_type; // 외침 타입
        public bool bPrivate; // 비공개 방 인지
        public int difficult; // 난이도
    }
    public class BroadCastBossRaidRoomShoutResultParameter
    {
    }
    /// <summary>
    /// The room invite as pushed. It has the same fields as the request plus the sender details.
    /// </summary>
    public class BroadCastBossRaidRoomShoutNotificationParameter
    {
        public long roomno; // 방 번호
        public string who = string.Empty;// 누가
        public long accidx;
        public int prevArenaGrade; //보낸 유저의 마지막 아레나 등급 (TournamentGradeType enum 값)
        public int prevArenaGrade_ex; //보낸 유저의 마지막 아레나 등급 (2017.11.1일 이전 버전은 사용이 안됨)  (0: 기본값, -1 : 승급전, 1 : 챔피언, 2 : 그랜드챔피언, 3 : 그랜드챔피언 3승, ...)
        public int shout_type; // 외침 타입
        public int channelidx; // 보낸 채널 아이디
        public bool bPrivate; // 비공개 방 인지
        public int difficult; // 난이도
        public string countrycode = string.Empty;   //안드로이드로부터 받아오는 국가코드.
    }
}

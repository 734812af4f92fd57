/*
 * Receives chat-server callbacks through IChattingConnectionReceiver and turns each payload into
 * ChatMessage entries held in static members of NetworkCS. Event handlers build one ChatMessage
 * and enqueue it on NetworkCS.ReceiveChatMessage. Unless NetworkCS.bHideGame is true, they then
 * reset the recent-summary fields with initChatReceiveData and refill them from the same payload.
 * Notice handlers rebuild NetworkCS.ReceiveNoticeMessage so that each notice type replaces only
 * its own entries and keeps a fixed order, and they raise bNewNoticeMessage when something
 * arrives. A channel index of 100000 or more sets the guild flags, and all state the class changes
 * lives in NetworkCS.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon.Chattings;
using ServerCommon.Enums;

/// \brief 
/// 채팅서버와 연결된 연결자에게서 채팅서버로 요청한 결과값 및 Notification을 받아오는 부분
/// 
public class ChatServerReceiver : IChattingConnectionReceiver
    {
        /// <summary>
        /// The constructor does nothing. The class has no fields, so any number of instances read
        /// and write the same NetworkCS static state.
        /// </summary>
        public ChatServerReceiver()
        {
        }

        /// \brief
        /// 채팅서버와 연결이 끊어졌는지를 나타냄
        public void notifyDisconnected()
        {
            // Only logs the disconnect. No chat queue, notice list or recent-summary field in
            // NetworkCS is reset here, so data received before the connection dropped stays in
            // place.
            Debug.Log("[채팅서버 연결종료]");
        }

        /// \brief
        /// 채팅서버 login notification
        /// 
        /// \param ercode error code // \param resultparam login 시 연결정보 및 월드별 채팅시스템 notice 메시지 정보 
        public void LoginChattingsResult(int ercode, LoginChattingsResultParameter resultparam)
        {
            // An ercode of 0 is the only value treated as success. Any other code takes the
            // failure branch, which queues a localized system line and leaves the notice list and
            // Receiveworldidx as they were.
            if (ercode == 0)
            {
                // Login에 성공했을 때 [아국/국제/자유] 채팅방으로 입장합니다.
                NetworkCS.ReceiveRecentMessage = SSLocalization.Format("chat", 6, resultparam.channelidx);
                NetworkCS.bRecentGuild = false;

                // The channel-move line carries the localized entry text and a localized channel
                // name, both formatted from the same channelidx. It also stores channelidx itself,
                // so readers of the queue can tell which channel it announced.
                ChatMessage cm = new ChatMessage();
                cm.Type = ChatMessage.ChatType.ChatSystemChannelMove;
                cm.Text = SSLocalization.Format("chat", 6, resultparam.channelidx);
                cm.Name = SSLocalization.Format("chat", 1, resultparam.channelidx);
                cm.channelidx = resultparam.channelidx;

                NetworkCS.ReceiveChatMessage.Enqueue(cm);
                    
                // 공지사항
                NetworkCS.ReceiveNoticeMessage.Clear();
                // Each public message becomes a ChatNormalNotice that keeps its manidx in
                // NotiManIdx. Each one is also added to NoticeModuleList, which this method
                // appends to without clearing it first.
                for (int i = 0; i < resultparam.publicMessage.Count; ++i)
                {
                    ChatMessage notice = new ChatMessage();
                    notice.Type = ChatMessage.ChatType.ChatNormalNotice;
                    notice.Text = resultparam.publicMessage[i].chatmsg;
                    notice.NotiManIdx = resultparam.publicMessage[i].manidx;
                    NetworkCS.ReceiveNoticeMessage.Add(notice);

                    NetworkCS.NoticeModuleList.Add(notice);
                }
                // Important notices are added after the public ones, so after login the list holds
                // all ChatNormalNotice entries first and then all ChatNotice entries. With two
                // public messages and one important message it ends as [normal, normal, notice].
                // These important entries carry no manidx.
                for (int i = 0; i < resultparam.noticeMessage.Count; ++i)
                {
                    ChatMessage notice = new ChatMessage();
                    notice.Type = ChatMessage.ChatType.ChatNotice;
                    notice.Text = resultparam.noticeMessage[i];
                    NetworkCS.ReceiveNoticeMessage.Add(notice);
                }
                initChatReceiveData();
                // Receiveworldidx is taken from channeltype, not channelidx. ChangeChatWorldResult
                // updates it the same way when the chat world changes.
                NetworkCS.Receiveworldidx = resultparam.channeltype;
            }
            else
            {
                // 채팅 Login에 실패 했을 때 오류 표시를 합니다.
                ChatMessage cm = new ChatMessage();
                // On login failure no channelidx is set and Name is empty, so the queued line is a
                // bare system message with localized chat entry 20. The recent-summary fields are
                // then cleared.
                cm.Type = ChatMessage.ChatType.ChatSystem;
                cm.Text = SSLocalization.Format("chat", 20);
                cm.Name = string.Empty;
                NetworkCS.ReceiveChatMessage.Enqueue(cm);
                initChatReceiveData();
            }
        }

        /// \brief
        /// 서버로부터 채팅메시지를 수신했을때 notification
        /// 
        /// \param notification 채팅메시지 notification data
        public void ChatMsgNotification(ChatMsgNotificationParameter notification)
        {
            // Builds a ChatNormal line from the sender fields of the payload. Unlike the pickup
            // handlers, this one does not assign cm.bGuild; only bRecentGuild below is derived
            // from channelidx.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatNormal;
            cm.Name = notification.sender;
            cm.Text = notification.chatmsg;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            // When bHideGame is true the message is still queued, but the recent-summary fields
            // are neither cleared nor updated. They keep describing whatever arrived before the
            // game was hidden. Every event handler below follows this same rule.
            if (NetworkCS.bHideGame == false)
            {
                // The reset has to run before the assignments below. It zeroes ReceiveRecentHero,
                // Pet, Equip, Coupon and the boss-raid flag, so a plain chat line does not inherit
                // a hero index left by an earlier pickup notice.
                initChatReceiveData();
                // The recent line is the sender wrapped in the bracket tags shown, followed by " :
                // " and the message text. Guild chat and the boss-raid shout build the same shape.
                NetworkCS.ReceiveRecentMessage = "[FF111A]" + notification.sender + "[-] : " + notification.chatmsg;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                // Channel indexes are split at 100000: 100000 and above set bRecentGuild true, and
                // 99999 and below set it false. Every handler in this class that branches on
                // channelidx uses this same threshold.
                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
                
            }
        }

        /// \brief
        /// 서버로부터 영웅 획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 영웅 획득 notification data
        public void PickHeroNotification(PickHeroNotificationParameter notification)
        {
            // A hero pickup line carries heroidx in HeroIdx and the payload's who field as Name,
            // but sets no Text. Arena grades, country code and channel index are copied so the
            // line can be shown with the player's details.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatHero;
            cm.Name = notification.who;
            cm.HeroIdx = notification.heroidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            // cm.bGuild uses the same 100000 split as bRecentGuild below, with the test written
            // the other way round. For channelidx 100000 both come out true; for 99999 both come
            // out false.
            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);
            
            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                // ReceiveRecentMessage here holds only the who value, with the hero index kept
                // apart in ReceiveRecentHero. The chat handlers instead store a fully formatted
                // line.
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentHero = notification.heroidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
                
            }
        }

        /// \brief
        /// 서버로부터 영웅 승급(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 영웅 승급 notification data
        public void FusionHeroNotification(FusionHeroNotificationParameter notification)
        {
            // Same flow as PickHeroNotification, differing only in the ChatFusionHero type. The
            // payload's heroidx lands in both cm.HeroIdx and ReceiveRecentHero.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatFusionHero;
            cm.Name = notification.who;
            cm.HeroIdx = notification.heroidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentHero = notification.heroidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

    /// \brief
    /// 서버로부터 월드별 채팅시스템 notice 메시지 수신
    /// 
    /// \param notification 공지사항 notification data
    public void PublicMsgNotification(PublicMsgNotificationParameter notification)
        {
            // Walks backwards so that each removal cannot shift an index still to be visited.
            // Every ChatNormalNotice entry is dropped, because the incoming list replaces the
            // whole set of world notices.
            for (int i = NetworkCS.ReceiveNoticeMessage.Count - 1; i >= 0; --i)
            {
                if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNormalNotice)
                {
                    NetworkCS.ReceiveNoticeMessage.Remove(NetworkCS.ReceiveNoticeMessage[i]);
                }
            }

            // The remaining entries are copied aside and the shared list is cleared, so they can
            // be re-added by type in a fixed order: ChatNoticeGuild first, then the new
            // ChatNormalNotice entries, then ChatNotice. Entries of any other type are not
            // re-added. For example, [ChatNotice A, ChatNoticeGuild G] plus two incoming notices
            // becomes [G, new1, new2, A].
            List<ChatMessage> LocalGuildNotice = new List<ChatMessage>(NetworkCS.ReceiveNoticeMessage);
            NetworkCS.ReceiveNoticeMessage.Clear();
            for (int i = 0; i < LocalGuildNotice.Count; ++i)
            {
                if (LocalGuildNotice[i].Type == ChatMessage.ChatType.ChatNoticeGuild)
                {
                    NetworkCS.ReceiveNoticeMessage.Add(LocalGuildNotice[i]);
                }
            }

            // Each incoming notice keeps its manidx in NotiManIdx. Unlike the login path, these
            // notices are not added to NoticeModuleList.
            for (int i = 0; i < notification.noticelist.Count; ++i)
            {
                ChatMessage notice = new ChatMessage();
                notice.Type = ChatMessage.ChatType.ChatNormalNotice;
                notice.Text = notification.noticelist[i].chatmsg;
                notice.NotiManIdx = notification.noticelist[i].manidx;
                NetworkCS.ReceiveNoticeMessage.Add(notice);
            }
            for (int i = 0; i < LocalGuildNotice.Count; ++i)
            {
                if (LocalGuildNotice[i].Type == ChatMessage.ChatType.ChatNotice)
                {
                    NetworkCS.ReceiveNoticeMessage.Add(LocalGuildNotice[i]);
                }
            }

            // bNewNoticeMessage is only raised here, never lowered. An empty noticelist still
            // removes the old world notices but leaves the flag as it was.
            if (notification.noticelist.Count > 0)
            {
                NetworkCS.bNewNoticeMessage = true;
            }
            // Runs even though no chat line was queued, so every recent-summary field is cleared
            // whenever world notices are replaced, whatever bHideGame is.
            initChatReceiveData();
        }

        /// \brief 
        /// 서버로부터 중요 공지사항 내역 수신
        /// 
        /// \param notification 중요 공지사항 notification data
        public void ImportantMsgNotification(NoticeMsgNotificationParameter notification)
        {
            // The backward walk drops every ChatNotice entry. ChatNormalNotice and ChatNoticeGuild
            // entries keep their relative order.
            for (int i = NetworkCS.ReceiveNoticeMessage.Count - 1; i >= 0; --i)
            {
                if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNotice)
                {
                    NetworkCS.ReceiveNoticeMessage.Remove(NetworkCS.ReceiveNoticeMessage[i]);
                }
            }

            // New important notices are appended at the end, which keeps ChatNotice entries last,
            // as login and PublicMsgNotification also arrange them. With an empty chatmsg list the
            // old important notices are simply gone and bNewNoticeMessage is left untouched.
            for (int i = 0; i < notification.chatmsg.Count; ++i)
            {
                ChatMessage notice = new ChatMessage();
                notice.Type = ChatMessage.ChatType.ChatNotice;
                notice.Text = notification.chatmsg[i];
                NetworkCS.ReceiveNoticeMessage.Add(notice);
            }

            if (notification.chatmsg.Count > 0)
            {
                NetworkCS.bNewNoticeMessage = true;
            }
            initChatReceiveData();
        }

        /// \brief
        /// 채팅채널변경의 결과 notification
        /// \param ercode error code // \param resultparam 채팅채널변경에 대한 정보(이전채널 및 변경할 채널정보가 포함됨) 
        public void ChangeChatChannelResult(int ercode, ChangeChatChannelResultParameter resultparam)
        {
            // One ChatMessage is created before the branch and filled by whichever branch runs.
            // Both branches queue it and reset the recent fields, so exactly one line reaches
            // ReceiveChatMessage per result.
            ChatMessage cm = new ChatMessage();
            
            // On success this builds the same channel-move line as login. It sets
            // ReceiveRecentMessage only after the reset so the value survives, and derives
            // bRecentGuild from the new channelidx.
            if (ercode == 0)
            {
                cm.Type = ChatMessage.ChatType.ChatSystemChannelMove;
                cm.Text = SSLocalization.Format("chat", 6, resultparam.channelidx);
                cm.Name = SSLocalization.Format("chat", 1, resultparam.channelidx);
                cm.channelidx = resultparam.channelidx;

                NetworkCS.ReceiveChatMessage.Enqueue(cm);
                initChatReceiveData();

                NetworkCS.ReceiveRecentMessage = SSLocalization.Format("chat", 6, resultparam.channelidx);

                if (resultparam.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
            else
            {
                cm.Type = ChatMessage.ChatType.ChatSystem;
                // The failure text is looked up by ercode through
                // TableManagerCS.instance.GetErrorMsg, whereas a login failure uses a fixed
                // localized string.
                cm.Text = TableManagerCS.instance.GetErrorMsg(ercode);
                cm.Name = string.Empty;
                NetworkCS.ReceiveChatMessage.Enqueue(cm);
                initChatReceiveData();
                Debug.Log("[채널변경실패] : " + ercode);
            }
        }

        /// \brief
        /// 광고보고 나온 영웅 획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 모험보상 영웅 획득 notification data
        public void GetHeroByAdtRewardNotification(GetHeroByAdtRewardNotificationParameter notification)
        {
            // Same pickup flow as PickHeroNotification, tagged ChatAdventureRewardHero; heroidx
            // goes to HeroIdx and, when the game is not hidden, to ReceiveRecentHero.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatAdventureRewardHero;
            cm.Name = notification.who;
            cm.HeroIdx = notification.heroidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentHero = notification.heroidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        /// \brief
        /// 등반자의 보물상자에서 획득한 영웅 획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 등반자의 보물상자 영웅 획득 notification data
        public void GetHeroByTowerHeroNotification(GetHeroByTowerHeroNotificationParameter notification)
        {
            // Same pickup flow, tagged ChatTowerCoupon, with heroidx stored in HeroIdx and
            // ReceiveRecentHero.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatTowerCoupon;
            cm.Name = notification.who;
            cm.HeroIdx = notification.heroidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentHero = notification.heroidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        /// \brief
        /// 코인으로 획득한 영웅 획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 코인 획득 notification data
        public void GetHeroByCouponNotification(GetHeroByCouponNotificationParameter notification)
        {
            // Same pickup flow, tagged ChatHeroByCoupon. Guild state again follows the 100000
            // channel split.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatHeroByCoupon;
            cm.Name = notification.who;
            cm.HeroIdx = notification.heroidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }

            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentHero = notification.heroidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        /// \brief
        /// 서버로부터 장비획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 장비획득 notification data
        public void PickEquipNotification(PickEquipNotificationParameter notification)
        {
            // Equipment pickups reuse ChatMessage.HeroIdx for equipidx, so any reader of HeroIdx
            // has to check Type first. The recent summary stores the index in ReceiveRecentEquip
            // instead of ReceiveRecentHero, and the reset leaves ReceiveRecentHero at 0.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatEquip;
            cm.Name = notification.who;
            cm.HeroIdx = notification.equipidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentEquip = notification.equipidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        /// \brief
        /// 코인으로 장비획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 코인 장비획득 notification data
        public void GetEquipByCouponNotification(GetEquipByCouponNotificationParameter notification)
        {
            // Same as PickEquipNotification, tagged ChatEquipByCoupon, with equipidx in HeroIdx
            // and ReceiveRecentEquip.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatEquipByCoupon;
            cm.Name = notification.who;
            cm.HeroIdx = notification.equipidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentEquip = notification.equipidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        /// \brief
        /// 제작을 통한 장비획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 제작 장비획득 notification data
        public void GetEquipByCraftingNotification(GetEquipByCraftingNotificationParameter notification)
        {
            // Same as PickEquipNotification, tagged ChatMakeEquip, with equipidx in HeroIdx and
            // ReceiveRecentEquip.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatMakeEquip;
            cm.Name = notification.who;
            cm.HeroIdx = notification.equipidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);
            
            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentEquip = notification.equipidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        /// \brief
        /// 영웅 랜덤 레벨업(클라이언트->서버->클라이언트) 시 notification
        /// 
        /// \param notification 영웅 랜덤 레벨업 notification data
        public void HeroRandomLevelUpNotification(HeroRandomLevelUpNotificationParameter notification)
        {
            // 아무 역할 없음
        }

        /// \brief
        /// 서버로부터 길드채팅채널입장에 대한 결과 notification
        /// 
        /// \param ercode error code // \param resultparam 길드채팅채널입장에 대한 결과정보
        public void EnterGuildChatChannelResult(int ercode, EnterGuildChatChannelResultParameter resultparam)
        {
            // Only logs ercode. resultparam is not read, and no queue, notice or recent state
            // changes, whether entering the guild channel succeeded or failed.
            Debug.Log("ercode : " + ercode);
        }

        /// \brief
        /// 서버로부터 길드채팅채널퇴장에 대한 결과 notification
        /// 
        /// \param ercode error code // \param resultparam 길드채팅채널퇴장에 대한 결과정보
        public void LeaveGuildChatChannelResult(int ercode, LeaveGuildChatChannelResultParameter resultparam)
        {
            // Same as EnterGuildChatChannelResult: only the code is logged and no NetworkCS state
            // changes.
            Debug.Log("ercode : " + ercode);
        }

        /// \brief
        /// 서버로부터 길드 채팅메시지를 수신했을때 notification
        /// 
        /// \param notification 길드 채팅메시지 notification data
        public void GuildChatMsgNotification(GuildChatMsgNotificationParameter notification)
        {
            // Guild chat is queued as ChatNormal with bGuild forced to true whatever the
            // channelidx is. Its Type alone does not tell it apart from world chat; bGuild does.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatNormal;
            cm.Name = notification.sender;
            cm.Text = notification.chatmsg;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            cm.bGuild = true;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = "[FF111A]" + notification.sender + "[-] : " + notification.chatmsg;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                // bRecentGuild is set to true directly rather than derived from the 100000
                // threshold.
                NetworkCS.bRecentGuild = true;
            }
        }

        /// \brief
        /// 서버로부터 길드전에 대한 시작 Notification
        /// 
        /// \param notification 길드전 시작 Notification data
        public void StartGuildRaidCombatNormalNotification(StartGuildRaidCombatNormalNotificationParameter notification)
        {
            // A raid start is posted as a guild ChatNormal line whose Text is localized chat entry
            // 41, formatted with sender and floor. The recent line formats the same entry again
            // with the same arguments instead of copying cm.Text.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatNormal;
            cm.Name = notification.sender;
            cm.Text = SSLocalization.Format("chat", 41, notification.sender, notification.floor);
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.channelidx = notification.channelidx;
            cm.bGuild = true;
            cm.contrycode = notification.countrycode;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = SSLocalization.Format("chat", 41, notification.sender, notification.floor);
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.bRecentGuild = true;
            }
        }

        /// \brief
        /// 서버로부터 길드전에 대한 끝 Notification
        /// 
        /// \param notification 길드전 끝 Notification data
        public void ClearGuildRaidCombatNormalNotification(ClearGuildRaidCombatNormalNotificationParameter notification)
        {
            // Same shape as the raid-start handler, using chat entry 42 with sender and floor.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatNormal;
            cm.Name = notification.sender;
            cm.Text = SSLocalization.Format("chat", 42, notification.sender, notification.floor);
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.bGuild = true;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = SSLocalization.Format("chat", 42, notification.sender, notification.floor);
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.bRecentGuild = true;
            }
        }

        /// \brief
        /// 서버로부터 길드전에 대한 실패 Notification
        /// 
        /// \param notification 길드전 실패 Notification data
        public void FailGuildRaidCombatNormalNotification(FailGuildRaidCombatNormalNotificationParameter notification)
        {
            // Same shape as the raid-start handler, using chat entry 43 with sender and floor.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatNormal;
            cm.Name = notification.sender;
            cm.Text = SSLocalization.Format("chat", 43,notification.sender, notification.floor);
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.bGuild = true;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = SSLocalization.Format("chat", 43, notification.sender, notification.floor);
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.bRecentGuild = true;
            }
        }

        /// \brief
        /// 서버로부터 길드전 보스에 대한 시작 Notification
        /// 
        /// \param notification 길드전 보스 시작 Notification data
        public void StartGuildRaidCombatBossNotification(StartGuildRaidCombatBossNotificationParameter notification)
        {
            // Boss-raid start uses chat entry 44, formatted with the sender only; there is no
            // floor argument.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatNormal;
            cm.Name = notification.sender;
            cm.Text = SSLocalization.Format("chat", 44, notification.sender);
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.bGuild = true;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = SSLocalization.Format("chat", 44, notification.sender);
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.bRecentGuild = true;
            }
        }

        /// \brief
        /// 서버로부터 길드전 보스에 대한 끝 Notification
        /// 
        /// \param notification 길드전 보스 끝 Notification data
        public void EndGuildRaidCombatBossNotification(EndGuildRaidCombatBossNotificationParameter notification)
        {
            // Boss-raid end uses chat entry 45 with the sender only, posted as a guild ChatNormal
            // line.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatNormal;
            cm.Name = notification.sender;
            cm.Text = SSLocalization.Format("chat", 45, notification.sender);
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.bGuild = true;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = SSLocalization.Format("chat", 45, notification.sender);
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.bRecentGuild = true;
            }
        }

        /// \brief
        /// 서버로부터 길드공지사항 수신
        /// 
        /// \param notification 길드공지사항 notification data
        public void GuildPublicMSGNotification(GuildPublicMSGNotificationParameter notification)
        {
            // Unlike the other notice handlers, this one runs the recent-summary reset first. The
            // order has no effect on the notice list built below.
            initChatReceiveData();

            // Drops any earlier guild notice, then copies the remaining world and important
            // notices aside before the shared list is cleared.
            for (int i = NetworkCS.ReceiveNoticeMessage.Count - 1; i >= 0; --i)
            {
                if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNoticeGuild)
                {
                    NetworkCS.ReceiveNoticeMessage.Remove(NetworkCS.ReceiveNoticeMessage[i]);
                }
            }

            List<ChatMessage> LocalWorldNotice = new List<ChatMessage>(NetworkCS.ReceiveNoticeMessage);
            NetworkCS.ReceiveNoticeMessage.Clear();

            // The single new guild notice goes in at index 0 and the copied entries follow in
            // their earlier order, so [N1, N2, I1] becomes [G, N1, N2, I1]. Its NotiManIdx comes
            // from manidx, its channelidx from the payload, and it is marked bGuild.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatNoticeGuild;
            cm.Text = notification.msg;
            cm.bGuild = true;
            cm.channelidx = notification.channelidx;
            cm.NotiManIdx = notification.manidx;
            NetworkCS.ReceiveNoticeMessage.Add(cm);

            for (int i = 0; i < LocalWorldNotice.Count; ++i)
            {
                NetworkCS.ReceiveNoticeMessage.Add(LocalWorldNotice[i]);
            }

            // Raised every time, even when msg is empty, since one guild notice entry is always
            // added.
            NetworkCS.bNewNoticeMessage = true;
        }

        /// \brief
        /// 서버로부터 보물찾기 길드 채팅메시지 Notification
        /// 
        /// \param notification 보물찾기 채팅메시지 Notification data
        public void GuildTreasureHunterChatMsgNotification(GuildTreasureHunterChatMsgNotificationParameter notification)
        {
            // Queued as a guild ChatNormal line. The recent line holds only chatmsg, without the
            // sender prefix that GuildChatMsgNotification adds.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatNormal;
            cm.Name = notification.sender;
            cm.Text = notification.chatmsg;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.bGuild = true;
            cm.contrycode = notification.countrycode;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.chatmsg;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.bRecentGuild = true;
            }
        }

        /// \brief
        /// 영웅 각성으로 획득한 영웅 획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 영웅 각성 notification data
        public void GetHeroByHeroAwakeningNotification(GetHeroByHeroAwakeningNotificationParameter notification)
        {
            // Besides the hero index, the awakening line carries one passive skill id in
            // PassiveSkill1. Guild state follows the 100000 channel split.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatAwaken;
            cm.Name = notification.who;
            cm.HeroIdx = notification.heroidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.PassiveSkill1 = notification.PassiveSkillID;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentHero = notification.heroidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        /// \brief
        /// 영웅 초월각성으로 획득한 영웅 획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 영웅 초월각성 notification data
        public void GetHeroByHeroSuperAwakeningNotification(GetHeroByHeroSuperAwakeningNotificationParameter notification)
        {
            // Super-awakening carries two passive skill ids, in PassiveSkill1 and PassiveSkill2.
            // The rest follows the hero pickup flow.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatHeroSuperAwaken;
            cm.Name = notification.who;
            cm.HeroIdx = notification.heroidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.PassiveSkill1 = notification.PassiveSkillID1;
            cm.PassiveSkill2 = notification.PassiveSkillID2;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            
            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentHero = notification.heroidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        /// \brief
        /// 영웅 루비승급으로 획득한 영웅 획득(클라이언트->서버->클라이언트)시 영웅획득친구들 표기를 위한 notification
        /// 
        /// \param notification 영웅 루비승급 notification data
        public void RubyFusionHeroNotification(RubyFusionHeroNotificationParameter notification)
        {
            // Ruby fusion is tagged ChatEvolution; otherwise it matches the hero pickup flow,
            // including ReceiveRecentHero.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatEvolution;
            cm.Name = notification.who;
            cm.HeroIdx = notification.heroidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentHero = notification.heroidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        public void GetCouponByLuckydiceNotification(Chat_BroadCastGetCouponByLuckyDiceNotificationParameter notification)
        {
            // The coupon id is stored in HeroIdx on the chat line and in ReceiveRecentCoupon in
            // the summary. No Text is set.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatGetItem;
            cm.Name = notification.who;
            cm.accidx = notification.accidx;
            cm.HeroIdx = notification.couponId;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.channelidx = notification.channelidx;
            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            cm.contrycode = notification.countrycode;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentCoupon = notification.couponId;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        public void GetBroadCastBossRaidRoomShoutNotification(BroadCastBossRaidRoomShoutNotificationParameter notification)
        {
            // A boss-raid room shout becomes a ChatBossRaidPromotion line whose Text is a
            // localized sentence wrapped in link markup that carries the whole payload.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatBossRaidPromotion;
            cm.Name = notification.who;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.channelidx = notification.channelidx;
            string PrivateText = SSLocalization.Format("BossRaidUI", 177); // 공개
            // The privacy label starts as the public text and is replaced only when bPrivate is
            // true.
            if (notification.bPrivate == true)
            {
                PrivateText = SSLocalization.Format("BossRaidUI", 178);     // 비공개
            }

            string DifficultyName = string.Empty;
            // difficult is cast to BossRaidDifficult. A value outside Easy, Normal and Hard
            // matches no case and leaves DifficultyName empty, and that empty string goes into the
            // text as it is.
            switch ((ServerCommon.Enums.BossRaidDifficult)notification.difficult)
            {
                case ServerCommon.Enums.BossRaidDifficult.Easy:
                    DifficultyName = SSLocalization.Format("BossRaidUI", 5);        // 쉬움
                    break;
                case ServerCommon.Enums.BossRaidDifficult.Normal:
                    DifficultyName = SSLocalization.Format("BossRaidUI", 6);        // 보통
                    break;
                case ServerCommon.Enums.BossRaidDifficult.Hard:
                    DifficultyName = SSLocalization.Format("BossRaidUI", 7);        // 어려움
                    break;
            }

            // Room number, difficulty name and privacy label fill BossRaidUI entry 170, and that
            // sentence becomes the single argument of entry 162.
            string Text = SSLocalization.Format("BossRaidUI", 170, notification.roomno, DifficultyName, PrivateText);
            cm.Text = SSLocalization.Format("BossRaidUI", 162, Text);   //%1에 들어가는 거라서 string말고 객체로
            
            // 파티요청
            string Json = Newtonsoft.Json.JsonConvert.SerializeObject(notification);
            // The whole notification is serialized to JSON with Newtonsoft and placed in
            // [url=...]...[/url] around the visible text. The link target therefore carries the
            // room data while the sentence shows between the tags.
            cm.Text = string.Format(@"[url={0}]{1}[/url]", Json, cm.Text);
            
            if (notification.channelidx < 100000)       // 길드 아님
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            cm.contrycode = notification.countrycode;
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                // cm.Text already contains the url markup, so the recent line carries the JSON
                // link as well. bReceiveRecentBossRaidPromotion marks this summary as a raid shout
                // after the reset has cleared it.
                NetworkCS.ReceiveRecentMessage = "[FF111A]" + notification.who + "[-] : " + cm.Text;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.bReceiveRecentBossRaidPromotion = true;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        public void GetHeroByBossRaidStoreNotification(BroadCastBossRaidShopPickHeroNotificationParameter notification)
        {
            // Same pickup flow, tagged ChatBossRaidGetHeroByStore, with heroidx kept in HeroIdx
            // and ReceiveRecentHero.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatBossRaidGetHeroByStore;
            cm.Name = notification.who;
            cm.HeroIdx = notification.heroidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;
            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentHero = notification.heroidx;
                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
            
        }

        public void PickPetNotification(PickPetNotificationParameter notification)
        {
            // Pet pickups use PetIdx rather than HeroIdx, and the summary keeps the pet index in
            // ReceiveRecentPet.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatPet;
            cm.Name = notification.who;
            cm.PetIdx = notification.petidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentPet = notification.petidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        public void GetPetByAdtRewardNotification(GetPetByAdtRewardNotificationParameter notification)
        {
            // Same as PickPetNotification, tagged ChatAdventureRewardPet.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatAdventureRewardPet;
            cm.Name = notification.who;
            cm.PetIdx = notification.petidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentPet = notification.petidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }

        public void FusionPetNotification(FusionPetNotificationParameter notification)
        {
            // Pet fusion carries two passive skill ids, in PassiveSkill1 and PassiveSkill2,
            // alongside PetIdx. The summary again stores the pet index.
            ChatMessage cm = new ChatMessage();
            cm.Type = ChatMessage.ChatType.ChatFusionPet;
            cm.Name = notification.who;
            cm.PetIdx = notification.petidx;
            cm.accidx = notification.accidx;
            cm.ArenaIdx = notification.prevArenaGrade;
            cm.ArenaExIdx = notification.prevArenaGrade_ex;
            cm.contrycode = notification.countrycode;
            cm.PassiveSkill1 = notification.PassiveSkillID1;
            cm.PassiveSkill2 = notification.PassiveSkillID2;
            cm.channelidx = notification.channelidx;

            if (notification.channelidx < 100000)
            {
                cm.bGuild = false;
            }
            else
            {
                cm.bGuild = true;
            }
            NetworkCS.ReceiveChatMessage.Enqueue(cm);

            if (NetworkCS.bHideGame == false)
            {
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = notification.who;
                NetworkCS.ReceiveRecentAccidx = notification.accidx;
                NetworkCS.ReceiveRecentPet = notification.petidx;

                if (notification.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }
            }
        }


        /// <summary>
        /// Returns every recent-summary field to empty, zero or false. Handlers call it before
        /// writing new values, so afterwards only the fields a given notification sets hold
        /// non-default values. For example, after a pet pickup ReceiveRecentPet is set and
        /// ReceiveRecentHero is 0. The chat queue, the notice lists and bNewNoticeMessage are not
        /// touched.
        /// </summary>
        private void initChatReceiveData()
        {
            NetworkCS.ReceiveRecentMessage = string.Empty;
            NetworkCS.ReceiveRecentAccidx = 0;
            NetworkCS.ReceiveRecentHero = 0;
            NetworkCS.ReceiveRecentPet = 0;
            NetworkCS.ReceiveRecentEquip = 0;
            NetworkCS.ReceiveRecentCoupon = 0;
            NetworkCS.bReceiveRecentBossRaidPromotion = false;
            NetworkCS.bRecentGuild = false;
        }

        /// \brief
        /// 채팅월드변경의 결과 notification
        /// \param ercode error code // \param resultparam 채팅월드변경에 대한 정보(이전채팅월드 및 변경할 채팅월드정보가 포함됨) 
        public void ChangeChatWorldResult(int ercode, ChangeChatWorldResultParameter resultparam)
        {
            // On success the ChatChangeWorld line is queued and the recent message is set after
            // the reset. Receiveworldidx and the important notices are then replaced for the new
            // world.
            ChatMessage cm = new ChatMessage();

            if (ercode == 0)
            {
                cm.Type = ChatMessage.ChatType.ChatChangeWorld;
                cm.Text = SSLocalization.Format("chat", 6, resultparam.channelidx);

                cm.Name = SSLocalization.Format("chat", 1, resultparam.channelidx);
                NetworkCS.ReceiveChatMessage.Enqueue(cm);
                initChatReceiveData();
                NetworkCS.ReceiveRecentMessage = SSLocalization.Format("chat", 6, resultparam.channelidx);
                cm.channelidx = resultparam.channelidx;
                if (resultparam.channelidx >= 100000)
                {
                    NetworkCS.bRecentGuild = true;
                }
                else
                {
                    NetworkCS.bRecentGuild = false;
                }

                NetworkCS.Receiveworldidx = resultparam.channeltype;
                // Only ChatNotice entries are replaced. World public notices and the guild notice
                // stay where they are, and the new important notices are appended at the end.
                for (int i = NetworkCS.ReceiveNoticeMessage.Count - 1; i >= 0; --i)
                {
                    if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNotice)
                    {
                        NetworkCS.ReceiveNoticeMessage.Remove(NetworkCS.ReceiveNoticeMessage[i]);
                    }
                }

                for (int i = 0; i < resultparam.noticeMessage.Count; ++i)
                {
                    ChatMessage notice = new ChatMessage();
                    notice.Type = ChatMessage.ChatType.ChatNotice;
                    notice.Text = resultparam.noticeMessage[i];
                    NetworkCS.ReceiveNoticeMessage.Add(notice);
                }
                // Raised only when at least one important notice arrived.
                if (resultparam.noticeMessage.Count > 0)
                {
                    NetworkCS.bNewNoticeMessage = true;
                }
            }
            else
            {
                cm.Type = ChatMessage.ChatType.ChatSystem;
                // Failure mirrors ChangeChatChannelResult: error-table text, an empty name, a
                // reset of the recent fields and a log line with the code. Receiveworldidx and the
                // notices are left unchanged.
                cm.Text = TableManagerCS.instance.GetErrorMsg(ercode);
                cm.Name = string.Empty;
                NetworkCS.ReceiveChatMessage.Enqueue(cm);
                initChatReceiveData();
                Debug.Log("[채널변경실패] : " + ercode);
            }
        }
    }

/// <summary>
/// One line of the chat window: what ChatServerReceiver builds from a chat server notification
/// and ChatUI shows. ChatObject keeps its own copy, filled by SetChatMessage.
/// </summary>
public class ChatMessage
{
    public enum ChatType
    {
        ChatNormal,
        ChatSystem,
        ChatSystemChannelMove,
        ChatChangeWorld,
        ChatNotice,
        ChatNormalNotice,
        ChatNoticeGuild,
        ChatHero,
        ChatHeroByCoupon,
        ChatTowerCoupon,
        ChatFusionHero,
        ChatAwaken,
        ChatHeroSuperAwaken,
        ChatEvolution,
        ChatEquip,
        ChatEquipByCoupon,
        ChatMakeEquip,
        ChatGetItem,
        ChatAdventureRewardHero,
        ChatAdventureRewardEquip,
        ChatAdventureRewardPet,
        ChatPet,
        ChatFusionPet,
        ChatBossRaidPromotion,
        ChatBossRaidGetHeroByStore,
    }

    public ChatType Type;
    public string Name = string.Empty;
    public string Text = string.Empty;
    public long accidx;
    public string contrycode = string.Empty;
    public int channelidx;
    public bool bGuild;

    public int HeroIdx;
    public int PetIdx;
    public int PassiveSkill1;
    public int PassiveSkill2;

    public int ArenaIdx;
    public int ArenaExIdx;

    public long NotiManIdx;

    /// <summary>
    /// Copies every field of msg into this message.
    /// </summary>
    public void SetChatMessage(ChatMessage msg)
    {
        Type = msg.Type;
        Name = msg.Name;
        Text = msg.Text;
        accidx = msg.accidx;
        contrycode = msg.contrycode;
        channelidx = msg.channelidx;
        bGuild = msg.bGuild;
        HeroIdx = msg.HeroIdx;
        PetIdx = msg.PetIdx;
        PassiveSkill1 = msg.PassiveSkill1;
        PassiveSkill2 = msg.PassiveSkill2;
        ArenaIdx = msg.ArenaIdx;
        ArenaExIdx = msg.ArenaExIdx;
        NotiManIdx = msg.NotiManIdx;
    }
}

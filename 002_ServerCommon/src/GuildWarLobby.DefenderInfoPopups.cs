/*
 * Builds the defender detail popup in the guild war lobby in two forms: one for a member of the
 * player's own guild and one for an enemy castle. Both take a FORMATION popup from MakePopup, fill
 * its common content through SetDefenderInfoPopup, and then rewire the left and right arrows, the
 * action button and close. The arrows do not page locally. They send a network request for the
 * neighbouring entry, wrapping at either end, and reuse the shared packet field. The own-guild
 * button toggles the member's row in the MEMBERSELECT popup, while the enemy button leads to the
 * attacker setup popup.
 */
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.GuildConquest.GuildWar;
using ServerCommon.WorldGuildWar;
using UnityEngine;

public partial class GuildWarLobby : MonoBehaviour
{
    private void OpenMyGuildMemberDefenderInfoPopup(DefenderOverviewDesc defenderInfo)
    {
        // If MakePopup yields null, the method returns and no buttons are wired.
        Transform transform = this.MakePopup(GuildWarLobby.ePopup.FORMATION);
        if (transform == null)
        {
            return;
        }
        // Own-guild members get no castle info, and the star row is hidden below.
        this.SetDefenderInfoPopup(transform, defenderInfo, this.guildWarLobby.srvid, null);
        transform.FindChild("star").gameObject.SetActive(false);
        transform.FindChild("left").gameObject.SetActive(true);
        EventDelegate.Set(transform.FindChild("left").GetComponent<UIButton>().onClick, delegate ()
        {
            int num2 = this.guildMemberList.FindIndex((GuildMembershipInfo row) => row.accidx == defenderInfo.accidx);
            // Adding Count - 1 before the modulo steps back one place without going negative. With
            // 5 members, index 0 becomes (0 + 4) % 5 = 4, which is the last member.
            num2 = (num2 + (this.guildMemberList.Count - 1)) % this.guildMemberList.Count;
            // The packet is a shared field, so it is cleared first to keep earlier arguments from
            // leaking into this request, which carries only the neighbour's accidx.
            this.packet.Clear();
            this.packet.Add(this.guildMemberList[num2].accidx);
            this.GuildWarUINetwork(PacketType.WGW_GetGuildWarDefenceTeamRequestParameter, this.packet);
        });
        transform.FindChild("right").gameObject.SetActive(true);
        EventDelegate.Set(transform.FindChild("right").GetComponent<UIButton>().onClick, delegate ()
        {
            int num2 = this.guildMemberList.FindIndex((GuildMembershipInfo row) => row.accidx == defenderInfo.accidx);
            // Stepping forward wraps the other way: with 5 members, index 4 gives (4 + 1) % 5 = 0.
            num2 = (num2 + 1) % this.guildMemberList.Count;
            this.packet.Clear();
            this.packet.Add(this.guildMemberList[num2].accidx);
            this.GuildWarUINetwork(PacketType.WGW_GetGuildWarDefenceTeamRequestParameter, this.packet);
        });
        transform.FindChild("btn1").gameObject.SetActive(true);
        transform.FindChild("btn2").gameObject.SetActive(false);
        // The member's row is found in the MEMBERSELECT grid by using accidx as the child name, so
        // that popup must already be in PopupList when this runs.
        Transform member = this.PopupList.Find((GuildWarLobby.GuildWarPopupDesc row) => row.type == GuildWarLobby.ePopup.MEMBERSELECT).popup.FindChild("Scroll View/Grid");
        Transform transform2 = member.FindChild(defenderInfo.accidx.ToString());
        transform.FindChild("btn1/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 22);
        // The label starts as GuildPvp 22 and switches to 18 when the member is already in
        // guildWarMemberList.
        if (this.guildWarMemberList.Find((GuildWarLobby.MemberNode row) => row.accidx == defenderInfo.accidx) != null)
        {
            transform.FindChild("btn1/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 18);
        }
        EventDelegate.Set(transform.FindChild("btn1").GetComponent<UIButton>().onClick, delegate ()
        {
            // A member whose bDefenceSetup is false gets a message instead, and the toggle is left
            // unchanged.
            if (!this.guildMemberList.Find((GuildMembershipInfo row) => row.accidx == defenderInfo.accidx).bDefenceSetup)
            {
                this.OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 11));
                return;
            }
            // Flipping the row's UIToggle selects or deselects the member in the other popup. The
            // label below then follows the toggle's new value.
            transform2.GetComponent<UIToggle>().value = !transform2.GetComponent<UIToggle>().value;
            if (transform2.GetComponent<UIToggle>().value)
            {
                transform.FindChild("btn1/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 18);
            }
            else
            {
                transform.FindChild("btn1/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 22);
            }
        });
        UIButton component = transform.FindChild("close").GetComponent<UIButton>();
        EventDelegate.Set(component.onClick, new EventDelegate.Callback(this.SelectCloseBtn));
    }

    private void OpenEnemyGuildMemberDefenderInfoPopup(DefenderOverviewDesc defenderInfo, int remainPoint)
    {
        // Without warInfo there is no enemy list to page through, so nothing opens.
        if (this.guildWarLobby.warInfo == null)
        {
            return;
        }
        Transform transform = this.MakePopup(GuildWarLobby.ePopup.FORMATION);
        if (transform == null)
        {
            return;
        }
        List<CastleInfo> enemyList = this.guildWarLobby.warInfo.enermyList;
        CastleInfo castleInfo = enemyList.Find((CastleInfo row) => row.accidx == defenderInfo.accidx);
        this.SetDefenderInfoPopup(transform, defenderInfo, this.guildWarLobby.enemyGuildInfo.srvid, castleInfo);
        transform.FindChild("star").gameObject.SetActive(true);
        transform.FindChild("star/1").gameObject.SetActive(false);
        transform.FindChild("star/2").gameObject.SetActive(false);
        transform.FindChild("star/3").gameObject.SetActive(false);
        // All three stars are hidden first, and then remainPoint of them are lit in order. For
        // example, remainPoint 2 shows star/1 and star/2.
        for (int i = 0; i < remainPoint; i++)
        {
            transform.FindChild("star/" + (i + 1)).gameObject.SetActive(true);
        }
        transform.FindChild("left").gameObject.SetActive(true);
        EventDelegate.Set(transform.FindChild("left").GetComponent<UIButton>().onClick, delegate ()
        {
            int num2 = enemyList.FindIndex((CastleInfo row) => row.accidx == defenderInfo.accidx);
            num2 = (num2 + (enemyList.Count - 1)) % enemyList.Count;
            this.packet.Clear();
            // The enemy request sends three values in this order: the own guild's gidx, the enemy
            // guild's gidx, and then the neighbour's accidx.
            this.packet.Add(this.guildWarLobby.myGuildInfo.gidx);
            this.packet.Add(this.guildWarLobby.enemyGuildInfo.gidx);
            this.packet.Add(enemyList[num2].accidx);
            this.GuildWarUINetwork(PacketType.WGW_ChooseEnemyInGuildWarRequestParameter, this.packet);
        });
        transform.FindChild("right").gameObject.SetActive(true);
        EventDelegate.Set(transform.FindChild("right").GetComponent<UIButton>().onClick, delegate ()
        {
            int num2 = enemyList.FindIndex((CastleInfo row) => row.accidx == defenderInfo.accidx);
            num2 = (num2 + 1) % enemyList.Count;
            this.packet.Clear();
            this.packet.Add(this.guildWarLobby.myGuildInfo.gidx);
            this.packet.Add(this.guildWarLobby.enemyGuildInfo.gidx);
            this.packet.Add(enemyList[num2].accidx);
            this.GuildWarUINetwork(PacketType.WGW_ChooseEnemyInGuildWarRequestParameter, this.packet);
        });
        transform.FindChild("btn1").gameObject.SetActive(false);
        transform.FindChild("btn2").gameObject.SetActive(true);
        // The "un" overlay appears when bAttackMember is false, when remainPoint is 0, or when
        // castleInfo has bCombat or bMyAtk set. The click handler below checks only bAttackMember
        // and atkCount.
        if (!this.guildWarLobby.bAttackMember || remainPoint == 0 || castleInfo.bCombat || castleInfo.bMyAtk)
        {
            transform.FindChild("btn2/un").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("btn2/un").gameObject.SetActive(false);
        }
        EventDelegate.Set(transform.FindChild("btn2").GetComponent<UIButton>().onClick, delegate ()
        {
            if (this.guildWarLobby.bAttackMember)
            {
                if (this.guildWarLobby.atkCount == 0)
                {
                    this.OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 61));
                }
                else
                {
                    // All popups are closed before the attacker setup opens, and the same
                    // defenderInfo and remainPoint are passed on to it.
                    this.CloseAllPopups();
                    this.OpenSetAttackerPopup(defenderInfo, remainPoint);
                }
            }
            else
            {
                this.OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 62));
            }
        });
        // As in the own-guild popup, close is routed to SelectCloseBtn.
        UIButton component = transform.FindChild("close").GetComponent<UIButton>();
        EventDelegate.Set(component.onClick, new EventDelegate.Callback(this.SelectCloseBtn));
    }
}

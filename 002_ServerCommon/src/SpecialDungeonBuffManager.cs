/*
 * Fills per-monster resistance values for special dungeons from buffs linked to the selected
 * stage. Init passes the monster type to setRegData. setRegData acts only when the current game
 * type is the super-awaken special dungeon and checkLinkMonsterType accepts the monster.
 * setSuperAwakenDunegonReg then reads the linked buff list and copies each buff's power into the
 * matching field. In every other case the fields keep their prior values, which are 0 on a fresh
 * instance.
 */
using UnityEngine;

public class SpecialDungeonBuffManager
{
    /// <summary>
    /// Each field is written by plain assignment, never added to and never reset here, so a value
    /// stays 0 unless a linked buff of its type has been applied.
    /// </summary>
    public int resFD;                                                             //불 속성 저항
    public int resED;                                                             //전기 속성 저항
    public int resPD;                                                             //물 속성 저항
    public int resID;                                                             //바람 속성 저항
    public int stunReg;                                                           //기절 저항
    public int confusionReg;                                                      //혼란 저항
    public int fearReg;                                                           //공포 저항
    public int silenceReg;                                                        //침묵 저항
    public int lapidifyReg;                                                       //석화 저항
    public int atkDownReg;                                                        //약화 저항
    public int defDownReg;                                                        //나약 저항
    public int atkSpeedDownReg;                                                   //공격 속도 감소 저항
    public int moveSpeedDownReg;                                                  //이동 속도 감소 저항
    public int curseReg;                                                          //저주 저항
    public int frostReg;                                                          //동결 저항

    public SpecialDungeonBuffManager()
    {
    }

    /// <summary>
    /// Calling Init again on the same instance overwrites only the fields named by the new buff
    /// list; the others keep their earlier values.
    /// </summary>
    public void Init(MONSTER_TYPE _type)
    {
        setRegData(_type);
    }

    private void setRegData(MONSTER_TYPE _type)
    {
        // Only the super-awaken dungeon type has a case; any other game type leaves every field
        // untouched.
        switch (ManagerCS.instance.GameType)
        {
            case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
                // Monsters other than unique or boss return here before any table read, so their
                // resistances stay as they were.
                if(!checkLinkMonsterType(_type))
                {
                    return;
                }

                setSuperAwakenDunegonReg();
                
                break;
        }
    }

    private void setSuperAwakenDunegonReg()
    {
        // The didx of the currently selected super-awaken dungeon picks the stage whose linked
        // buffs apply.
        var buffList = TableManagerCS.instance.SuperAwakeningDungeonTable.GetStageLinkedBuffList(ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.didx);
        for(int i=0; i<buffList.Count; i++)
        {
            // When two entries share a BuffIdx, the later one wins because each case assigns. A
            // BuffIdx with no case is ignored.
            switch(buffList[i].BuffIdx)
            {
                case SpecialDungeonRegType.resFD:
                    resFD = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.resED:
                    resED = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.resPD:
                    resPD = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.resID:
                    resID = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.stunReg:
                    stunReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.confusionReg:
                    confusionReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.fearReg:
                    fearReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.silenceReg:
                    silenceReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.lapidifyReg:
                    lapidifyReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.atkDownReg:
                    atkDownReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.defDownReg:
                    defDownReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.atkSpeedDownReg:
                    atkSpeedDownReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.moveSpeedDownReg:
                    moveSpeedDownReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.curseReg:
                    curseReg = buffList[i].skillPower;
                    break;
                case SpecialDungeonRegType.frostReg:
                    frostReg = buffList[i].skillPower;
                    break;
            }
        }
    }

    /// <summary>
    /// Returns false only for the super-awaken game type when the monster is neither unique nor
    /// boss; for any other game type it returns true.
    /// </summary>
    private bool checkLinkMonsterType(MONSTER_TYPE _type)
    {
        switch (ManagerCS.instance.GameType)
        {
            case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
                if(_type != MONSTER_TYPE.UNIQUE_MONSTER_TYPE && _type != MONSTER_TYPE.BOSS_MONSTER_TYPE)
                {
                    return false;
                }

                break;
        }

        return true;
    }
}

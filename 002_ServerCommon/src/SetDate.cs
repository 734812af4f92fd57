/*
 * Fills one day's cell in a date-based reward list: a date sprite picked from the day number and
 * an icon plus a label for the reward. Count-style rewards show an icon from the table and an "x"
 * count. Equip and Hero treat the value as an id and show a fixed icon with the name looked up for
 * it.
 */
using UnityEngine;
using ServerCommon;

public  class SetDate : MonoBehaviour
{
    public UISprite date;
    public UISprite img;
    public UILabel value;
    public GameObject check;

    public void SetDateData(int _date, RewardType _gift, int _value)
    {

        // Day 3, for example, selects the sprite "date_3"; MakePixelPerfect then sizes it to that
        // sprite.
        date.spriteName = "date_"+_date;
        date.MakePixelPerfect();

        // A reward type with no case here leaves the icon and label as they were, and the icon is
        // still resized afterwards.
        switch (_gift)
        {
                case RewardType.Gems:
                
                        img.spriteName = TableManagerCS.instance.FindIconName( _gift );
                        value.text = "x" + _value;
                        
                        break;
                case RewardType.Clover:
                
                        img.spriteName = TableManagerCS.instance.FindIconName( _gift );
                        value.text = "x" + _value;
                        
                        break;
                case RewardType.Gold:
                
                        img.spriteName = TableManagerCS.instance.FindIconName( _gift );
                        value.text = "x" + _value;
                        
                        break;
                case RewardType.Equip:
                
                        img.spriteName = "equip_b_i";
                        // Here _value is an equipment id, not a count.
                        value.text = TableManagerCS.instance.EquipItemTable.FindAbility(_value).names;
                        
                        break;

                case RewardType.Hero:

                    img.spriteName = "hero_p_i";
                    // Here _value is a hero id, not a count.
                    value.text = TableManagerCS.instance.HeroTable.GetHeroName(_value);

                    break;

                case RewardType.DPlayPoint:
                
                        img.spriteName = TableManagerCS.instance.FindIconName( _gift );
                        value.text = "x" + _value;
                        
                        break;
        }

        img.MakePixelPerfect();
    }

    public void SetIsCheck(bool c)
    {
        // Shows or hides the check mark, separately from the reward data.
        check.SetActive(c);
    }
}

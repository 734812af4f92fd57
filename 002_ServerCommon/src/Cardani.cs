using UnityEngine;

/// <summary>
/// One reward card on the dungeon result: START shows its face, then after FlipTime seconds it turns
/// over (FLIPBACK1) and may be picked; the picked card turns face up (FLIPFRONT1) and the others are
/// opened after it (OPENALL1). bSelected marks the picked card, bLowCard a card of the lower reward.
/// </summary>
public class Cardani : MonoBehaviour
{
    public GameObject Front;
    public GameObject Back;
    public GameObject SelectMark;

    public float FlipTime = 1.0f;

    public bool bSelected = false;
    public bool bLowCard = false;

    CardState State = CardState.START;
    float fStateTime = 0.0f;

    public void SetCardState(CardState _state)
    {
        State = _state;
        fStateTime = 0.0f;

        switch (State)
        {
            case CardState.START:
                bSelected = false;
                bLowCard = false;
                ShowFace(true);
                break;
            case CardState.FLIPBACK1:
                ShowFace(false);
                break;
            case CardState.FLIPFRONT1:
            case CardState.OPENALL1:
                ShowFace(true);
                break;
        }

        if (SelectMark != null)
        {
            SelectMark.SetActive(bSelected);
        }
    }

    public CardState GetCardState()
    {
        return State;
    }

    void Update()
    {
        if (State != CardState.START)
        {
            return;
        }

        fStateTime += Time.deltaTime;
        if (fStateTime >= FlipTime)
        {
            SetCardState(CardState.FLIPBACK1);
        }
    }

    void ShowFace(bool _bFront)
    {
        if (Front != null)
        {
            Front.SetActive(_bFront);
        }

        if (Back != null)
        {
            Back.SetActive(!_bFront);
        }
    }
}

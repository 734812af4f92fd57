using UnityEngine;

/// <summary>
/// The on-screen stick of the battle scene ("JoystickManager"): the leader reads its axis and whether
/// it is held; the battle shows or hides it. The first touch inside Radius pixels of the stick's
/// centre holds it; its offset from the centre over Radius is the axis, cut to length 1.
/// </summary>
public class Joypad : MonoBehaviour
{
    public GameObject JoypadObject;

    public Vector2 Center = Vector2.zero;

    public float Radius = 100.0f;

    bool bJoyPad = true;

    bool bTouched = false;

    int nFingerId = -1;

    Vector2 Axis = Vector2.zero;

    public void InitJoypad()
    {
        bTouched = false;
        nFingerId = -1;
        Axis = Vector2.zero;
    }

    public void SetJoyPad(bool _bActive)
    {
        bJoyPad = _bActive;

        if (bJoyPad == false)
        {
            InitJoypad();
        }

        if (JoypadObject != null)
        {
            JoypadObject.SetActive(bJoyPad);
        }
    }

    void Update()
    {
        if (bJoyPad == false)
        {
            return;
        }

        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; i++)
        {
            Vector2 offset = touches[i].position - Center;
            if (nFingerId == touches[i].fingerId || (nFingerId < 0 && offset.magnitude <= Radius))
            {
                nFingerId = touches[i].fingerId;
                bTouched = true;
                Axis = offset / Radius;
                if (Axis.magnitude > 1.0f)
                {
                    Axis = Axis.normalized;
                }
                return;
            }
        }

        InitJoypad();
    }

    public Vector2 GetAxis()
    {
        return Axis;
    }

    public bool GetIsTouched()
    {
        return bTouched;
    }
}

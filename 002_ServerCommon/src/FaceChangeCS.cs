/*
 * Sets face textures on a hero's face object and animates blinking for some hero type and face
 * pairs. InitFace finds the face object by hero type range and applies the first face. ChangeFace
 * and ChangeBlink build Resources paths from a type prefix, a two-digit face number and an
 * optional frame suffix. Update runs the blink cycle only while IsBlink is set.
 */
using UnityEngine;

public class FaceChangeCS : MonoBehaviour
{
    /// <summary>
    /// The face number currently shown; ChangeFace sets it, and Update checks it to decide whether
    /// this face blinks.
    /// </summary>
    public int FaceType = 1;
    public bool IsBlink = false;

    private float BlinkStartTime = 0;
    /// <summary>
    /// Blink frame index from 0 to 3, where 0 loads the base texture with no frame suffix.
    /// </summary>
    private int BlinkState = 0;

    public GameObject FaceObject = null;
    private int HeroType = 0;

    public void InitFace(int _HeroType, int _Face)
    {
        // An already assigned FaceObject is kept; otherwise it is found by name in the scene, and
        // a hero type outside 10–39 leaves it null.
        if (FaceObject == null)
        {
            if (10 <= _HeroType && _HeroType <= 19)
            {
                FaceObject = GameObject.Find("W_Face");
            }
            else if (20 <= _HeroType && _HeroType <= 29)
            {
                FaceObject = GameObject.Find("M_Face");
            }
            else if (30 <= _HeroType && _HeroType <= 39)
            {
                FaceObject = GameObject.Find("A_Face");
            }
        }

        if (FaceObject == null) 
        {
            Debug.Log("FaceObject NULL!!");
            return;
        }

        // HeroType must be set before ChangeFace, which picks its resource path from it.
        HeroType = _HeroType;
        ChangeFace(_Face);
    }


    void Update()
    {
        if (false == IsBlink) 
        {
            return;
        }

        if (10 <= HeroType && HeroType <= 19)
        {
            if (FaceType == 3) 
            {
                float _animaDelayTime = 0.05f;
                // Frame 0 holds for 2 seconds and frames 1–3 for 0.05 seconds each, so one blink
                // cycle takes about 2.15 seconds.
                if (BlinkState == 0) 
                {
                    _animaDelayTime = 2.0f;
                }

                if (Time.time - BlinkStartTime > _animaDelayTime) 
                {
                    BlinkState += 1;

                   // After frame 3 the cycle wraps to 0, which restores the base texture.
                   if (BlinkState > 3)
                   {
                       BlinkState = 0;
                   }

                    BlinkStartTime = Time.time;

                    if (BlinkState < 4)
                    {
                        ChangeBlink(BlinkState);
                    }
                    else 
                    {
                        ChangeBlink(BlinkState -3);
                    }

                }
            }
        }
        else if (20 <= HeroType && HeroType <= 29)
        {
            if (FaceType == 1)
            {
                float _animaDelayTime = 0.05f;
                if (BlinkState == 0)
                {
                    _animaDelayTime = 2.0f;
                }

                if (Time.time - BlinkStartTime > _animaDelayTime)
                {
                    BlinkState += 1;

                    if (BlinkState > 3)
                    {
                        BlinkState = 0;
                    }

                    BlinkStartTime = Time.time;

                    if (BlinkState < 4)
                    {
                        ChangeBlink(BlinkState);
                    }
                    else
                    {
                        ChangeBlink(BlinkState - 3);
                    }
                }
            }
        }
        else if (30 <= HeroType && HeroType <= 39)
        {

        }
        
    }

    /// <summary>
    /// Loads the face texture for the current HeroType. When the face is one that blinks (3 for
    /// types 10–19, 1 for types 20–29), it also restarts the blink cycle at frame 0.
    /// </summary>
    public void ChangeFace(int _faceNumber)
    {
        string _ResouceName = string.Empty;

        if (10 <= HeroType && HeroType <= 19)
        {
            _ResouceName = "Face/Warrior/W_Face_";

            if (_faceNumber == 3)
            {
                BlinkState = 0;
                BlinkStartTime = Time.time;
            }
        }
        else if (20 <= HeroType && HeroType <= 29)
        {
            _ResouceName = "Face/Magician/M_Face_";
            
            if (_faceNumber == 1)
            {
                BlinkState = 0;
                BlinkStartTime = Time.time;
            }
        }
        else if (30 <= HeroType && HeroType <= 39)
        {
            _ResouceName = "Face/Magician/A_Face_";

        }



        // Pads the face number to two digits, e.g. face 3 for type 12 loads
        // Face/Warrior/W_Face_03, and face 12 loads W_Face_12.
        if (_faceNumber < 10)
        {
            _ResouceName = _ResouceName + "0" + _faceNumber;
        }
        else
        {
            _ResouceName = _ResouceName + _faceNumber;
        }

        Texture _Texture = Resources.Load(_ResouceName) as Texture;

        FaceObject.renderer.material.mainTexture = _Texture;

        ManagerCS.instance.ChangeCubemap(FaceObject);

        // FaceType is stored last, so ChangeBlink, called from Update, builds its paths for the
        // new face.
        this.FaceType = _faceNumber;
    }

    /// <summary>
    /// Loads one blink frame for the stored FaceType, and frame 0 reloads the base face texture.
    /// </summary>
    void ChangeBlink(int _BlinkState)
    {
        Texture _Texture = null;

        string _ResouceName = string.Empty;

        if (10 <= HeroType && HeroType <= 19)
        {
            _ResouceName = "Face/Warrior/W_Face_";
        }
        else if (20 <= HeroType && HeroType <= 29)
        {
            _ResouceName = "Face/Magician/M_Face_";

           
        }
        else if (30 <= HeroType && HeroType <= 39)
        {
            _ResouceName = "Face/Magician/A_Face_";
        }

        if (FaceType < 10)
        {
            _ResouceName = _ResouceName + "0" + FaceType;
        }
        else
        {
            _ResouceName = _ResouceName + FaceType;
        }

        // Adds the frame suffix, e.g. type 25, face 1, frame 2 gives Face/Magician/M_Face_01_02.
        if (_BlinkState > 0)
        {
            _ResouceName = _ResouceName + "_0" + _BlinkState;
        }

        _Texture = Resources.Load(_ResouceName) as Texture;

        FaceObject.renderer.material.mainTexture = _Texture;

        ManagerCS.instance.ChangeCubemap(FaceObject);
    }
}

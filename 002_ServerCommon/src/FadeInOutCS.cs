/*
 * Draws a full-screen texture in OnGUI and fades its alpha. SetFadeOut ramps the alpha from 0 to
 * 1, then starts any scene loads set by SetChangeScene or SetBackScene. SetFadeIn ramps it from 1
 * to 0. Those scene setters must be called before the fade-out finishes.
 */
using UnityEngine;

public class FadeInOutCS : MonoBehaviour
{
    public Texture2D FadeOutTexture;

    public float FadeSpeed = 1.0f;


    float AlphaNumber = 0.0f;
    int DrawDepth = -1000;
    int FadeDir = 0;

    bool IsSetOn = false;
    

    bool IsSceneChange = false;
    bool IsBackSceneChange = false;

    string SceneName;
    string BackSceneName;

    float DelayStartTime = 0.0f;

    void Awake()
    {
        AlphaNumber = 0.0f;
        DrawDepth = -1000;
        FadeDir = 0;
        IsSetOn = false;

        IsSceneChange = false;
        IsBackSceneChange = false;
    }

    void OnGUI()
    {
        if (!IsSetOn)
        {
            // After a finished fade-out, the texture is still drawn every frame so the screen
            // stays covered.
            if (FadeDir == 1)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width + 1, Screen.height + 1), FadeOutTexture);
            }
            return;
        }

        //입장연출에서 오류가나서 0.5초 딜레이..
        if (Time.time - DelayStartTime >= 0.5f )
        {
            // A zero or negative speed is replaced by 0.1, which avoids dividing by zero.
            if (FadeSpeed <= 0.0f) FadeSpeed = 0.1f;
            // FadeSpeed is the fade time in seconds. With FadeSpeed 2, alpha changes by
            // deltaTime/2 per frame, so a full fade takes 2 seconds.
            AlphaNumber += FadeDir * Time.deltaTime / FadeSpeed;
            AlphaNumber = Mathf.Clamp01(AlphaNumber);
        }

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, AlphaNumber);
        GUI.depth = DrawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width + 1, Screen.height + 1), FadeOutTexture);

        if (FadeDir == 1)
        {
            if (AlphaNumber >= 1.0f)
            {
                IsSetOn = false;

                // Both loads can start on the same frame. The flags are never cleared, so every
                // later fade-out loads the same scenes again.
                if (IsSceneChange) Application.LoadLevelAsync(SceneName);

                if (IsBackSceneChange) Application.LoadLevelAdditive(BackSceneName);
            }
        }
        else if (FadeDir == -1)
        {
            if (AlphaNumber <= 0.0f)
            {
                IsSetOn = false;
                Debug.Log("endtime=" + Time.time);
            }
        }
    }

    public void SetFadeIn()
    {
        FadeDir = -1;
        // A fade-in starts fully opaque.
        AlphaNumber = 1.0f;
        IsSetOn = true;
        DelayStartTime = Time.time;
        Debug.Log("starttime=" + Time.time);
    }

    public void SetFadeOut()
    {
        FadeDir = 1;
        AlphaNumber = 0.0f;
        IsSetOn = true;
        DelayStartTime = Time.time;
    }

    public void SetChangeScene(string _ChangeScene)
    {
        IsSceneChange = true;

        SceneName = _ChangeScene;
    }

    public void SetBackScene(string _ChangeScene)
    {
        IsBackSceneChange = true;

        BackSceneName = _ChangeScene;
    }

}

/*
 * Squeezes or stretches marked UI objects horizontally once, on Awake, so a layout built for a
 * 16:9 screen fits the camera's actual aspect. Plain objects get their x scale and x position
 * changed, and each drag panel's clip width, clip offset and child grid are scaled by the same
 * factor.
 */
using UnityEngine;

public class ReSizeManager : MonoBehaviour
{
    public enum SIZEMODE
    {
        SIZE_16_10,
        SIZE_16_9,
        SIZE_4_3,
        SIZE_3_2,
    }

    public GameObject[] ResizeList;
    public GameObject[] ResizeGridList;
    public UIPanel[] ResizeDragPanel;
    public UnityEngine.Camera UICamera;

    private static SIZEMODE Mode;

    public float _scale;



    void Awake()
    {
        // ratio is the screen's height-to-width relative to 16:9, so the factor is 9w/16h:
        // 1920x1080 gives 1, while 1024x768 gives ratio 1.333 and factor 0.75.
        float ratio = (16f * UICamera.pixelHeight) / (9f * UICamera.pixelWidth);

        Vector3 _scaleVec3 = new Vector3(1f, 1f, 1f);
        _scaleVec3.x = 1 / ratio;
        _scale = _scaleVec3.x;

        for (int i = 0; i < ResizeList.Length; ++i)
        {
            // Replaces the whole local scale, so y and z become 1 whatever they were.
            ResizeList[i].transform.localScale = _scaleVec3;

            Vector3 _tempVec3 = ResizeList[i].transform.position;
            _tempVec3.x = _tempVec3.x * _scaleVec3.x;
            ResizeList[i].transform.position = _tempVec3;
        }

        // Any list set in the inspector is discarded and rebuilt with one grid per drag panel.
        ResizeGridList = new GameObject[ResizeDragPanel.Length];

        for (int i = 0; i < ResizeDragPanel.Length; ++i)
        {
            Vector4 _addVec3 = ResizeDragPanel[i].clipRange;
            // clipRange.z is the panel's clip width, so only the width shrinks or grows.
            _addVec3.z = _addVec3.z * _scaleVec3.x;
            ResizeDragPanel[i].clipRange = _addVec3;


            // Each drag panel needs a UIGrid below it, or this lookup returns null.
            ResizeGridList[i] = ResizeDragPanel[i].GetComponentInChildren<UIGrid>().gameObject;
            Vector3 _Scale = ResizeGridList[i].transform.localScale;
            _Scale.x = _Scale.x * _scaleVec3.x;
            ResizeGridList[i].transform.localScale = _Scale;
            Vector3 _Pos = ResizeGridList[i].transform.position;
            _Pos.x = _Pos.x * _scaleVec3.x;
            ResizeGridList[i].transform.position = _Pos;

            Vector2 _panelPos = ResizeDragPanel[i].clipOffset;
            _panelPos.x = _panelPos.x * _scaleVec3.x;
            ResizeDragPanel[i].clipOffset = _panelPos;

            if(ResizeDragPanel[i].GetComponent<UIScrollView>() != null)
            {
                // Re-aligns the scroll content to the new clip region.
                ResizeDragPanel[i].GetComponent<UIScrollView>().ResetPosition();
            }

        }
    }
}

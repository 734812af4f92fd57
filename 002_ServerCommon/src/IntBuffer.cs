/*
 * Component that only holds one int and two strings for other code to set and read.
 */
using UnityEngine;

public class IntBuffer : MonoBehaviour
{
    public int iBuffer;
    public string sBuffer = string.Empty;
    public string sBuffer2 = string.Empty;
}

/*
 * Lets a GameObject carry its own ChatMessage, created along with the component.
 */
using UnityEngine;

public class ChatObject : MonoBehaviour 
{
    public ChatMessage _ChatMessage = new ChatMessage();
}

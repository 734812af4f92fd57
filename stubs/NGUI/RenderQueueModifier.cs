// Stand-in for NGUI's RenderQueueModifier.
using UnityEngine;

// Keeps its object's renderers drawn in order with a target widget; nothing is drawn here, so it only holds the target.
public class RenderQueueModifier : MonoBehaviour
{
	public UIWidget m_target;
}

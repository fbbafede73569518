// Stand-in for the FastBloom camera image effect: keeps the settings the game tweens; nothing is drawn.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
	public float threshhold = 0.25f;
	public float intensity = 0.75f;
}

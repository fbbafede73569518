/*
 * Per-section settings. EndlessLevelManager reads minAngle and maxAngle as the range for a random
 * tilt.
 */
using UnityEngine;

public class EndlessSectionData : MonoBehaviour {

	public enum EndlessSectionType {rolling, missiles, moving, boost, helicopter, technical, ski, downhill, uphill, split, danger}
	public EndlessSectionType sectionType = EndlessSectionType.technical;
	public bool allowRepeats = true;
	public float minAngle;
	public float maxAngle;
	
}

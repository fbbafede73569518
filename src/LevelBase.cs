/*
 * A section of a level (a prefab): where its floor starts (FloorLocation) and where the next
 * section joins on (SpawnLocation); it resets and disposes the items placed on it.
 */
using UnityEngine;

public class LevelBase : MonoBehaviour
{
	public GameObject floorStart;
	public GameObject floorEnd;

	void Awake()
	{
		floorStart = transform.FindChild("FloorLocation").gameObject;
		floorEnd = transform.FindChild("SpawnLocation").gameObject;
	}

	/// <summary>
	/// Puts this section's items back as they were placed.
	/// </summary>
	public void ResetItems()
	{
		Game.inst.updateManager.ResetInSection(this);
	}

	/// <summary>
	/// Disposes this section's items, then the section itself.
	/// </summary>
	public void Dispose()
	{
		foreach (UpdateableBase item in GetComponentsInChildren<UpdateableBase>(true))
		{
			if (item.myLevel == this)
			{
				Game.inst.updateManager.RemoveItem(item, true);
			}
		}
		Destroy(gameObject);
	}
}

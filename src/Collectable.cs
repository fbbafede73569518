/*
 * Marks a level item as collected when the player's object enters its trigger outside a game
 * reset, counting it on the character. Start loads the overlay prefab once into a static that all
 * instances share, then attaches a hidden copy at the item's origin, drawn behind at sorting order
 * -1. ResetToInitialState restores the white tint and hides the overlay again.
 */
using UnityEngine;

public class Collectable : UpdateableBase {
	public static Object cabbageWhiteOutResource;
	private GameObject cabbageWhiteOut;

	void Start() {
		myUpdate = UpdateTypeUDB.none;
		isLevelItem = true;
		Init();

		if(cabbageWhiteOutResource == null) {
			cabbageWhiteOutResource = Resources.Load("cabbageWhiteOut");
		}
		if(cabbageWhiteOut == null) {
			cabbageWhiteOut = Instantiate(cabbageWhiteOutResource) as GameObject;
		}
		cabbageWhiteOut.transform.SetParent(gameObject.transform);
		cabbageWhiteOut.transform.localPosition = new Vector3();
		cabbageWhiteOut.transform.localScale = new Vector3(1, 1, 1);
		cabbageWhiteOut.GetComponent<SpriteRenderer>().sortingOrder = -1;
		cabbageWhiteOut.SetActive(false);
	}

	public override void ResetToInitialState() {
		//Call the base
		base.ResetToInitialState();
		gameObject.GetComponent<SpriteRenderer>().color = Color.white;
		cabbageWhiteOut.SetActive(false);
	}

	private void OnTriggerEnter2D(Collider2D coll){
		// The isResetting check keeps a reset in progress from counting pickups.
		if(coll.gameObject == Character.inst.gameObject && !Game.inst.isResetting){
			Character.inst.CollectionMade();
			Collected();
		}
	}

	private void HideMe() {
		cabbageWhiteOut.SetActive(false);
		cabbageWhiteOut.GetComponent<SpriteRenderer>().color = Color.white;
		base.Collected();
	}
}

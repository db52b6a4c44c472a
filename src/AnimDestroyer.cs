/*
 * Destroys its own GameObject when DestroyObject is called, for example from an animation event.
 */
using UnityEngine;

public class AnimDestroyer: MonoBehaviour{
	public void DestroyObject(){
		Destroy(gameObject);
	}
}

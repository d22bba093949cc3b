using UnityEngine;

//Any object that can be Exploded by the player should extend this class.
//StartDamageEffect will be called when the player starts pointing at the object, and EndDamageEffect when it stops.
public class Explodeable : MonoBehaviour {
	public virtual void Explode(Vector3 force, bool volume = false, GameObject obj = null){

	}

	public virtual void StartDamageEffect(){

	}

	public virtual void EndDamageEffect(){

	}
}

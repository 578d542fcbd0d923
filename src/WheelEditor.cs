/*
 * Base component whose two virtual methods do nothing unless a subclass overrides them.
 */
using UnityEngine;

[System.Serializable]
public class WheelEditor : MonoBehaviour {

	public virtual void Main () {
	
	}

	public virtual void UpdateEditor () {
		
	}

}

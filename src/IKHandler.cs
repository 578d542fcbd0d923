/*
 * Gets the Animator on the same object at start and logs each time Unity runs an IK pass.
 */
using UnityEngine;
[RequireComponent(typeof(Animator))]

public class IKHandler : MonoBehaviour {

	protected Animator animator;
	public bool ikActive = false;
	public Transform rightHandObj = null;
	public Transform lookObj = null;
	void OnAnimatorIK(){
	
		Debug.Log("ik");
	}
	void Start () 
    {
		animator = GetComponent<Animator>();
	}
}

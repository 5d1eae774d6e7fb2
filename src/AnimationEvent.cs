/*
 * Forwards animation event calls to the assigned Animator, either firing a named trigger or
 * setting a named bool to true.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour {
	public Animator animator;
	// Use this for initialization
	void Start () {
	
	}
	
	public void EventCallTrigger(string triggerName){
		animator.SetTrigger(triggerName);
	}
	public void EventCallBool(string triggerName){
		animator.SetBool(triggerName,true);
	}
}

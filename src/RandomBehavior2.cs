/*
 * Sets an animator integer to a random value in [0, Range) on every entry into its state, moving a
 * repeat of the last value on by one.
 */
using UnityEngine;

public class RandomBehavior2 : StateMachineBehaviour {
	public int Range;
	int CurrentId;
	public string Parameter = "PrologueType";
	int BeforeId = -1;
	
	public override void OnStateEnter (Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		CurrentId = Random.Range(0, Range);
		// For example, Range 4 with a last value of 1 and a roll of 1 gives 2; a repeat of Range
		// minus 1 wraps to 0.
		if (BeforeId == CurrentId) {
			CurrentId ++;
			if (CurrentId >= Range) {
				CurrentId = 0;
			}
		}
		BeforeId = CurrentId;
		animator.SetInteger(Parameter, CurrentId);
	}
	
}

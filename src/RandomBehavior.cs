/*
 * Sets an animator integer to a random value in [0, Range) each time its state machine is entered,
 * moving a repeat of the last value on by one.
 */
using UnityEngine;

public class RandomBehavior : StateMachineBehaviour {
	public int Range;
	int CurrentId;
	public string Parameter = "PrologueType";
	int BeforeId = -1;
	
	public override void OnStateMachineEnter (Animator animator, int stateMachinePathHash)
	{
		CurrentId = Random.Range(0, Range);
		// For example, Range 3 with a last value of 2 and a roll of 2 wraps to 0; with Range 1 the
		// value is always 0.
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

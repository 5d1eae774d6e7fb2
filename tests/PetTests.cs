using UnityEngine;
using Xunit;

public class PetTests {
    public PetTests() {
        World.Reset();
    }

    [Fact]
    public void TapOnHeadPlaysTheHeadTouch() {
        PlayerAniController pet = World.Pet(PlayerAniController.PlayerType.Cat);
        Animator animator = pet.GetComponent<Animator>();
        pet.gameObject.SetActive(true);
        Host.Run(0.5f);
        animator.SetState("Idle", "Idle");

        World.Tap(World.OnScreen(pet.transform.Find("Head")));

        Assert.Equal(1, animator.GetInteger("TouchType"));
        Assert.True(animator.IsTriggerSet("EnterTouch"));
        Assert.Equal(pet.TouchActions[0], pet.AudioSet.clip);
        Assert.True(pet.AudioSet.isPlaying);
    }
}

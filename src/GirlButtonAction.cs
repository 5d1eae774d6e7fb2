/*
 * Runs two mini-games with a character: guessing which hand holds a dropped item, and a three-way
 * finger game. A button click hides the action list, sets triggers and audio on the shared
 * PlayerAniController, and tweens the camera closer with DOTween. A coroutine then times the
 * reveal, plays the win or lose reaction and tweens the camera back. Start must run before any
 * click, because it looks up the camera, the PlayerAniController and the DropItem animator. Each
 * game takes two steps: the button handler shows a choice panel (handSelect or fingerSelect), and
 * that panel's SelectHand or SelectFinger call starts the result coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GirlButtonAction : MonoBehaviour
{
    public GameObject actionListObj;
    private Transform cameraObj;
    public GameObject handSelect;
    public GameObject fingerSelect;

    public Animator dropItem;
    public Animator buttonAnim;
    public Animator playerFingerAnim;

    public string[] girlFingerGame;

    public AudioClip dropChip;
    public AudioClip noChip;
    public AudioClip yesChip;
    public AudioClip laughChip;
    public AudioClip cryChip;
    public AudioClip humphChip;


    public PlayerAniController playerAni;

    // Start is called before the first frame update
    public void Start()
    {
        // Needs an object tagged MainCamera and one named DropItem in the scene. It replaces any
        // playerAni or dropItem assigned in the inspector.
        cameraObj = GameObject.FindGameObjectWithTag("MainCamera").transform;
        playerAni = FindObjectOfType<PlayerAniController>();

        dropItem = GameObject.Find("DropItem").GetComponent<Animator>();
    }

    public void ShowActionList()
    {
        actionListObj.SetActive(true);
    }

    public void HideActionList()
    {
        actionListObj.SetActive(false);
    }


    public void GirlGuessHaneButtonClick()
    {
        HideActionList();
        playerAni.playerAni.SetTrigger("GuessHand");
        playerAni.PlayAudio(dropChip, true, false);
        playerAni.StopBigAction();
        MoveInCamera();

        // Puts the item back at a fixed start point before each Drop trigger, so repeated rounds
        // start from the same place.
        dropItem.transform.localPosition = new Vector3(0, 1520, -2292);
        dropItem.gameObject.SetActive(true);
        dropItem.SetTrigger("Drop");

        StartCoroutine(GuessHand());
    }

    IEnumerator GuessHand()
    {
        // The two waits add up to 3 seconds before the hand choice appears.
        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(1f);
        handSelect.SetActive(true);
    }

    public void SelectHand(int isLeft)
    {
        handSelect.SetActive(false);
        
        // Only 1 means left; any other value is handled as right.
        if (isLeft == 1)
        {
            playerAni.playerAni.SetTrigger("GuessLeft");
        }
        else
        {
            playerAni.playerAni.SetTrigger("GuessRight");
        }

        StartCoroutine(GuessHandEnd(isLeft));
    }

    IEnumerator GuessHandEnd(int isleft)
    {

        yield return new WaitForSeconds(1.05f);
        // Random.Range with ints leaves out the upper bound, so this gives 0 to 99. Values 0 to 69
        // count as a correct guess, which is 70 of 100 outcomes.
        if (Random.Range(0, 100) < 70)
        {
            Debug.Log("-------Yes-------");
            if (isleft == 1)
            {
                dropItem.SetTrigger("InLeft");
            }
            else
            {
                dropItem.SetTrigger("InRight");
            }
            playerAni.PlayAudio(yesChip, true, false);
            dropItem.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
            dropItem.gameObject.SetActive(false);
            playerAni.PlayAudio(laughChip, true, false);
            playerAni.playerAni.SetTrigger("GuessYes");
        }
        else
        {
            Debug.Log("-------No-------");
            playerAni.PlayAudio(noChip, true, false);
            playerAni.playerAni.SetTrigger("GuessNo");
        }
        

        // These two waits give 2 seconds for the reaction before the camera returns and the
        // buttons show again.
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        MoveOutCamera();



    }

    void MoveInCamera()
    {
        buttonAnim.SetTrigger("Hide");
        // Moves the camera to the close-up over 1 second. MoveOutCamera tweens back to (0, 1,
        // -10).
        cameraObj.DOMove(new Vector3(0, 2f, -8f), 1);
    }

    void MoveOutCamera()
    {
        buttonAnim.SetTrigger("Show");
        cameraObj.DOMove(new Vector3(0, 1f, -10f), 1);
    }



    public void GirlFingerGameButtonClick()
    {
        HideActionList();
        playerAni.playerAni.SetTrigger("GuessFinger");
        playerAni.StopBigAction();
        playerAni.PlayAudio(dropChip, true, false);
        fingerSelect.SetActive(true);
        MoveInCamera();
        
    }

    public void SelectFinger(string tag)
    {
        // Codes are 0 Shitou, 1 Bu, 2 Jiandao. A tag that matches none of them leaves 0.
        int playerSelect = 0;
        fingerSelect.SetActive(false);
        if (tag.CompareTo("Shitou") == 0)
        {
            playerSelect = 0;
            Debug.Log("shitou");
        }
        else if (tag.CompareTo("Bu") == 0)
        {
            playerSelect = 1;
            Debug.Log("Bu");
        }
        else if (tag.CompareTo("Jiandao") == 0)
        {
            playerSelect = 2;
            Debug.Log("Jiandao");
        }


        StartCoroutine(FingerGameStart(playerSelect));
    }

    IEnumerator FingerGameStart(int _playerSelect)
    {
        // Returns 0 or 1 and picks one of the two entries in tags.
        int randomTag = Random.Range(0,2);
        int[] tags = new int[2];
        int j = 0;
        // Fills tags with the two codes the player did not pick, so the girl's pick never ties.
        // For example, player 1 gives tags {0, 2}, and randomTag 1 makes the girl play 2.
        for(int i =0;i< 3; i++)
        {
            if (i != _playerSelect)
            {
                tags[j] = i;
                j++;
            }

        }

        // For a player code from 0 to 2, each branch below sets the result. Girl 0 beats 2, girl 1
        // beats 0 and girl 2 beats 1. Any other pairing is a loss for her.
        bool isGirlWin = true;
        if (tags[randomTag] == 0)
        {
            playerAni.playerAni.SetTrigger("GuessShitou");
            if(_playerSelect == 1)
            {
                isGirlWin = false;
            }else if(_playerSelect == 2)
            {
                isGirlWin = true;
            }
        }
        else if(tags[randomTag] == 1)
        {
            playerAni.playerAni.SetTrigger("GuessBu");
            if(_playerSelect == 0)
            {
                isGirlWin = true;
            }else if(_playerSelect == 2)
            {
                isGirlWin = false;
            }
        }
        else
        {
            playerAni.playerAni.SetTrigger("GuessJiandao");
            if(_playerSelect == 0)
            {
                isGirlWin = false;
            }else if(_playerSelect == 1)
            {
                isGirlWin = true;
            }
        }

        yield return new WaitForSeconds(2.8f);
        playerFingerAnim.gameObject.SetActive(true);
        // Passes the player's code to the animator, so the player's hand appears 2.8 seconds after
        // the girl's.
        playerFingerAnim.SetInteger("GuessFinger", _playerSelect);
        yield return new WaitForSeconds(1.5f);
        MoveOutCamera();

        if (isGirlWin)
        {
            Debug.Log("girlwin");
            playerAni.PlayAudio(laughChip, true, false);
            playerAni.playerAni.SetTrigger("GuessYes");
        }else
        {
            Debug.Log("girlLose");
            playerAni.PlayAudio(cryChip, true, false);
            playerAni.playerAni.SetTrigger("GuessNo");
        }

        // Hidden as soon as the reaction starts, so the hand is gone before the next round's panel
        // opens.
        playerFingerAnim.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);









    }









}

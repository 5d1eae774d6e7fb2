/*
 * On Awake, activates one entry of Animlas, chosen by TestIndex when it is zero or more and
 * otherwise by the saved "CurrentPlayer" pref (default 0). It then either aims the scene's
 * Cinemachine virtual camera at that entry or reveals a matching button group under the UI root.
 */
using UnityEngine;
using Cinemachine;

public class UIInitPlayers : MonoBehaviour
{
    public GameObject[] Animlas;
    public bool IsMove;
    public int TestIndex = -1;
    void Awake()
    {
        int i = 0;
        if(TestIndex >= 0) {
            i = TestIndex;
        } else {
            i = PlayerPrefs.GetInt("CurrentPlayer", 0);
        }
        
        Animlas[i].SetActive(true);
        if( IsMove) {
            var vcam = FindObjectOfType<CinemachineVirtualCamera>();
            vcam.Follow = Animlas[i].transform;
            vcam.LookAt = Animlas[i].transform;

            // Both components must already be on the virtual camera; the offsets put it 4 units
            // behind and 1.3 up, aiming 0.8 above the pivot.
            var transposer = vcam.GetCinemachineComponent<CinemachineTransposer>();
            var framing = vcam.GetCinemachineComponent<CinemachineComposer>();

            transposer.m_FollowOffset = new Vector3(0f, 1.3f, -4f);
            framing.m_TrackedObjectOffset = new Vector3(0, 0.8f, 0f);
        } 
        else {
            GameObject obj = null;
            GameObject rootUI = GameObject.Find("UIReplace/UI Root");
            // Indices 0 and 1 get their own groups; any other index, such as 2 or 5, falls through
            // to EleButtons.
            if(i == 0) {
                obj = rootUI.transform.Find("Panel_Main/LionButtons").gameObject;
            } else if (i == 1) {
                obj = rootUI.transform.Find("Panel_Main/GiraffeButtons").gameObject;
            } else {
                obj = rootUI.transform.Find("Panel_Main/EleButtons").gameObject;
            }
            obj.SetActive(true);
        }
    }
}

/*
 * Tracks the player's experience and level, and on each level gained retunes movement, ground
 * checks, scale and camera from per-level tables. AddXp raises CurrentLevel, pushes movement and
 * ground values to PlayerMoveDestroy at once, and starts growth. Update then lerps the scale up to
 * CurrentLevel, and only once that ends does it start easing the Cinemachine follow and aim
 * offsets. Every table is indexed by CurrentLevel - 1, and AddXp stops raising the level at 10. A
 * static Instance set in Awake lets other scripts read the current level and damage.
 */
using UnityEngine;
using Cinemachine;
using DestroySpace;

public class PlayerGrowing : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it is valid from Awake onward; a later instance replaces an earlier
    /// one.
    /// </summary>
    public static PlayerGrowing Instance;

    public int CurrentLevel=1;
    private Vector3 TargetFollowOffset = Vector3.zero;
    private Vector3 TargetTrackedObjectOffset = Vector3.zero;


    public int CurrentXp;
    /// <summary>
    /// Displayed XP that trails CurrentXp in Update to animate the progress bar.
    /// </summary>
    public float BeforeXp;

    [SerializeField]
    private bool IsGrowing;
    [SerializeField]
    private bool IsMoveCamera;
    private CinemachineVirtualCamera VirtualCamera;
    private PlayerMoveDestroy PlayerSet;
    private UIDestroyScene UISet;
    private CinemachineTransposer transposer;

    private CinemachineComposer composer;

    /// <summary>
    /// Per-level tables, index 0 for level 1; all have ten entries except LevelXP.
    /// </summary>
    int[] DamageValue = new int[] { 10, 20, 30, 40, 50, 60, 70, 80, 90,100 };
    float[] MoveSpeed = new float[] {10,10,15,20,20,25,25,25,30,35 };
    float[] JumpSpeed = new float[] { 10, 15, 20, 25, 30, 35, 40,40,40,50 };
    float[] FallSpeedMax = new float[] {-8,-10,-10,-12,-12,-14,-14,-16,-18,-20 };
    float[] FallSpeedMin = new float[] { -0.5f,-1.5f,-1.5f,-2,-2.5f,-3,-3.5f,-4,-4.5f,-5 };
    /// <summary>
    /// XP needed to leave each level, e.g. level 1 needs 10 XP to reach level 2; with nine entries,
    /// AddXp stops levelling at 10.
    /// </summary>
    float[] LevelXP = new float[] {10,20,40,80,160,320,480,500,800 };
    /// <summary>
    /// Rows are given as radius, height, distance to match the GroundData constructor.
    /// </summary>
    GroundData[] LevelData = new GroundData[] { 
        new GroundData(0.3f, 0.2f, 0.03f),
        new GroundData(0.6f, 0.4f, 0.08f),
        new GroundData(1, 0.4f, 0.15f),
        new GroundData(1.4f, 0.5f, 0.2f),
        new GroundData(1.8f, 0.5f, 0.25f),
        new GroundData(2.3f, 0.5f, 0.3f),
        new GroundData(2.8f, 0.8f, 0.3f),
        new GroundData(3.5f, 1.6f, 0.4f),
        new GroundData(3.5f, 1.6f, 0.4f),
        new GroundData(4, 1.6f, 0.5f)
    };

    /// <summary>
    /// Camera follow offset per level, applied by SetCameraData only after growth finishes.
    /// </summary>
    private Vector3[] CameraHight= new Vector3[] { 
        new Vector3(0,2.5f,-8),
        new Vector3(0,5,-14),
        new Vector3(0,7.5f,-24),
        new Vector3(0,8,-26),
        new Vector3(0,10,-30),
        new Vector3(0,12,-35),
        new Vector3(0,15,-40),
        new Vector3(0,18,-45),
        new Vector3(0,20,-45),
        new Vector3(0,25,-50)
    };

    private Vector3[] CameraAim = new Vector3[] {
        new Vector3(0,1.5f,0),
        new Vector3(0,3,0),
        new Vector3(0,4.5f,0),
        new Vector3(0,5,0),
        new Vector3(0,6,0),
        new Vector3(0,7,0),
        new Vector3(0,8,0),
        new Vector3(0,10,0),
        new Vector3(0,12,0),
        new Vector3(0,12,0)
    };

    public int TestLevel = 1;
    public bool IsTest;

    public AudioClip GrowingClip;

    private void Awake()
    {
        Instance = this;

    }
    // Use this for initialization
    void Start () {
        PlayerSet = GetComponent<PlayerMoveDestroy>();
        VirtualCamera = FindObjectOfType<CinemachineVirtualCamera>();
        UISet = FindObjectOfType<UIDestroyScene>();
        // Starting targets equal the current offsets, so the camera stays put until the first
        // level-up.
        transposer = VirtualCamera.GetCinemachineComponent<CinemachineTransposer>();
        TargetFollowOffset = transposer.m_FollowOffset;

        composer = VirtualCamera.GetCinemachineComponent<CinemachineComposer>();
        TargetTrackedObjectOffset = composer.m_TrackedObjectOffset;
    }
	
	// Update is called once per frame
	void Update () {
        if (IsGrowing)
        {
            // Lerp with Time.deltaTime closes a fraction of the gap each frame, so growth slows as
            // it nears the uniform scale of CurrentLevel.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * CurrentLevel, Time.deltaTime);
            // Only x is checked: at level 2 growth ends once x reaches 1.99, and only then is the
            // camera move queued.
            if (transform.localScale.x + 0.01f >= (Vector3.one * CurrentLevel).x)
            {
                IsGrowing = false;
                SetCameraData();
            }
        }

        if (IsMoveCamera)
        {
            transposer.m_FollowOffset =Vector3.Lerp(transposer.m_FollowOffset, TargetFollowOffset, Time.deltaTime);
            composer.m_TrackedObjectOffset = Vector3.Lerp(composer.m_TrackedObjectOffset, TargetTrackedObjectOffset, Time.deltaTime);
            // Both offsets must be within 0.1 units of their targets before easing stops.
            if (Vector3.Distance(transposer.m_FollowOffset, TargetFollowOffset) <= 0.1f
                && Vector3.Distance(composer.m_TrackedObjectOffset, TargetTrackedObjectOffset)<= 0.1f)
            {
                IsMoveCamera = false;
            }

        }

        // BeforeXp rises 2 XP per second toward CurrentXp, and the bar shows it as a fraction of
        // this level's requirement.
        if (BeforeXp < CurrentXp)
        {
            BeforeXp = Approach(BeforeXp, CurrentXp, Time.deltaTime * 2);
            UISet.SetExpProgress(BeforeXp / LevelXP[CurrentLevel - 1]);
        }
    }

    public int Damage
    {
        get
        {
            return DamageValue[CurrentLevel - 1];
        }
    }

    public void AddXp(int xp)
    {
        // At level 10 there is no LevelXP entry, so further XP is ignored.
        if (CurrentLevel - 1 >= LevelXP.Length)
        {
            return;
        }

        CurrentXp += xp;
        // Leftover XP is discarded on level-up: at level 1 with 8 XP, AddXp(5) gives 13 >= 10, so
        // the level becomes 2 and CurrentXp resets to 0. Only one level can be gained per call.
        if (CurrentXp >= LevelXP[CurrentLevel - 1])
        {
            CurrentLevel++;
            CurrentXp = 0;
            // BeforeXp is set just above CurrentXp so Update stops animating, and the bar is reset
            // to 0 directly.
            BeforeXp = 0.01f;
            UISet.SetExpProgress(0);
            SetPlayerState();
            UISet.SetLevel(CurrentLevel);
        }
    }

    /// <summary>
    /// Must run after CurrentLevel is incremented, since every value is read for the new level.
    /// </summary>
    private void SetPlayerState()
    {
        AudioManager.Instance.PlaySound(GrowingClip, 1,true);
        IsGrowing = true;
        PlayerSet.velocity = MoveSpeed[CurrentLevel - 1];
        PlayerSet.jumpVelocity = JumpSpeed[CurrentLevel - 1];
        PlayerSet.velocityLimitMin= FallSpeedMin[CurrentLevel - 1];
        PlayerSet.velocityLimitMax = FallSpeedMax[CurrentLevel - 1];
        SetGroundData();
    }
    private void SetGroundData()
    {
        GroundData data = LevelData[CurrentLevel - 1];
        PlayerSet.GroundedData.maxGroundedDistance = data.maxGorundDistance;
        PlayerSet.GroundedData.maxGroundedHeight = data.maxGorundHeight;
        PlayerSet.GroundedData.maxGroundedRadius = data.maxGorundRadius;
    }

    private void SetCameraData()
    {
        IsMoveCamera = true;
        TargetFollowOffset = CameraHight[CurrentLevel - 1];
        TargetTrackedObjectOffset = CameraAim[CurrentLevel - 1];
    }
    /// <summary>
    /// Steps from toward to by amount without overshooting, e.g. 3.9 toward 4 by 0.2 returns 4.
    /// </summary>
    private float Approach(float from, float to, float amount)
    {
        if (from < to)
        {
            from += amount;
            if (from > to)
                return to;
        }
        else
        {
            from -= amount;
            if (from < to)
                return to;
        }
        return from;
    }
   
}
/// <summary>
/// Ground-check limits for one level, copied into PlayerMoveDestroy.GroundedData by SetGroundData.
/// </summary>
public class GroundData
{
    public float maxGorundRadius = 0.3f;
    public float maxGorundHeight = 0.2f;
    public float maxGorundDistance = 0.03f;

    public GroundData(float Radius,float Height, float Distance)
    {
        maxGorundRadius = Radius;
        maxGorundHeight = Height;
        maxGorundDistance = Distance;
    }
}

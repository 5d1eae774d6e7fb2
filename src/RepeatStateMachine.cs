/*
 * Records microphone input and plays it back, driven by a reflection-based state machine. Setting
 * currentState to a new value runs the old state's ExitState, binds methods named after the new
 * state (such as Listen_StateUpdate) and runs its EnterState; Update then calls the bound
 * StateUpdate each frame. Idle keeps a looping microphone buffer and compares its volume with an
 * adaptive threshold; a loud moment moves to Listen, which records until quiet lasts long enough,
 * then Speak cuts the recorded span out of the buffer and plays it before returning to Idle.
 * PlayAction pauses this cycle while the animation controller reports it cannot speak.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Reflection;

public class RepeatStateMachine : MonoBehaviour 
{
    /// <summary>
    /// Holds the active state value and the three delegates bound for it; the delegates start as
    /// DoNothing, so Update does nothing before any state is set.
    /// </summary>
    public class State
    {
        public Enum currentState;
        public System.Action DoStateUpdate = DoNothing;
        public System.Action enterState = DoNothing;
        public System.Action exitState = DoNothing;
    }

    /// <summary>
    /// Microphone sample rate in Hz, so it is also the sample count of one second of recording
    /// (default 10000).
    /// </summary>
    public int _Mic_Rec_Freq = 10000;
    /// <summary>
    /// Length in seconds of the microphone clip; Listen switches to Speak before elapsed recording
    /// reaches it.
    /// </summary>
    public int _Mic_Max_Rec_Sec = 15;

    /// <summary>
    /// Slot of _RecArray last written by CalAvgVol; advanced every half second and wrapped back to
    /// zero.
    /// </summary>
    private int ArrayIndex = 0;
    private float ArrayTime = 0;
    /// <summary>
    /// Floor for stored peaks: quieter frames never raise MaxAvgVol, so every slot, and therefore
    /// the threshold, stays at or above this value.
    /// </summary>
    private float _RecLowLimit = 0.04f;
    /// <summary>
    /// Volume threshold, the mean of the five slots of _RecArray, recomputed by SetRecCurrent.
    /// </summary>
    private float _RecCurrent = 0.04f;
	/// <summary>
	/// Loudest frame peak seen in the current half-second window; reset to the floor when the
	/// window is stored.
	/// </summary>
	private float MaxAvgVol = 0.04f;
	private float[] _RecArray = { 0.04f, 0.04f, 0.04f, 0.04f, 0.04f };

    private float _Had_Rec_Secs = 0;
    private float _Had_Ply_Secs = 0;

    /// <summary>
    /// Seconds of quiet left before Listen ends; refilled to _AvgVol_DurationStart whenever the
    /// volume reaches the threshold.
    /// </summary>
    public float _AvgVol_Duration = 1f;
    public float _AvgVol_DurationStart = 0.8f;

    private float _AvgVol = 0;

    public AudioSource AudioSouceSet;
    private PlayerAniController PlayerAni;

    public State state = new State();
    protected float timeEnteredState;
    /// <summary>
    /// Per-state map from method root ("StateUpdate", "EnterState", "ExitState") to the bound
    /// delegate, so reflection runs once per state and root.
    /// </summary>
    private Dictionary<Enum, Dictionary<string, Delegate>> _cache = new Dictionary<Enum, Dictionary<string, Delegate>>();

    [HideInInspector]
    public System.Enum lastState;
    public enum AnimalsStates
    {
        Idle,
        Listen,
        Speak,
        PlayAction,
        Stop
    }
    void Start()
    {
        if (AudioSouceSet == null)
        {
            AudioSouceSet = GetComponent<AudioSource>();
        } 
        PlayerAni = FindObjectOfType<PlayerAniController>();
    }
    void Update()
    {
        // run the update cycle..
        StateUpdate();
    }

    public System.Enum currentState
    {
        get 
        {
            return state.currentState;
        }
        set 
        {
            // leave immediatly if we are returning the current state..
            if (state.currentState == value)
                return;

            // Record the outgoing state and entry time before the value changes, so lastState
            // holds the previous state.
            ChangingState();

            // set the new state
            state.currentState = value;

            // configure the new state
            ConfigureCurrentState();
        }
    }
    void ChangingState()
    {
        lastState = state.currentState;
        timeEnteredState = Time.time;
    }
    /// <summary>
    /// The exit delegate still belongs to the previous state here, so it must run before the
    /// delegates are rebound; going from Listen to Speak calls Listen_ExitState, then binds and
    /// calls Speak_EnterState.
    /// </summary>
    void ConfigureCurrentState()
    {                              
        // call the exit function
        if (state.exitState != null)                    
            state.exitState();

        // configure the new state
        state.DoStateUpdate         = ConfigureDelegate<System.Action>("StateUpdate"	, DoNothing);
        state.enterState            = ConfigureDelegate<System.Action>("EnterState"		, DoNothing);
        state.exitState             = ConfigureDelegate<System.Action>("ExitState"			, DoNothing);        

        // call the enter function..
        if (state.enterState != null)
            state.enterState();
    }
    /// <summary>
    /// Looks up an instance method, public or not, named "&lt;state&gt;_&lt;methodRoot&gt;" and
    /// wraps it as T; when none exists, Default is cached instead, so later calls for the same
    /// state skip reflection. The method's signature must match T, or CreateDelegate throws.
    /// </summary>
    T ConfigureDelegate<T>(string methodRoot, T Default) where T : class
    {
        // ensure the currentState has a list of Delegates to lookup by name..
        Dictionary<string, Delegate> delCache;
        if (!_cache.TryGetValue(state.currentState, out delCache))
            _cache[state.currentState] = delCache = new Dictionary<string, Delegate>();

        // try to lookup the Delegate in the currentState's cache..
        Delegate del;
        if (!delCache.TryGetValue(methodRoot, out del))
        {
            // ask the current state for a Delegate with the appropriate method
            var method = GetType().GetMethod(state.currentState.ToString() + "_" + methodRoot, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod);
            if (method != null)
            {
                // create a Delegate
                del = Delegate.CreateDelegate(typeof(T), this, method);
            }
            else
            {
                // record a null for this Delegate so we use the Default instead
                del = Default as Delegate;
            }

            // cache the, possibly null, result
            delCache[methodRoot] = del;
        }
        return del as T;
    }
    void StateUpdate()
    {
        state.DoStateUpdate();
    }

    // start or default/do-nothing states..
    private static void DoNothing()
    {
    }

    // runtime states..

    private float[] m_dataForCalAvgVol = new float[256];

    /// <summary>
    /// Despite its name, returns the peak absolute sample among the 256 samples just before the
    /// microphone's write position. Near the buffer start, at position 60 say, pos becomes -196, so
    /// dataLen shrinks to 60 and reading starts at 0; with 100 or fewer usable samples the result
    /// is 0. Each frame's peak also raises MaxAvgVol, and once 0.5 s has accumulated that peak is
    /// stored in the next slot of _RecArray and _RecCurrent is recomputed.
    /// </summary>
    float CalAvgVol()
    {
        var dataLen = m_dataForCalAvgVol.Length;
        var pos = Microphone.GetPosition(null) - m_dataForCalAvgVol.Length;
        if (pos < 0)
        {
            dataLen += pos;
            pos = 0;
        }
        if (Microphone.devices.Length > 0)
            AudioSouceSet.clip.GetData(m_dataForCalAvgVol, pos);

        float tVolMax = 0;
        if (dataLen > 100)
        {
            for (int i = 0; i < dataLen; i++)
            {
                if (tVolMax < Mathf.Abs(m_dataForCalAvgVol[i]))
                    tVolMax = Mathf.Abs(m_dataForCalAvgVol[i]);
            }
        }
        _AvgVol = tVolMax;

		// On the frame a window closes, this frame's volume is not counted toward MaxAvgVol.
		if (ArrayTime >= 0.5f) {
			ArrayIndex++;
			if (ArrayIndex >= _RecArray.Length) {
				ArrayIndex = 0;
			}
			_RecArray [ArrayIndex] = MaxAvgVol;
			MaxAvgVol = _RecLowLimit;
			ArrayTime = 0f;
			SetRecCurrent ();
		}
		else {
			ArrayTime = ArrayTime + Time.deltaTime;
			if (_AvgVol >= _RecLowLimit && _AvgVol > MaxAvgVol) {
				MaxAvgVol = _AvgVol;
			}
		}
        return _AvgVol;
    }

	/// <summary>
	/// Mean of the five stored peaks; 0.04, 0.04, 0.04, 0.1 and 0.2 give a threshold of 0.084, so a
	/// sound must beat roughly the last 2.5 s of peaks.
	/// </summary>
	void SetRecCurrent() {
		float arrTotal = 0;
		for (int i = 0; i < _RecArray.Length; i++) {
			arrTotal = arrTotal + _RecArray [i];
		}
		_RecCurrent = arrTotal / _RecArray.Length;
	}

    /// <summary>
    /// Sample offsets in the microphone clip that bound the recorded speech; the span may wrap past
    /// the clip end.
    /// </summary>
    private int m_rec_start_pos;
    private int m_rec_end_pos;

    /// <summary>
    /// Resets animations, stops playback, discards the previous clip and starts a looping
    /// recording, giving Idle a fresh ring buffer to monitor.
    /// </summary>
    void Idle_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetListenState(false);
            PlayerAni.SetSpeakState(false);
        }
        _AvgVol = 0;

        AudioSouceSet.Stop();

        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);
        }
        try
        {
            DestroyImmediate(AudioSouceSet.clip);
        }
        catch { }
        if (Microphone.devices.Length > 0)
        {
            AudioSouceSet.clip = Microphone.Start(null, true, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);
        }
    }
    void Idle_StateUpdate()
    {
        CalAvgVol();
        // Stored each frame so Listen knows where the buffer stood just before it began.
        m_rec_start_pos = Microphone.GetPosition(null);

        // Any frame peak above the adaptive threshold starts Listen.
        if (_AvgVol > _RecCurrent)
        {
            currentState = AnimalsStates.Listen;
        }
    }
    void Idle_ExitState()
    {

    }

    /// <summary>
    /// When the looping Idle recording is still running it is kept, and the start moves back half a
    /// second so the sound that triggered Listen is included.
    /// </summary>
    void Listen_EnterState()
    {
        if (PlayerAni)
            PlayerAni.SetListenState(true);

        _Had_Rec_Secs = 0;
        _AvgVol = 0;
        _AvgVol_Duration = _AvgVol_DurationStart;

        AudioSouceSet.Stop();
        if (!Microphone.IsRecording(null))
        {
            AudioSouceSet.clip = Microphone.Start(null, false, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);
            m_rec_start_pos = 0;
            m_rec_end_pos = 0;
        }
        else
        {
            m_rec_end_pos = m_rec_start_pos;
            // _Mic_Rec_Freq / 2 samples is half a second, which is why _Had_Rec_Secs starts at 0.5
            // here.
            m_rec_start_pos = Microphone.GetPosition(null) - _Mic_Rec_Freq / 2;
            _Had_Rec_Secs = 0.5f;
        }

        // A negative start wraps to the clip end: at position 2000 with the defaults, 2000 - 5000
        // = -3000 becomes 150000 - 3000 = 147000.
        if (m_rec_start_pos < 0)
            m_rec_start_pos = AudioSouceSet.clip.samples + m_rec_start_pos;
    }
    void Listen_StateUpdate()
    {
        // 说话时动画不允许改变状态
        if(PlayerAni && !PlayerAni.IsCanSpeak()){
        	currentState = AnimalsStates.PlayAction;
        	// 现在 跳转到 播放动作状态
        	return;
        }
        {
            CalAvgVol();
            m_rec_end_pos = Microphone.GetPosition(null);
            _Had_Rec_Secs += Time.deltaTime;

            // Loud frames refill the quiet countdown; quiet frames drain it.
            if (_AvgVol >= _RecCurrent)
            {
                _AvgVol_Duration = _AvgVol_DurationStart;
            }
            else
            {
                _AvgVol_Duration -= Time.deltaTime;
            }

            // With the defaults this ends after 0.8 s of continuous quiet, or once elapsed
            // recording reaches 14.4 s, 0.6 s short of the clip length.
            if (_AvgVol_Duration <= 0f ||
                (_Had_Rec_Secs + 0.6f) >= _Mic_Max_Rec_Sec)
            {
                currentState = AnimalsStates.Speak;
            }

        }
    }
    void Listen_ExitState()
    {
        if (PlayerAni)
            PlayerAni.SetListenState(false);
    }

    /// <summary>
    /// Stops the microphone and rewrites the clip so the span from m_rec_start_pos to m_rec_end_pos
    /// sits at its start, then plays the clip from the beginning.
    /// </summary>
    void Speak_EnterState()
    {
        if (PlayerAni)
            PlayerAni.SetSpeakState(true);
        _AvgVol = 0;

        _Had_Ply_Secs = 0;
        AudioSouceSet.Stop();
        AudioSouceSet.loop = false;
        AudioSouceSet.mute = false;

        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);
            // These are sample counts. With a 150000-sample clip, start 140000 and end 20000:
            // -120000 wraps to 30000, len is the 10000 samples up to the clip end, len2 the 20000
            // from its start, joined in that order.
            int rec_secs = m_rec_end_pos - m_rec_start_pos;
            if (rec_secs < 0)
            {
                rec_secs = AudioSouceSet.clip.samples + rec_secs;
            }
            int len = AudioSouceSet.clip.samples - m_rec_start_pos;
            if (len > rec_secs)
                len = rec_secs;
            int len2 = rec_secs - len;
            float[] sampleLast = new float[rec_secs];
            float[] sample1 = new float[len];
            AudioSouceSet.clip.GetData(sample1, m_rec_start_pos);
            sample1.CopyTo(sampleLast, 0);

            if (len2 != 0)
            {
                float[] sample2 = new float[len2];
                AudioSouceSet.clip.GetData(sample2, 0);
                sample2.CopyTo(sampleLast, sample1.Length);
            }
            AudioSouceSet.clip.SetData(sampleLast, 0);
        }

        AudioSouceSet.Play();
    }
    void Speak_StateUpdate()
    {
        AudioSouceSet.GetOutputData(m_dataForCalAvgVol, 0);
        _Had_Ply_Secs = AudioSouceSet.time;
        // Stops a third of the quiet window (0.8 / 3, about 0.27 s) before the recorded length, so
        // with 3 s recorded Idle resumes at about 2.73 s.
        if (_Had_Ply_Secs >= _Had_Rec_Secs - (_AvgVol_DurationStart / 3))
        {
            currentState = AnimalsStates.Idle;
        }

    }
    void Speak_ExitState()
    {
        if (PlayerAni)
            PlayerAni.SetSpeakState(false);
        _AvgVol = 0;
    }

    /// <summary>
    /// Entered from Listen when the animation controller reports it cannot speak; clears both
    /// animation flags and silences playback.
    /// </summary>
    void PlayAction_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetSpeakState(false);
            PlayerAni.SetListenState(false);
        }
        AudioSouceSet.Stop();
    }
    void PlayAction_StateUpdate()
    {
        // Without an animation controller this state never leaves on its own.
        if (PlayerAni && PlayerAni.IsCanSpeak())
            currentState = AnimalsStates.Idle;  

    }
    void PlayAction_ExitState()
    {

    }

    /// <summary>
    /// Same microphone reset as Idle_EnterState but leaves the animation flags untouched, so a
    /// looping recording keeps running while stopped.
    /// </summary>
    void Stop_EnterState()
    {
        _AvgVol = 0;
        AudioSouceSet.Stop();
        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);
        }
        try
        {
            DestroyImmediate(AudioSouceSet.clip);
        }
        catch { }

        if (Microphone.devices.Length > 0)
        {
            AudioSouceSet.clip = Microphone.Start(null, true, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);
        }
    }
}

/*
 * Manages one looping background track and many sound effects. Background music either starts at
 * once through PlayBGMusic or swaps through ReplacePlayBGMusic, which sets a fade state that
 * Update advances each frame: the current track fades out, the queued clip starts, then it fades
 * in. Each effect gets its own AudioSource on a separate SE object; one-shot sources go into a
 * list that Update prunes every two seconds, looping ones into another cleared only on request.
 * Init must run before the first Update, which reads the list Init creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class MMusic : MonoBehaviour
{
    /// <summary>
    /// Interval in seconds between sweeps of finished one-shot effects in Update.
    /// </summary>
    private const float cRemoveTime = 2f;

    private const double cReplaceTime = 2.0;

    /// <summary>
    /// Volume used by PlayBGMusic; the fade path targets cBGMVolume instead, so a replaced track
    /// ends at 0.5 while one started directly plays at 0.2.
    /// </summary>
    private float mBGVolume = 0.2f;

    private float mSEVolume = 0.2f;

    private const float cBGMVolume = 0.5f;

    private AudioSource mBGAudioSource;

    private AudioClip mNextAudioClip;

    private List<AudioSource> mSEList;

    private List<AudioSource> mSELoopList;

    private float mTimer;

    /// <summary>
    /// Fade progress read by Update: FadeOut, FadeIn, or NULL when no fade is running.
    /// </summary>
    private eBGMState mBGState;

    private float mReplaceTimer;

    private bool bMute;

    private bool bSEMute;

    private GameObject mSEObj;

    private void Start()
    {
    }

    private void Update()
    {
        if (this.mSEList.Count > 0)
        {
            // The timer only advances while the one-shot list is non-empty, and it resets after
            // each sweep.
            this.mTimer += Time.deltaTime;
            if (this.mTimer >= cRemoveTime)
            {
                this.mTimer = 0f;
                this.RemoveSE();
            }
        }
        // While muted no fade step runs, so a fade holds its current volume until unmuted.
        if (!this.bMute)
        {
            if (this.mBGState != eBGMState.NULL)
            {
                if (this.mBGState == eBGMState.FadeOut)
                {
                    // Steps are per frame, not per second: from 0.5 the fade-out takes 50 frames,
                    // and the fade-in at 0.005 takes 100 frames to climb back to 0.5.
                    this.mBGAudioSource.volume -= 0.01f;
                    if (this.mBGAudioSource.volume <= 0f)
                    {
                        this.mBGAudioSource.volume = 0f;
                        this.StopBGMusic();
                        if (this.mNextAudioClip != null)
                        {
                            // The queued clip starts at volume 0, and the FadeIn branch raises it
                            // on later frames.
                            this.mBGState = eBGMState.FadeIn;
                            this.mBGAudioSource.clip = this.mNextAudioClip;
                            this.mBGAudioSource.loop = true;
                            this.mBGAudioSource.Play();
                        }
                        else
                        {
                            this.mBGState = eBGMState.NULL;
                            Debug.Log("MMusic: NextAudioClip is NULL!!");
                        }
                    }
                }
                else if (this.mBGState == eBGMState.FadeIn)
                {
                    this.mBGAudioSource.volume += 0.005f;
                    if (this.mBGAudioSource.volume >= cBGMVolume)
                    {
                        this.mReplaceTimer = 0f;
                        this.mBGAudioSource.volume = cBGMVolume;
                        this.mBGState = eBGMState.NULL;
                    }
                }
            }
        }
    }

    public void Init()
    {
        // The background source sits on this object, while effects go on the separate SE object
        // created below, which SetSEMute switches on and off.
        this.mBGAudioSource = base.gameObject.AddComponent<AudioSource>();
        this.mSEList = new List<AudioSource>();
        this.mSELoopList = new List<AudioSource>();
        this.mNextAudioClip = new AudioClip();
        this.mSEObj = new GameObject("SE");
        this.mReplaceTimer = 0f;
    }

    public void PlayBGMusic(eBGMusic iMusic)
    {
        if (this.bMute)
        {
            return;
        }
        if (this.mBGAudioSource.isPlaying)
        {
            this.StopBGMusic();
        }
        // Clips load from Resources by the enum member's name under Audio/BGSound.
        this.mBGAudioSource.clip = (Resources.Load("Audio/BGSound/" + iMusic.ToString()) as AudioClip);
        this.mBGAudioSource.loop = true;
        this.mBGAudioSource.volume = this.mBGVolume;
        this.mBGAudioSource.Play();
    }

    public void ReplacePlayBGMusic(eBGMusic iMusic)
    {
        // With no clip yet assigned there is nothing to fade out, so the new track starts silent
        // and fades in directly. Otherwise only the clip is queued, and the fade-out begins on the
        // next Update.
        if (this.mBGAudioSource.clip == null)
        {
            this.mBGState = eBGMState.FadeIn;
            this.mBGAudioSource.clip = (Resources.Load("Audio/BGSound/" + iMusic.ToString()) as AudioClip);
            this.mBGAudioSource.volume = 0f;
            this.mBGAudioSource.loop = true;
            this.mBGAudioSource.Play();
            this.mBGAudioSource.mute = this.bMute;
        }
        else
        {
            this.mBGAudioSource.mute = this.bMute;
            this.mBGState = eBGMState.FadeOut;
            this.mNextAudioClip = (Resources.Load("Audio/BGSound/" + iMusic.ToString()) as AudioClip);
        }
    }

    public void StopBGMusic()
    {
        this.mBGAudioSource.Stop();
    }

    public void AddSE(string iSEName)
    {
        // An inactive SE object means effects were muted through SetSEMute. The flag check below
        // also covers SetSettingSEMute, which leaves the object active.
        if (!this.mSEObj.activeSelf)
        {
            return;
        }
        if (this.bSEMute)
        {
            return;
        }
        // Each call adds a new source component, so overlapping effects play at once; Update's
        // sweep destroys them once they stop.
        AudioSource audioSource = this.mSEObj.AddComponent<AudioSource>();
        audioSource.clip = (Resources.Load("Audio/SoundEffects/" + iSEName) as AudioClip);
        audioSource.loop = false;
        audioSource.volume = this.mSEVolume;
        audioSource.Play();
        this.mSEList.Add(audioSource);
    }

    public void AddObsSE(string iSEName)
    {
        if (!this.mSEObj.activeSelf)
        {
            return;
        }
        if (this.bSEMute)
        {
            return;
        }
        // AddSE repeats both checks above, so this plays exactly as AddSE would.
        this.AddSE(iSEName);
    }

    public void AddLoopSE(string iSEName)
    {
        if (!this.mSEObj.activeSelf)
        {
            return;
        }
        if (this.bSEMute)
        {
            return;
        }
        // Looping sources are kept out of mSEList so the timed sweep never removes them; they stay
        // until RemoveLoopSE or RemoveALLLoopSE.
        AudioSource audioSource = this.mSEObj.AddComponent<AudioSource>();
        audioSource.clip = (Resources.Load("Audio/SoundEffects/" + iSEName) as AudioClip);
        audioSource.loop = true;
        audioSource.volume = this.mSEVolume;
        audioSource.Play();
        this.mSELoopList.Add(audioSource);
    }

    private void RemoveSE()
    {
        if (!this.mSEObj.activeSelf)
        {
            return;
        }
        for (int i = 0; i < this.mSEList.Count; i++)
        {
            // Only sources that have stopped playing are destroyed; ones still sounding wait for a
            // later sweep.
            if (!this.mSEList[i].isPlaying)
            {
                AudioSource audioSource = this.mSEList[i];
                this.mSEList.RemoveAt(i);
                UnityEngine.Object.Destroy(audioSource);
            }
        }
    }

    public void RemoveALLLoopSE()
    {
        if (!this.mSEObj.activeSelf)
        {
            return;
        }
        // Every loop source is stopped and removed here, whether or not it is still sounding.
        for (int i = this.mSELoopList.Count - 1; i >= 0; i--)
        {
            AudioSource audioSource = this.mSELoopList[i];
            this.mSELoopList.RemoveAt(i);
            audioSource.Stop();
            UnityEngine.Object.Destroy(audioSource);
        }
    }

    public void RemoveLoopSE(string SELoopName)
    {
        if (!this.mSEObj.activeSelf)
        {
            return;
        }
        for (int i = 0; i < this.mSELoopList.Count; i++)
        {
            // Matches on the loaded clip's asset name. Only the first match is removed, so two
            // loops of one effect need two calls.
            if (this.mSELoopList[i].clip.name == SELoopName)
            {
                AudioSource audioSource = this.mSELoopList[i];
                this.mSELoopList.RemoveAt(i);
                UnityEngine.Object.Destroy(audioSource);
                break;
            }
        }
    }

    public bool SetMute()
    {
        // Toggles and persists the choice: 1 is written for muted and 0 for playing, then the
        // account XML is saved. The new muted state is returned.
        this.bMute = !this.bMute;
        this.mBGAudioSource.mute = this.bMute;
        if (this.bMute)
        {
            TPlayerData.Self.mPlayerAccountData.mMusic = 1;
        }
        else
        {
            TPlayerData.Self.mPlayerAccountData.mMusic = 0;
        }
        TPlayerData.Self.SetPlayerAccountXml();
        return this.bMute;
    }

    public bool SetSEMute()
    {
        this.bSEMute = !this.bSEMute;
        // Deactivating the SE object silences its sources and makes the Add and Remove methods
        // return early.
        this.mSEObj.SetActive(!this.bSEMute);
        // Also mutes the AudioSource on the 2D camera, so sounds played from there follow the same
        // switch.
        MGameSystem.Self.m2DCamera.GetComponent<AudioSource>().mute = this.bSEMute;
        if (this.bSEMute)
        {
            TPlayerData.Self.mPlayerAccountData.mSoundEffect = 1;
        }
        else
        {
            TPlayerData.Self.mPlayerAccountData.mSoundEffect = 0;
        }
        TPlayerData.Self.SetPlayerAccountXml();
        return this.bSEMute;
    }

    public void SetSettingMute(bool iAcitve)
    {
        // Sets only the flag and leaves the background source's mute unchanged; PlayBGMusic and
        // the Update fades still read this flag.
        this.bMute = iAcitve;
    }

    public void SetSettingSEMute(bool iAcitve)
    {
        this.bSEMute = iAcitve;
        // When effects are muted at setup, a new muted AudioSource is added to the 2D camera, so
        // the camera carries a muted source from then on.
        if (this.bSEMute)
        {
            AudioSource audioSource = MGameSystem.Self.m2DCamera.gameObject.AddComponent<AudioSource>();
            audioSource.mute = this.bSEMute;
        }
    }

    public bool IsMute()
    {
        return this.bMute;
    }

    public bool IsSEMute()
    {
        return this.bSEMute;
    }
}

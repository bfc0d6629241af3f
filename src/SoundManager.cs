/*
 * Plays the game's sounds. Each effect method plays its clip once through
 * AudioSource.PlayClipAtPoint at this object's position, but only while the stored music_off_on
 * flag is true. SoundBGM starts or stops the background source to match the same flag. Awake sets
 * the flag to true before the first SoundBGM, so music starts on every launch.
 */
using UnityEngine;

public class SoundManager : TalroDorHelper {
	
	public AudioSource audiobgm;

	public AudioClip effectUnlock, effectLevelUp, effectUIClick, effectUIQuit, effectHireClick, effectMinerClick, effectSkillActive, effectDiamond, effectGold, effectDial;
	
	// Use this for initialization
    private void Awake()
    {
        // Because this write runs in every Awake, the flag read by the methods below is true at
        // startup, whatever value was stored before.
        UserDefault.getInstance().setBoolForKey("music_off_on", true);

        SoundBGM(); 
    }

    public void SoundLevelUp()
    {
        // A missing key reads as false, so effects stay silent unless the flag has been written.
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            // PlayClipAtPoint creates a temporary source for each call, so overlapping sounds each
            // play in full.
            AudioSource.PlayClipAtPoint(effectLevelUp, transform.position);
        }
    }

    public void SoundUnlockBlock()
    {
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            AudioSource.PlayClipAtPoint(effectUnlock, transform.position);
        }
    }

    public void SoundUIClick()
    {
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            AudioSource.PlayClipAtPoint(effectUIClick, transform.position);
        }
    }

    public void SoundUIQuit()
    {
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            AudioSource.PlayClipAtPoint(effectUIQuit, transform.position);
        }
    }

    public void SoundHireClick()
    {
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            AudioSource.PlayClipAtPoint(effectHireClick, transform.position);
        }
    }

    public void SoundMinerClick()
    {
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            AudioSource.PlayClipAtPoint(effectMinerClick, transform.position);
        }
    }

    public void SoundSkillActive()
    {
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            AudioSource.PlayClipAtPoint(effectSkillActive, transform.position);
        }
    }

    public void SoundGetDiamond()
    {
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            AudioSource.PlayClipAtPoint(effectDiamond, transform.position);
        }
    }

    public void SoundGetGold()
    {
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            AudioSource.PlayClipAtPoint(effectGold, transform.position);
        }
    }

    public void SoundDial()
    {
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            AudioSource.PlayClipAtPoint(effectDial, transform.position);
        }
    }

    public void SoundBGM()
    {
        // Calling this again after the flag changes brings the music in line: it starts when the
        // flag is on and the source is idle, stops when the flag is off and the source is playing,
        // and otherwise does nothing.
        if (UserDefault.getInstance().getBoolForKey("music_off_on", false))
        {
            if (!audiobgm.isPlaying)
            {
                audiobgm.Play();
            }
        }
        else if (audiobgm.isPlaying)
        {
            audiobgm.Stop();
        }
    }

    public void StopBGM()
    {
        // StopBGM ignores the flag and checks only that a source is assigned.
        if (audiobgm!=null)
        {
            audiobgm.Stop();
        }
    }
}

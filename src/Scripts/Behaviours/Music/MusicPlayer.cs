/*
 * Plays clips from an Inspector list through the required AudioSource, chosen by name or by index.
 * Both routes set CurClip and then call the shared Play(bool), which does nothing when no clip
 * matched. The static helpers find a MusicPlayer in the scene and play its first or second clip.
 */
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("CGZ/Audio/MusicPlayer")]
public class MusicPlayer : MonoBehaviour
{
    public List<AudioClip> AudioClips = new List<AudioClip>();
    public AudioClip CurClip;

    public bool PlayOnAwake = false;


    // Use this for initialization
    void Start()
    {
        if (PlayOnAwake)
        {
            Play(0, false);
        }
    }

    /// <summary>
    /// Returns the first non-null clip whose name matches exactly, or null.
    /// </summary>
    public AudioClip GetClip(string audioname)
    {
        if (AudioClips == null)
        {
            return null;
        }

        foreach (var ac in AudioClips)
        {
            if (ac == null)
            {
                continue;
            }
            if (ac.name == audioname)
            {
                return ac;
            }
        }

        return null;
    }
    public void Play(string audioname, bool loop = false)
    {
        CurClip = GetClip(audioname);
        Play(loop);
    }

    public void Play(int index,bool loop=false)
    {
        // An index at or past the end leaves CurClip null, so nothing new plays and any current
        // sound keeps going.
        CurClip = index < AudioClips.Count ? AudioClips[index] : null;
        Play(loop);
    }

    protected void Play(bool loop = false)
    {
        if (CurClip == null)
        {
            return;
        }
        audio.clip = CurClip;
        audio.loop = loop;
        audio.Play();
    }

    public bool IsPlaying
    {
        get
        {
            return audio.isPlaying;
        }
    }
    public void Stop()
    {
        audio.Stop();
    }

    /// <summary>
    /// 战斗开始音效(场景中播放器的第一段声音)
    /// </summary>
    public static void PlayStart()
    {
        // Does nothing when no MusicPlayer is found in the scene.
        var player = FindObjectOfType<MusicPlayer>();
        if (player != null)
        {
            player.Play(0, false);
        }
    }

    /// <summary>
    /// 战斗胜利音效(场景中播放器的第二段声音)
    /// </summary>
    public static void PlayWin()
    {
        var player = FindObjectOfType<MusicPlayer>();
        if (player != null)
        {
            player.Play(1, false);
        }
    }

    /// <summary>
    /// Stops the source when this component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Stop();
    }

}

/*
 * Plays looping background music on the attached AudioSource. Outside battle, the track is chosen
 * per scene from BgmConfigItem once game config has loaded. Battles get music through
 * Play(EmBattleArgType), which picks one of the pipe-separated names in the Game_Battle entry.
 * Clips load through Loader, and a name equal to the current one is not loaded again. Volume maps
 * straight to the global AudioListener volume, so StopAll and PlayAll mute or restore all audio,
 * not only this source.
 */
using System;
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(AudioSource))]
public class BgmHelp : MonoBehaviour
{
    AudioSource m_source;
    private string m_curname;

    public bool MusicOnAwake;

    void Awake()
    {
        m_source = GetComponent<AudioSource>();
    }

    void Start()
    {
        // With MusicOnAwake false, the scene starts with the global volume at 0.
        Volume = MusicOnAwake ? 1 : 0;
        Check();
    }

    public void Check()
    {
        StartCoroutine(WaitCheck());
    }

    IEnumerator WaitCheck()
    {
        while (!GameManager.GameCfgLoaded)
        {
            yield return 1;
        }
        if (m_source == null)
        {
            yield break;
        }
        // The scene name is the config key; Game_Battle is skipped here because battles choose
        // music by battle type.
        var id = Application.loadedLevelName;
        if (id == "Game_Battle")
        {
            yield break;
        }

        var cfg = ConfigManager.GetConfig<BgmConfigItem>(id);

        if (cfg == null)
        {
            yield break;
        }
        yield return StartCoroutine(Play(cfg.BgmName));
    }

    IEnumerator Play(string sname)
    {
        // m_curname is set before the load starts, so repeat requests for the same name are
        // ignored even while it is still loading.
        if (string.IsNullOrEmpty(sname) || m_curname == sname)
        {
            yield break;
        }

        m_curname = sname;
        Loader loader = new Loader(m_curname, EmResType.Bgm);
        yield return StartCoroutine(loader.Load());
        AudioClip clip = loader.GetContent<AudioClip>();
        if (clip == null)
        {
            yield break;
        }
        m_source.clip = clip;
        m_source.loop = true;
        m_source.Play();
    }


    public void Play(EmBattleArgType arg)
    {
        var cfg = ConfigManager.GetConfig<BgmConfigItem>("Game_Battle");
        if (cfg != null)
        {
            if (!string.IsNullOrEmpty(cfg.BgmName))
            {
                var strs = cfg.BgmName.Split('|');
                var sname = string.Empty;
                // Needs at least four entries: index 0 for normal and special PvE, 1 for PvP, 2
                // for tutorials and 3 for burning. With fewer, sname stays empty and Play returns
                // at once.
                if (strs.Length >= 4)
                {
                    switch (arg)
                    {
                        case EmBattleArgType.PVP:
                            sname = strs[1];
                            break;
                        case EmBattleArgType.PVENormal:
                            sname = strs[0];
                            break;
                        case EmBattleArgType.PVESpecial:
                            sname = strs[0];
                            break;
                        case EmBattleArgType.Tutorials:
                            sname = strs[2];
                            break;
                        case EmBattleArgType.PVEBurning:
                            sname = strs[3];
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("arg");
                    }
                }
                StartCoroutine(Play(sname));
            }
        }
    }

    private bool m_bgmoff;

    /// <summary>
    /// Records the music setting changed by StartBgmSetting and StopBgmSetting; the other play and
    /// stop methods leave it as it is.
    /// </summary>
    public bool BmgOff
    {
        get { return m_bgmoff; }
        private set { m_bgmoff = value; Debug.Log(value); }
    }

    public void StartBgmSetting()
    {
        StartBmg();
        BmgOff = false;
    }

    public void StopBgmSetting()
    {

        StopBgm();
        BmgOff = true;
    }

    public void StartBmg()
    {
        m_source.Play();
    }

    public void StopBgm()
    {
        m_source.Stop();
    }

    public void StopAll()
    {
        Volume = 0;
    }

    public void PlayAll()
    {
        Volume = 1;
        m_source.Play();
    }

    public float Volume
    {
        get { return AudioListener.volume; }
        set { AudioListener.volume = value; }
    }

}

/*
 * Downloads resource patch bundles for the running platform, saves the text assets inside them to
 * local storage, then records the new version. LoadReses is a coroutine that compares the stored
 * version with the required one. For each resource version in range, it builds a URL through
 * GetPatchFile, which hashes the versioned name and prefixes the host and a platform folder from
 * GetBuildTargetPath. m_curRes tracks download progress, and Loading marks an update in progress.
 */
using System;
using System.Collections;
using LingKingLib;
using UnityEngine;

public class AutoUpdateManager : MonoBehaviour
{

    public string ResHost = "http://203.0.113.10/game/";
    /// <summary>
    /// Progress of the patch currently downloading, from 0 to 100; reset to 0 for each patch.
    /// </summary>
    private int m_curRes;
    public bool ForceUpdate = false;

    public bool Loading { get; private set; }

    private string GetPatchFile(string clientver)
    {
        // The bundle name is the MD5 of the versioned string, so the URL is ResHost, then the
        // platform folder, then "/", the hash and ".unity3d".
        string md = MD5Help.CalMd5(clientver);
        string path = GetBuildTargetPath();
        string url = ResHost + path + "/" + md + ".unity3d";
        return url;
    }

    private string GetBuildTargetPath()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
                {
                    return "pc";
                }
            case RuntimePlatform.Android:
                {
                    return "android";
                }
            case RuntimePlatform.IPhonePlayer:
                {
                    return "ios";
                }
            // These platforms reach the break and get an empty folder; platforms not listed throw
            // instead.
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.OSXDashboardPlayer:
            case RuntimePlatform.PS3:
            case RuntimePlatform.XBOX360:
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.MetroPlayerARM:
            case RuntimePlatform.MetroPlayerX64:
            case RuntimePlatform.MetroPlayerX86:
            case RuntimePlatform.NaCl:
            case RuntimePlatform.FlashPlayer:
                {
                    break;
                }
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.WindowsEditor:
                {
                    return "pc";
                }
            default:
                throw new ArgumentOutOfRangeException();
        }

        return string.Empty;
    }

    internal void Start()
    {
    }

    internal void OnDestroy()
    {
    }

    public IEnumerator LoadReses(Version needversion)
    {
        string curver = LocalStoreData.SGame.Version;
        // An empty stored version is seeded with the develop version, so the comparison below has
        // a baseline.
        if (string.IsNullOrEmpty(curver))
        {
            GameManager gm = AppRoot.GetInstance<GameManager>();
            LocalStoreData.SGame.Version = gm.DevelopVersion;
            curver = gm.DevelopVersion;
        }
        var curvesion = new Version(curver);
        if (curvesion.ClientVersion!=needversion.ClientVersion &&!string.IsNullOrEmpty( needversion.URL))
        {
            
        }
        else if (curvesion.ResVersion != needversion.ResVersion || ForceUpdate)
        {
            Loading = true;
            // With current 3 and needed 5, patches 4 and 5 are fetched; with ForceUpdate, patch 3
            // is fetched again as well.
            var st = ForceUpdate ? curvesion.ResVersion : curvesion.ResVersion + 1;
            for (int i = st; i <= needversion.ResVersion; i++)
            {
                string url = GetPatchFile(needversion.ClientVersion + "." + i);
                m_curRes = 0;
                WWW www = new WWW(url);
                while (!www.isDone)
                {
                    // An error throws out of the coroutine, leaving Loading true and the stored
                    // version unchanged.
                    if (www.error != null)
                    {
                        Debug.Log("load Package Faild:" + url);
                        throw new Exception(www.error);
                    }
                    m_curRes = (int)(www.progress * 100);
                    yield return 1;
                }
                m_curRes = 100;
                Debug.Log("load Package Success:" + url);
                // The main asset lists packs; each named file is loaded from the bundle and saved
                // under its pack's name.
                ResCfg ms = (ResCfg)(www.assetBundle.mainAsset);
                foreach (ResPack pack in ms.Packs)
                {
                    foreach (string pf in pack.Files)
                    {
                        TextAsset asset = (TextAsset)www.assetBundle.Load(pf);
                        IOHelp.SaveToLocal(asset, pack.Name);
                    }
                }
            }
            // The new version is stored only after every patch in range has been saved.
            LocalStoreData.SGame.Version = needversion.FullVersion;
            Loading = false;
        }
        else
        {
            Loading = false;
            LocalStoreData.SGame.Version = needversion.FullVersion;
        }
    }
}

/*
 * Loads a named resource of a given type, either from the Resources folder or from an encrypted
 * asset bundle file on disk. The download folder is tried first, then the streaming folder, and
 * Resources is the fallback when neither file exists. Bundle bytes are DES-decrypted with the
 * instance key, created in memory, and polled each frame until done or until the timeout passes.
 * Finished bundles go into a static cache keyed by type and name that every instance shares, and a
 * later Load for a key already present waits on that cache instead of reading the file. Callers
 * run Load as a coroutine and then call GetContent.
 */
using System;
using System.Collections;
using UnityEngine;
using LingKingLib;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// <para>Summary:资源加载</para>
/// </summary>
public class Loader
{
    private readonly String m_key;
    private readonly String m_fname;
    private readonly EmResType m_resType;
    /// <summary>
    /// Seconds, counted by adding Time.deltaTime in both wait loops; the default of 9999 leaves
    /// loads effectively unbounded.
    /// </summary>
    private readonly float m_timeout;

    /// <summary>
    /// Set on the bundle path; m_ui is set only on the Resources path, and GetContent returns
    /// whichever holds a value.
    /// </summary>
    private AssetBundle m_content;
    private UnityEngine.Object m_ui;
    
    /// <summary>
    /// 加载过程是否结束
    /// </summary>
    public bool IsDone { get; private set; }
    /// <summary>
    /// 加载资源
    /// </summary>
    /// <param name="fname">资源名称</param>
    /// <param name="resType">资源类型</param>
    /// <param name="timeout">加载超时时间</param>
    public Loader(String fname, EmResType resType, float timeout = 9999, string key = "")
    {
        m_fname = fname;
        m_resType = resType;
        m_timeout = timeout;
        m_key = key;
    }


    /// <summary>
    /// 获取资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetContent<T>() where T : UnityEngine.Object
    {
        // The "as" cast returns null rather than throwing when the asset is of another type.
        return GetContent() as T;
    }
    /// <summary>
    /// 获取资源
    /// </summary>
    /// <returns></returns>
    public UnityEngine.Object GetContent()
    {
        // A loaded bundle takes precedence, and its main asset is returned.
        if (m_content != null)
        {
            return m_content.mainAsset;
        }
        return m_ui;
    }


    #region 缓存器

    /// <summary>
    /// Shared by every Loader and emptied only by ClearCache.
    /// </summary>
    static readonly ResCache s_cache = new ResCache();

    public class ResCache
    {
        readonly Dictionary<EmResType, Dictionary<String, AssetBundle>> m_lst = new Dictionary<EmResType, Dictionary<String, AssetBundle>>();
        /// <summary>
        /// An existing entry is overwritten; this is how a null placeholder is later replaced by
        /// the real bundle.
        /// </summary>
        public void AddToCache(EmResType type, String name, AssetBundle obj)
        {
            if (!m_lst.ContainsKey(type))
                m_lst.Add(type, new Dictionary<string, AssetBundle>());
            var dicType = m_lst[type];
            if (!dicType.ContainsKey(name))
                dicType.Add(name, obj);
            else
                dicType[name] = obj;
        }

        public AssetBundle GetFromCache(EmResType type, String name)
        {
            if (!m_lst.ContainsKey(type))
                return null;
            var dicType = m_lst[type];
            if (!dicType.ContainsKey(name))
                return null;
            var o = dicType[name];
            return o;
        }

        /// <summary>
        /// 清空缓存
        /// </summary>
        public void Clear()
        {
            // Unload(true) also destroys objects already taken from each bundle; null placeholders
            // are skipped.
            foreach (KeyValuePair<EmResType, Dictionary<String, AssetBundle>> item in m_lst)
            {
                foreach (var item2 in item.Value)
                {
                    if (item2.Value != null)
                        item2.Value.Unload(true);
                }
            }
            Resources.UnloadUnusedAssets();
            m_lst.Clear();
            GC.Collect();
        }

        public bool HaveKey(EmResType resType, string fname)
        {
            if (!m_lst.ContainsKey(resType))
                return false;
            var dicType = m_lst[resType];
            return dicType.ContainsKey(fname);
        }

        public void DelFromCache(EmResType resType, string fname)
        {
            if (!m_lst.ContainsKey(resType))
                return;
            var dicType = m_lst[resType];
            if (dicType.ContainsKey(fname))
            {
                dicType.Remove(fname);
            }
        }
    }


    /// <summary>
    /// 清空所有缓存
    /// </summary>
    public static void ClearCache()
    {
        s_cache.Clear();
    }
    #endregion


    public IEnumerator Load()
    {
        var gm = AppRoot.GetInstance<GameManager>();
        // With this flag set, files and the cache are bypassed and the load completes without
        // yielding.
        if (gm.LoadFromLocal)
        {
            LoadFromLocal();
            IsDone = true;
        }
        else
        {
            var timer = 0f;
            if (!s_cache.HaveKey(m_resType, m_fname))
            {

                string path = IOHelp.GetDownloadResPath(m_fname, m_resType.ToString());

                if (!File.Exists(path))
                {
                    path = IOHelp.GetStreamResPath(m_fname, m_resType.ToString());
                    if (!File.Exists(path))
                    {
                        LoadFromLocal();
                        IsDone = true;
                        yield break;
                    }
                }
                if (File.Exists(path))
                {
                    if (m_resType == EmResType.Config)
                    {
                        // For Config resources, a null placeholder is registered before reading. A
                        // second Load for the same key therefore takes the cache branch and polls
                        // until the bundle replaces it or its own timeout passes.
                        s_cache.AddToCache(m_resType, m_fname, null);
                    }

                    var buff = File.ReadAllBytes(path);
                    byte[] bts;
                    // The key comes from the constructor; GuideManager passes
                    // ConfigManager.ResKey.
                    bts = LingKingLib.Cryptography.DESDecrypt(buff, m_key);
                    AssetBundleCreateRequest abr = AssetBundle.CreateFromMemory(bts);
                    while (!abr.isDone)
                    {
                        timer += Time.deltaTime;
                        // On timeout the loop stops early; the check below then leaves m_content
                        // null and the cache unchanged.
                        if (timer > m_timeout) break;
                        yield return 1;
                    }
                    if (timer <= m_timeout && abr.assetBundle != null)
                    {

                        m_content = abr.assetBundle;
                        s_cache.AddToCache(m_resType, m_fname, m_content);
                    }
                }
            }
            else
            {
                while (true)
                {
                    // Each frame it retries until a non-null bundle is present or the timeout
                    // elapses.
                    m_content = s_cache.GetFromCache(m_resType, m_fname);
                    if (m_content != null)
                    {
                        break;
                    }
                    timer += Time.deltaTime;
                    if (timer > m_timeout) break;
                    yield return 1;
                }
            }
            IsDone = true;
        }
    }
    /// <summary>
    /// 从本地Resource加载资源
    /// </summary>
    private void LoadFromLocal()
    {

        var path = IOHelp.GetResPathFromResource(m_fname, m_resType);
        // Resources.Load returns null when no asset exists at the path, and GetContent then
        // returns null.
        m_ui = Resources.Load(path);
    }

}

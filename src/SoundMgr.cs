/*
 * Plays background music and 2D effects from clips keyed by AudioType. LoadMusic runs as a
 * coroutine and fills the shared clip dictionary from the sound table. Init must run first,
 * because it creates the looping background source and a child object with ten pooled sources.
 * Play2DSound takes an idle pooled source or adds one. PlaySound gates both play methods, but not
 * the stop methods.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Game;

public class SoundMgr
{
    private const int cfg_initSoundSourceNum = 10;
    private const string cfg_BGMusicName = "BGMusic";
    private const string cfg_SoundMusicName = "SoundMusic";

    private static SoundMgr g_Instance = null;
    /// <summary>
    /// The dictionary is static, so loaded clips are shared by every SoundMgr instance.
    /// </summary>
    private static Dictionary<AudioType, UnityEngine.AudioClip> m_SoundDict = new Dictionary<AudioType, UnityEngine.AudioClip>();

    private UnityEngine.GameObject m_SourceObj;
    private UnityEngine.AudioSource m_Source;
    private UnityEngine.AudioSource m_BGMusic;
    private List<UnityEngine.AudioSource> SourceList = new List<UnityEngine.AudioSource>();

    public SoundMgr() { }
    public void Init(UnityEngine.Transform AudioTrans)
    {
        //播放BGM对象
        var o = new UnityEngine.GameObject(cfg_BGMusicName);
        o.transform.parent = AudioTrans;
        o.transform.localPosition = UnityEngine.Vector3.zero;
        m_BGMusic = ExtendTool.AddMissingComponent<UnityEngine.AudioSource>(o);
        m_BGMusic.loop = true;
        // A spatialBlend of 0 makes the source fully 2D, so position doesn't affect its volume.
        m_BGMusic.spatialBlend = 0f;     //音效模式为2D
        //播放Sound对象
        o = new UnityEngine.GameObject(cfg_SoundMusicName);
        o.transform.parent = AudioTrans;
        o.transform.localPosition = UnityEngine.Vector3.zero;
        m_SourceObj = o;
        //初始化声音对象
        for (int i = 0; i < cfg_initSoundSourceNum; i++)
        {
            UnityEngine.AudioSource source = m_SourceObj.AddComponent<UnityEngine.AudioSource>();
            SourceList.Add(source);
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="eType"></param>
    public void PlayBGMusic(AudioType eType)
    {
        if (!Global.gPlayerData.PlaySound)
            return;
        UnityEngine.AudioClip clip = null;
        // Ignores a type that isn't loaded yet or whose stored clip is null.
        if (m_SoundDict.TryGetValue(eType, out clip) && clip != null)
        {
            m_BGMusic.clip = clip;
            m_BGMusic.Play();
        }
    }
    /// <summary>
    /// 播放反馈音效
    /// </summary>
    /// <param name="eType"></param>
    public void Play2DSound(AudioType eType, bool loop = false,float pitch = 1.0f)
    {
        if (!Global.gPlayerData.PlaySound)
            return;
        UnityEngine.AudioClip clip = null;
        clip = m_SoundDict[eType];
        if (clip != null)
        {
            // m_Source is a field, so it ends up holding whichever source played last.
            m_Source = GetFreeSource();
            if (m_Source != null)
            {
                m_Source.clip = clip;
                m_Source.loop = loop;
                m_Source.pitch = pitch;
                m_Source.spatialBlend = 0f;
                m_Source.Play();
            }
        }
    }
    /// <summary>
    /// 停止播放
    /// </summary>
    /// <param name="eType"></param>
    public void StopSound(AudioType eType)
    {
        UnityEngine.AudioClip clip = null;
        if (m_SoundDict.TryGetValue(eType, out clip) && clip != null)
        {
            // Stops only the first matching source; another source playing the same clip keeps
            // going.
            var source = SourceList.Find(p => p.clip == clip && p.isPlaying == true);
            if (source != null)
            {
                source.Stop();
            }
        }
    }

    //停止玩家播放的所有声音(保留界面切换专用)
    public void StopSound()
    {
        if(SourceList.Count>0)
        {
            for(int i=0;i< SourceList.Count;i++)
            {
                // Stops every pooled effect source but leaves the background music playing.
                SourceList[i].Stop();
            }
        }
    }



    public void StopBGMusic()
    {
        m_BGMusic.Stop();
    }

    /// <summary>
    /// 设置声音
    /// </summary>
    /// <param name="vol"></param>
    public void SetVoice(float vol)
    {
        foreach (var v in SourceList)
        {
            v.volume = vol;
        }
        // Sources that GetFreeSource adds later copy the background volume, so the whole pool
        // stays at this level.
        m_BGMusic.volume = vol;
    }

    public static SoundMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new SoundMgr();
        }
        return g_Instance;
    }

    /// <summary>
    /// 加载音效资源
    /// </summary>
    /// <param name="callBack"></param>
    /// <returns></returns>
    public IEnumerator LoadMusic(Action callBack)
    {
        List<SoundDesc> list = TableMgr.GetInstance().GetSoundDescList();
        if (list != null && list.Count > 0)
        {
            UnityEngine.AudioClip clip = null;
            foreach (var item in list)
            {
                clip = UnityEngine.Resources.Load<UnityEngine.AudioClip>("Sound/" + item.Name);
                // Resources.Load returns null for a missing file, and that null is stored.
                // callBack runs once per row, so it reports progress rather than completion.
                m_SoundDict[item.eType] = clip;
                // Loads are spaced 0.1 s apart, so n rows take at least n/10 seconds.
                yield return new UnityEngine.WaitForSeconds(0.1f);  //加载间隔（可以根据文件大小和数量调整间隔时间，这样更平滑用户不会察觉到加载过程）
                if (callBack != null)
                {
                    callBack();
                }
            }
        }
    }

    //获取空闲的_AudioSource组件
    private UnityEngine.AudioSource GetFreeSource()
    {
        // A looping source counts as playing until it is stopped, so it is never handed out again.
        // The pool only grows.
        UnityEngine.AudioSource source = SourceList.Find(p => p.isPlaying == false);
        if (source == null)
        {
            source = m_SourceObj.AddComponent<UnityEngine.AudioSource>();
            source.volume = m_BGMusic.volume;
            SourceList.Add(source);
        }
        return source;
    }
}

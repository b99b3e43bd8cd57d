/*
 * Music and sound effects by name, from the Sound table: Name is the name callers use and the clip
 * (Resources.Load<AudioClip>(Name)), InitVolume the volume in percent, IsLoop 1 = loops, Type 1 =
 * music. Music plays on one AudioSource on the Trunk object, so a new piece replaces the old one;
 * an effect plays on an AudioSource of its owner (the Trunk object when the owner is null), one
 * source per owner and name, so StopPlayerSource can stop it and ClearPlayerSource removes them.
 * The two mutes are kept in PlayerPrefs between starts: muted music stops and comes back when
 * unmuted; muted effects stop and are not played. A name the table lacks (or any name before
 * InitScene has loaded the tables) is not played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager
{
    private const string MusicMuteKey = "MusicMute";
    private const string EffectMuteKey = "EffectMute";
    private const int MusicType = 1;

    private GameObject host;
    private AudioSource musicSource;
    private string musicName;
    private Dictionary<GameObject, Dictionary<string, AudioSource>> playerSources = new Dictionary<GameObject, Dictionary<string, AudioSource>>();

    private SoundData soundData;
    private Dictionary<string, Sound> soundDic = new Dictionary<string, Sound>();

    public bool IsMusicMute { get; private set; }
    public bool IsEffectMute { get; private set; }

    public SoundManager(GameObject host)
    {
        this.host = host;
        musicSource = host.AddComponent<AudioSource>();
        IsMusicMute = PlayerPrefs.GetInt(MusicMuteKey, 0) == 1;
        IsEffectMute = PlayerPrefs.GetInt(EffectMuteKey, 0) == 1;
    }

    public void PlaySound(string name, GameObject owner = null)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        Sound sound = GetSound(name);
        if (sound == null)
        {
            Debug.Log("Sound not in table: " + name);
            return;
        }
        if (sound.Type == MusicType)
        {
            if (musicName == name && musicSource.isPlaying)
            {
                return;
            }
            musicName = name;
            SetSource(musicSource, sound);
            if (!IsMusicMute)
            {
                musicSource.Play();
            }
            return;
        }
        if (IsEffectMute)
        {
            return;
        }
        AudioSource source = GetPlayerSource(owner != null ? owner : host, name);
        SetSource(source, sound);
        source.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
        musicName = null;
    }

    /// <param name="save">keep the choice in PlayerPrefs for the next start</param>
    public void SetMusicMute(bool mute, bool save)
    {
        IsMusicMute = mute;
        if (save)
        {
            PlayerPrefs.SetInt(MusicMuteKey, mute ? 1 : 0);
        }
        if (mute)
        {
            musicSource.Stop();
        }
        else if (!string.IsNullOrEmpty(musicName) && !musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }

    public void SetEffectMute(bool mute)
    {
        IsEffectMute = mute;
        PlayerPrefs.SetInt(EffectMuteKey, mute ? 1 : 0);
        if (mute)
        {
            foreach (var sources in playerSources.Values)
            {
                foreach (var source in sources.Values)
                {
                    if (source != null)
                    {
                        source.Stop();
                    }
                }
            }
        }
    }

    public void StopPlayerSource(GameObject owner, string name)
    {
        Dictionary<string, AudioSource> sources;
        AudioSource source;
        if (owner != null && playerSources.TryGetValue(owner, out sources) && sources.TryGetValue(name, out source) && source != null)
        {
            source.Stop();
        }
    }

    public void ClearPlayerSource(GameObject owner)
    {
        Dictionary<string, AudioSource> sources;
        if (owner == null || !playerSources.TryGetValue(owner, out sources))
        {
            return;
        }
        foreach (var source in sources.Values)
        {
            if (source != null)
            {
                source.Stop();
                UnityEngine.Object.Destroy(source);
            }
        }
        playerSources.Remove(owner);
    }

    private AudioSource GetPlayerSource(GameObject owner, string name)
    {
        Dictionary<string, AudioSource> sources;
        if (!playerSources.TryGetValue(owner, out sources))
        {
            RemoveDestroyedOwners();
            sources = new Dictionary<string, AudioSource>();
            playerSources.Add(owner, sources);
        }
        AudioSource source;
        if (!sources.TryGetValue(name, out source) || source == null)
        {
            source = owner.AddComponent<AudioSource>();
            sources[name] = source;
        }
        return source;
    }

    private void RemoveDestroyedOwners()
    {
        List<GameObject> dead = new List<GameObject>();
        foreach (var owner in playerSources.Keys)
        {
            if (owner == null)
            {
                dead.Add(owner);
            }
        }
        foreach (var owner in dead)
        {
            playerSources.Remove(owner);
        }
    }

    private void SetSource(AudioSource source, Sound sound)
    {
        source.clip = Resources.Load<AudioClip>(sound.Name);
        source.volume = sound.InitVolume / 100f;
        source.loop = sound.IsLoop == 1;
    }

    private Sound GetSound(string name)
    {
        SoundData data;
        try
        {
            data = Game.Trunk.ConfigMgr.SoundData;
        }
        catch (NullReferenceException)
        {
            // ConfigManager has no Sound table before InitScene has loaded the configs
            // (UILogin and UILoading open before it).
            return null;
        }
        if (data == null || data.Sound == null)
        {
            return null;
        }
        if (data != soundData)
        {
            soundData = data;
            soundDic.Clear();
            foreach (var sound in data.Sound)
            {
                if (!string.IsNullOrEmpty(sound.Name))
                {
                    soundDic[sound.Name] = sound;
                }
            }
        }
        Sound result;
        soundDic.TryGetValue(name, out result);
        return result;
    }
}

/*
 * Plays the game's audio: the AudioSource already on this object carries background music, and
 * four child sources carry UI, fish-kill, collision and fire effects. A sound type becomes a clip
 * through GetAudioPath, which reads a path from the music CSV table, and then LoadAudioClip, which
 * caches clips by path. Update cycles the playlist whenever music is idle. The volume setters also
 * gate playback: music volume at or below zero disables the component, and effect volume at or
 * below zero stops the effect methods from playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class soundManager : MonoSingleton<soundManager> {
    /// <summary>
    /// Static, so the cache outlives this instance and is shared by every soundManager; it is keyed
    /// by asset path.
    /// </summary>
    static Dictionary<string, AudioClip> musics = new Dictionary<string, AudioClip>();
    private AudioSource bgMusicSource;
    private AudioSource normalSoundSource;
    private AudioSource killFishSoundSource;
    private AudioSource collisionSoundSource;
    private AudioSource fireSoundSource;
    /// <summary>
    /// Index in bgMusic of the clip Update plays next; it wraps to 0 after the last clip.
    /// </summary>
    private int nextMusicClipIndex = 0;
    /// <summary>
    /// Shared by the normal, kill and collision methods, and overwritten on each of their calls.
    /// </summary>
    private AudioClip currentSoundEffect;

    /// <summary>
    /// Both lists start empty and are filled on first use by GetbgMusic and getFireMusic.
    /// </summary>
    private List<AudioClip> bgMusic = new List<AudioClip>();
    private List<AudioClip> fire = new List<AudioClip>();
    /// <summary>
    /// Set false by setSoundEffectVolum for volumes at or below zero; every effect method checks it
    /// first.
    /// </summary>
    public bool isSoundEffectAble = true;
    /// <summary>
    /// The setters store these, and the effect methods also pass m_fEffectVol as the PlayOneShot
    /// scale.
    /// </summary>
    private float m_fMusicVol = 1.0f;
    private float m_fEffectVol = 1.0f;
    public float MusicVol
    {
        get
        {
            return m_fMusicVol;
        }
    }
    public float EffectVol
    {
        get
        {
            return m_fEffectVol;
        }
    }

    /// <summary>
    /// Fills the playlist only once, in the order Bg2, Bg3, Bg4, Bg7. A type that yields no clip
    /// adds a null entry rather than shortening the list.
    /// </summary>
    void GetbgMusic() {
        if (bgMusic.Count <= 0) {
            bgMusic.Add(getAudioClip(soundEffectType.Bg2));
            bgMusic.Add(getAudioClip(soundEffectType.Bg3));
            bgMusic.Add(getAudioClip(soundEffectType.Bg4));
            bgMusic.Add(getAudioClip(soundEffectType.Bg7));
        }
    }

    /// <summary>
    /// A clip's position here is the weapon index GetFireAudio looks up; Fire5 to Fire7 read the
    /// same table row as Fire1.
    /// </summary>
    void getFireMusic() {
        if (fire.Count <= 0) {
            fire.Add(getAudioClip(soundEffectType.Fire0));
            fire.Add(getAudioClip(soundEffectType.Fire1));
            fire.Add(getAudioClip(soundEffectType.Fire2));
            fire.Add(getAudioClip(soundEffectType.Fire3));
            fire.Add(getAudioClip(soundEffectType.Fire4));
            fire.Add(getAudioClip(soundEffectType.Fire5));
            fire.Add(getAudioClip(soundEffectType.Fire6));
            fire.Add(getAudioClip(soundEffectType.Fire7));
        }
    }

    // 加载音效(带有缓存机制)
    public AudioClip LoadAudioClip(string strPath) {
        AudioClip clip = null;
        // A cached entry that compares equal to null, such as a destroyed clip or an earlier null
        // load, is dropped and loaded again. Remove must come first because Dictionary.Add throws
        // on an existing key.
        if (musics.ContainsKey(strPath)) {
            clip = musics[strPath];
            if (clip == null) {
                musics.Remove(strPath);
                clip = Singleton<MudleResourceLoader>.Instance.LoadFish3dAssetSync<AudioClip>(strPath, null);
                musics.Add(strPath, clip);
            }
        } else {
            // Even a null result is cached, so the next call for this path takes the reload branch
            // above and tries again.
            clip = Singleton<MudleResourceLoader>.Instance.LoadFish3dAssetSync<AudioClip>(strPath, null);
            musics.Add(strPath, clip);
        }
        return clip;
    }

    /// <summary>
    /// Each effect gets its own child GameObject and source, so one channel can be stopped or
    /// checked for isPlaying without touching the others.
    /// </summary>
    AudioSource GetAudiosource(string name) {
        AudioSource audio = new GameObject(name).AddComponent<AudioSource>();
        audio.transform.parent = this.transform;
        return audio;
    }


    /// <summary>
    /// The music source is the AudioSource already on this GameObject and must be there; the effect
    /// sources are new children created here.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        bgMusicSource = GetComponent<AudioSource>();
        normalSoundSource = GetAudiosource("UI");
        killFishSoundSource = GetAudiosource("killFish");
        collisionSoundSource = GetAudiosource("collision");
        fireSoundSource = GetAudiosource("fire");
    }

    /// <summary>
    /// When music is idle, plays bgMusic[nextMusicClipIndex] and advances the index, so with four
    /// clips the order is 0, 1, 2, 3, 0. A looping clip keeps isPlaying true, so the turntable clip
    /// holds the playlist back, and a disabled component stops this entirely.
    /// </summary>
    void Update() {
        if (!bgMusicSource.isPlaying) {
            if (bgMusic.Count <= 0) {
                GetbgMusic();
            }
            bgMusicSource.clip = bgMusic[nextMusicClipIndex++];
            if (nextMusicClipIndex == bgMusic.Count) {
                nextMusicClipIndex = 0;
            }
            bgMusicSource.Play();
        }
    }

    /// <summary>
    /// Maps a type to a path from m_MusicCsv by row id. Several types share a row: Fire1, Fire5,
    /// Fire6 and Fire7 use 1022; ChainDeadSound and moguiyu use 1031; chuitousha and dianman use
    /// 1032. Any type not listed gives null.
    /// </summary>
    public string GetAudioPath(soundEffectType soundEft) {
        string strPath = null;
        switch (soundEft) {
            case soundEffectType.Fire0:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1021);
                break;
            case soundEffectType.Fire1:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1022);
                break;
            case soundEffectType.Fire2:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1023);
                break;
            case soundEffectType.Fire3:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1024);
                break;
            case soundEffectType.Fire4:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1025);
                break;
            case soundEffectType.Fire5:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1022);
                break;
            case soundEffectType.Fire6:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1022);
                break;
            case soundEffectType.Fire7:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1022);
                break;
            case soundEffectType.Bg2:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1017);
                break;
            case soundEffectType.Bg3:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1018);
                break;
            case soundEffectType.Bg4:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1019);
                break;
            case soundEffectType.Bg7:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1020);
                break;
            case soundEffectType.NormalButton:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1001);
                break;
            case soundEffectType.EnterDesk:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1002);
                break;
            case soundEffectType.ChangeGunValue:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1003);
                break;
            case soundEffectType.GetProp:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1004);
                break;
            case soundEffectType.ComeGroupFish:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1005);
                break;
            case soundEffectType.BingoSound:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1006);
                break;
            case soundEffectType.Bomb:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1007);
                break;
            case soundEffectType.CoinTurnSound:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1008);
                break;
            case soundEffectType.TurnTable:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1009);
                break;
            case soundEffectType.UserLevelUp:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1010);
                break;
            case soundEffectType.WeaponLevelUp:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1011);
                break;
            case soundEffectType.KillPartBomb:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1012);
                break;
            case soundEffectType.KillScreenBomb:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1013);
                break;
            case soundEffectType.PopCoin:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1014);
                break;
            case soundEffectType.FishDeadParticleSound:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1015);
                break;
            case soundEffectType.CollisionSound:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1016);
                break;
            case soundEffectType.ChainDeadSound:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1031);
                break;
            case soundEffectType.SimilarDeadSound:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1034);
                break;
            case soundEffectType.hetun:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1026);
                break;
            case soundEffectType.shuimu:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1027);
                break;
            case soundEffectType.haigui:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1028);
                break;
            case soundEffectType.jinqiangyu:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1029);
                break;
            case soundEffectType.haitun:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1030);
                break;
            case soundEffectType.moguiyu:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1031);
                break;
            case soundEffectType.chuitousha:
            case soundEffectType.dianman:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1032);
                break;
            case soundEffectType.jingyu:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1033);
                break;
            case soundEffectType.juxingdenglongyu:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1034);
                break;
            case soundEffectType.goldhaigui:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1035);
                break;
            case soundEffectType.goldmoguiyu:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1036);
                break;
            case soundEffectType.goldchuitousha:
            case soundEffectType.judu:
            case soundEffectType.zhadan:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1037);
                break;
            case soundEffectType.yinlong:
            case soundEffectType.jinlong:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1038);
                break;
            case soundEffectType.goldzhuangjiajingyu:
            case soundEffectType.jubuzhadan:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1036);
                break;
            case soundEffectType.qupingzhadan:
                strPath = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString(1037);
                break;
            default:
                strPath = null;
                break;
        }
        return strPath;
    }

    /// <summary>
    /// A type with no path (null from GetAudioPath) gives no clip.
    /// </summary>
    public AudioClip getAudioClip(soundEffectType soundEft) {
        AudioClip resultClip = null;
        string strPath = GetAudioPath(soundEft);
        // Clips come through the LoadAudioClip cache, so repeated calls for one type load the
        // asset once.
        if (strPath != null)
            resultClip = LoadAudioClip(strPath);
        return resultClip;
    }

    /// <summary>
    /// At zero or below, this disables the component, which stops Update from advancing the
    /// playlist. The stored and source volumes still take the given value.
    /// </summary>
    public void setBgMusicVolum(float volum) {
        if (volum <= 0) {
            this.enabled = false;
        } else {
            this.enabled = true;
        }
        m_fMusicVol = volum;
        bgMusicSource.volume = volum;
    }

    /// <summary>
    /// Zero or below clears the effect flag as well as setting the volume. All four effect sources
    /// take the new volume.
    /// </summary>
    public void setSoundEffectVolum(float volum) {
        if (volum <= 0) {
            isSoundEffectAble = false;
        } else {
            isSoundEffectAble = true;
        }
        m_fEffectVol = volum;
        normalSoundSource.volume = volum;
        killFishSoundSource.volume = volum;
        collisionSoundSource.volume = volum;
        fireSoundSource.volume = volum;
    }

    /// <summary>
    /// volumeScale scales the effect volume. A new clip is skipped while the UI source is still playing,
    /// so UI sounds never overlap.
    /// </summary>
    public void playNormalSound(soundEffectType type, float volumeScale = 1.0f) {
        if (isSoundEffectAble == false) {
            return;
        }
        currentSoundEffect = getAudioClip(type);
        if (currentSoundEffect != null) {
            // Equals(null) also catches a source whose GameObject was destroyed, since Unity
            // objects then compare equal to null; a fresh child source replaces it.
            if (normalSoundSource == null || normalSoundSource.Equals(null)) {
                normalSoundSource = new GameObject("UI").AddComponent<AudioSource>();
                normalSoundSource.transform.parent = this.transform;
            }
            if (!normalSoundSource.isPlaying) {
                normalSoundSource.PlayOneShot(currentSoundEffect, volumeScale * m_fEffectVol);
            }
            // The warning repeat starts whenever the clip loaded, even if the busy source dropped
            // the first play above.
            if (type == soundEffectType.ComeGroupFish) {
                StartCoroutine(playSeriesWarning());
            }
        }
    }

    /// <summary>
    /// Tries the warning twice more, 2 and 4 seconds later, each time only if the UI source is idle
    /// and at the unscaled effect volume.
    /// </summary>
    IEnumerator playSeriesWarning() {
        for (int i = 0; i < 2; i++) {
            yield return new WaitForSeconds(2f);
            if (!normalSoundSource.isPlaying) {
                AudioClip warningClip = getAudioClip(soundEffectType.ComeGroupFish);
                normalSoundSource.PlayOneShot(warningClip, m_fEffectVol);
            }
        }
    }

    /// <summary>
    /// Kill sounds play at 70% of the effect volume and are dropped while one is playing, except
    /// the two bomb types and FishDeadParticleSound, which stop the current sound and start over.
    /// </summary>
    public void playkillFishSound(soundEffectType type) {
        if (!isSoundEffectAble)
            return;
        currentSoundEffect = getAudioClip(type);
        if (currentSoundEffect != null) {
            if (killFishSoundSource == null || killFishSoundSource.Equals(null)) {
                killFishSoundSource = new GameObject("killFish").AddComponent<AudioSource>();
                killFishSoundSource.transform.parent = this.transform;
            }
            if (!killFishSoundSource.isPlaying) {
                killFishSoundSource.PlayOneShot(currentSoundEffect, m_fEffectVol * 0.7f);
            } else if (type == soundEffectType.KillPartBomb || type == soundEffectType.KillScreenBomb || type == soundEffectType.FishDeadParticleSound) {
                killFishSoundSource.Stop();
                killFishSoundSource.PlayOneShot(currentSoundEffect, m_fEffectVol * 0.7f);
            }
        }
    }

    /// <summary>
    /// Same as the type overload for a clip the caller already has, but with no interrupting case:
    /// a busy source drops the clip.
    /// </summary>
    public void playkillFishSound(AudioClip clip) {
        if (!isSoundEffectAble)
            return;
        currentSoundEffect = clip;
        if (currentSoundEffect != null) {
            if (killFishSoundSource == null || killFishSoundSource.Equals(null)) {
                killFishSoundSource = new GameObject("killFish").AddComponent<AudioSource>();
                killFishSoundSource.transform.parent = this.transform;
            }
            if (!killFishSoundSource.isPlaying) {
                killFishSoundSource.PlayOneShot(currentSoundEffect, m_fEffectVol * 0.7f);
            }
        }
    }

    /// <summary>
    /// Collision sounds don't stack; a new one is dropped while the last still plays.
    /// </summary>
    public void playCollisionSound() {
        if (!isSoundEffectAble)
            return;
        currentSoundEffect = getAudioClip(soundEffectType.CollisionSound);
        if (currentSoundEffect != null) {
            if (collisionSoundSource == null || collisionSoundSource.Equals(null)) {
                collisionSoundSource = new GameObject("collision").AddComponent<AudioSource>();
                collisionSoundSource.transform.parent = this.transform;
            }
        }
        if (!collisionSoundSource.isPlaying) {
            collisionSoundSource.PlayOneShot(currentSoundEffect, m_fEffectVol);
        }
    }

    /// <summary>
    /// Unlike the other effects, a new shot cuts off a fire sound still playing, so rapid fire
    /// restarts the sound each time.
    /// </summary>
    public void playFireSound(int weaponType) {
        if (isSoundEffectAble == false) {
            return;
        }

        AudioClip fireSound = null;

        fireSound = GetFireAudio(weaponType);

        if (fireSound != null) {
            if (fireSoundSource == null || fireSoundSource.Equals(null)) {
                fireSoundSource = new GameObject("fire").AddComponent<AudioSource>();
                fireSoundSource.transform.parent = this.transform;
            }
            if (fireSoundSource.isPlaying) {
                fireSoundSource.Stop();
            }
            fireSoundSource.PlayOneShot(fireSound, m_fEffectVol);
        }
    }

    /// <summary>
    /// Special battery types are first remapped by FishUtil. The result indexes the eight-entry
    /// fire list, so it must fall in 0–7 or the list lookup throws.
    /// </summary>
    AudioClip GetFireAudio(int weaponType) {
        if (FishUtil.IsSpecialBattery(weaponType)) {
            weaponType = FishUtil.ChangeSpecialBatteryIndex(weaponType);
        }
        if (fire.Count <= 0) {
            getFireMusic();
        }
        return fire[weaponType];
    }

    /// <summary>
    /// Puts the turntable clip on the music source and loops it, so Update leaves the playlist
    /// alone until StopTurntableSound. Playback depends on the effect flag, not the music volume.
    /// </summary>
    public void PlayTurntableSound() {
        if (bgMusicSource.isPlaying) {
            bgMusicSource.Stop();
        }
        bgMusicSource.clip = getAudioClip(soundEffectType.TurnTable);
        bgMusicSource.volume = m_fMusicVol;
        if (isSoundEffectAble) {
            bgMusicSource.loop = true;
            bgMusicSource.Play();
        }
    }

    /// <summary>
    /// Puts bgMusic[0] back with looping off. When it plays here, nextMusicClipIndex is unchanged,
    /// so Update continues from wherever the index stood. When effects are off, the index resets to
    /// 0, and an enabled Update then plays clip 0 on the next frame.
    /// </summary>
    public void StopTurntableSound() {
        if (bgMusicSource.isPlaying) {
            bgMusicSource.Stop();
        }
        if (bgMusic.Count <= 0) {
            GetbgMusic();
        }
        bgMusicSource.clip = bgMusic[0];
        bgMusicSource.loop = false;
        bgMusicSource.volume = m_fMusicVol;
        if (isSoundEffectAble) {
            bgMusicSource.Play();
        } else {
            nextMusicClipIndex = 0;
        }
    }
}

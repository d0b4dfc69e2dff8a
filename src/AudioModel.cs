/*
 * Central audio manager that keeps three named clip libraries (enemy effects, general effects and
 * soundtracks) and spawns one GameObject with an AudioSource for each sound played. Each spawned
 * source is tracked in an effects list or a music list, chosen by a 'music' or 'fx' type string.
 * One-shots destroy themselves after their clip length and are pruned by updateActiveAudio and
 * updateActiveMusic, which most public methods call first; loops stay until a Stop method or a
 * finished fade-out removes them. Volume setters persist to PlayerPrefs and push the level to
 * tracked sources, and a voice-over ducks other audio until its source is gone. Fade-ins and
 * fade-outs sit in their own lists and Update steps them once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioModel : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run, or by Instance when it creates the component.
    /// </summary>
    private static AudioModel _instance;

    /// <summary>
    /// When true, the Set methods log each clip name as they copy it; a null entry in the input
    /// would then throw on .name.
    /// </summary>
    private bool _showAudioNames = false;
    /// <summary>
    /// Static libraries, filled only by the Set methods. Each stays null until then, which the
    /// lookup methods report as no effects added.
    /// </summary>
    private static AudioClip[] _soundEffects_enemies;
    private static AudioClip[] _soundEffects;
    private static AudioClip[] _soundTracks;

    /// <summary>
    /// Every source spawned with type 'fx' is tracked here, and every 'music' source goes into
    /// _activeMusic. The Stop, pause and volume methods only reach sources in these lists, so a
    /// sound spawned with any other type plays untracked.
    /// </summary>
    private static List<ClipInfo> _activeAudio = new List<ClipInfo>();
    private static List<ClipInfo> _activeMusic = new List<ClipInfo>();
    // While set, a one-shot that is not playing was paused, not finished, and stays tracked.
    private static bool _fxPaused, _musicPaused;

    //singleton
    void Awake()
    {
        // A second instance logs and returns before claiming _instance, so it neither loads
        // volumes nor replaces the first; its component is not destroyed here.
        if (_instance != null && _instance != this)
        {
            Debug.Log("Cannot have two instances of AudioModel. Self destruction in 3...2...1...");
            return;
        }
        _instance = this;

        // GetFloat yields 0 for a missing key, so a first run and a stored volume of exactly 0
        // both take this branch. Assigning through the property writes 0.6 back to PlayerPrefs and
        // applies it.
        if (PlayerPrefs.GetFloat("musicVolume").ToString() == "0")
        { musicVolume = .6f; }
        if (PlayerPrefs.GetFloat("fxVolume").ToString() == "0")
        { fxVolume = .6f; }
        // Both volumes are then loaded from PlayerPrefs, which hold either the player's stored
        // setting or that default.
        musicVolume = PlayerPrefs.GetFloat("musicVolume");
        fxVolume = PlayerPrefs.GetFloat("fxVolume");

        // Reapplies both stored levels to any sources already tracked, and prunes the lists as a
        // side effect.
        updateMusicVolume();
        updateFXVolume();
    }
    /// <summary>
    /// Pairs a spawned AudioSource with the volume level that was in effect when it started.
    /// </summary>
    private class ClipInfo
    {
        public AudioSource source { get; set; }
        public float defaultVolume { get; set; }
    }

    //Volume levels
    static float _musicVolume = PlayerPrefs.GetFloat("musicVolume");
    /// <summary>
    /// The static starting values come straight from PlayerPrefs, and Awake then settles them,
    /// substituting 0.6 for zero.
    /// </summary>
    static float _fxVolume = PlayerPrefs.GetFloat("fxVolume");

    //Unity Audio source settings
    private class SourceSettings
    {
        /// <summary>
        /// setSource copies these values onto every spawned source. With panlevel left at 0 the
        /// spatialBlend is 0, so sources play as 2D and the rolloff and distance values do not
        /// attenuate them by position.
        /// </summary>
        public AudioRolloffMode rollOffMode = AudioRolloffMode.Linear;
        public float dopplerLevel;
        public float minDistance;
        public float maxDistance = 500;
        public float pan;
        public float panlevel;
        public float spread = 360;
    }
    private SourceSettings _sourceSettings = new SourceSettings();

    /// <summary>
    /// Lazily creates a GameObject named AudioModel and adds this component. AddComponent runs
    /// Awake at once, so _instance is claimed and volumes are loaded before the getter returns.
    /// </summary>
    static public AudioModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("AudioModel").AddComponent<AudioModel>();
            }
            return _instance;
        }
    }
    public AudioClip[] soundEffects_enemies
    {
        get
        {
            return _soundEffects_enemies;
        }
    }
    /// <summary>
    /// Send all audio is through this method
    /// </summary>
    /// <param name="arrayIn">Array of AudioClips</param>
    public void SetSoundEffects_Enemy(AudioClip[] arrayIn)
    {
        // Copies into a fresh array, so later changes to the caller's array are not seen, although
        // the clips themselves are shared. A null arrayIn throws on Length.
        _soundEffects_enemies = new AudioClip[arrayIn.Length];
        if (_showAudioNames)
        {
            Debug.Log("Here is a List of possible Sound Effects:");
        }
        for (int i = 0; i < arrayIn.Length; i++)
        {
            _soundEffects_enemies[i] = arrayIn[i];
            if (_showAudioNames)
            {
                Debug.Log(_soundEffects_enemies[i].name);
            }
        }
    }

    /// <summary>
    /// Plays chosen Sound Effects
    /// </summary>
    /// <param name="name">Name of the audio clip, this may contain " - UnityEngine.AudioClip"</param>
    public void PlayEnemyEffectByName(string name)
    {
        // A null or empty library logs an error. Otherwise the first clip whose name matches is
        // played as a tracked effect, and when nothing matches the call does nothing.
        if (_soundEffects_enemies == null)
        {
            Debug.LogError("NO SOUND EFFECTS ADDED.");
        }
        else
        {
            if (_soundEffects_enemies.Length == 0)
            {
                Debug.LogError("NO SOUND EFFECTS ADDED.");
            }
            for (int i = 0; i < _soundEffects_enemies.Length; i++)
            {
                // string.Compare with ignoreCase true compares whole names, so 'Hit' matches a
                // clip named 'hit' but not one named 'hit2'.
                if (string.Compare(name, _soundEffects_enemies[i].name, true) == 0)
                {
                    PlayFX(_soundEffects_enemies[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns chosen effect
    /// </summary>
    /// <param name="name">Name of the audio clip, this may contain " - UnityEngine.AudioClip"</param>
    public AudioClip GetEnemyEffectByName(string name)
    {
        // Returns the first case-insensitive name match, or null when the library is unset, empty
        // or lacks the clip, so callers must check for null.
        if (_soundEffects_enemies == null)
        {
            Debug.LogWarning("NO SOUND EFFECTS ADDED.");
        }
        else
        {
            if (_soundEffects_enemies.Length == 0)
            {
                Debug.LogWarning("NO SOUND EFFECTS ADDED.");
            }
            for (int i = 0; i < _soundEffects_enemies.Length; i++)
            {
                if (string.Compare(name, _soundEffects_enemies[i].name, true) == 0)
                {
                    return _soundEffects_enemies[i];
                }
            }
        }
        return null;
    }

    public AudioClip[] soundEffects
    {
        get
        {
            return _soundEffects;
        }
    }

    /// <summary>
    /// Send all audio is through this method
    /// </summary>
    /// <param name="arrayIn">Array of AudioClips</param>
    public void SetSoundEffects(AudioClip[] arrayIn)
    {
        // Same copy-and-log as SetSoundEffects_Enemy, here for the general library that
        // PlayEffectByName and GetEffectByName search.
        _soundEffects = new AudioClip[arrayIn.Length];
        if (_showAudioNames)
        {
            Debug.Log("Here is a List of possible Sound Effects:");
        }
        for (int i = 0; i < arrayIn.Length; i++)
        {
            _soundEffects[i] = arrayIn[i];
            if (_showAudioNames)
            {
                Debug.Log(_soundEffects[i].name);
            }
        }
    }

    /// <summary>
    /// Plays chosen effect
    /// </summary>
    /// <param name="name">Name of the audio clip, this may contain " - UnityEngine.AudioClip"</param>
    public void PlayEffectByName(string name)
    {
        // A match goes through PlayFX, so it plays as a tracked one-shot at the world origin.
        if (_soundEffects == null)
        {
            Debug.LogError("NO SOUND EFFECTS ADDED.");
        }
        else
        {
            if (_soundEffects.Length == 0)
            {
                Debug.LogError("NO SOUND EFFECTS ADDED.");
            }
            for (int i = 0; i < _soundEffects.Length; i++)
            {
                if (string.Compare(name, _soundEffects[i].name, true) == 0)
                {
                    PlayFX(_soundEffects[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns chosen effect
    /// </summary>
    /// <param name="name">Name of the audio clip, this may contain " - UnityEngine.AudioClip"</param>
    public AudioClip GetEffectByName(string name)
    {
        if (_soundEffects == null)
        {
            Debug.LogWarning("NO SOUND EFFECTS ADDED.");
        }
        else
        {
            if (_soundEffects.Length == 0)
            {
                Debug.LogWarning("NO SOUND EFFECTS ADDED.");
            }
            for (int i = 0; i < _soundEffects.Length; i++)
            {
                if (string.Compare(name, _soundEffects[i].name, true) == 0)
                {
                    return _soundEffects[i];
                }
            }
        }
        return null;
    }
    public AudioClip[] soundTracks
    {
        get
        {
            return _soundTracks;
        }
    }

    /// <summary>
    /// Send all audio is through this method
    /// </summary>
    /// <param name="arrayIn">Array of AudioClips</param>
    public void SetSoundTracks(AudioClip[] arrayIn)
    {
        // Soundtrack library searched by PlayTrackByName and GetTrackByName.
        _soundTracks = new AudioClip[arrayIn.Length];
        if (_showAudioNames)
        {
            Debug.Log("Here is a List of possible Sound Tracks:");
        }
        for (int i = 0; i < arrayIn.Length; i++)
        {
            _soundTracks[i] = arrayIn[i];
            if (_showAudioNames)
            {
                Debug.Log(_soundTracks[i].name);
            }
        }
    }
    /// <summary>
    /// Plays chosen track
    /// </summary>
    /// <param name="name">Name of the audio clip, this may contain " - UnityEngine.AudioClip"</param>
    public void PlayTrackByName(string name)
    {
        // A matched track starts through PlayMusic, so it loops, is parented to this object and
        // plays until a StopMusic call. Calling this twice with the same name starts a second copy
        // alongside the first.
        if (_soundTracks == null)
        {
            Debug.LogWarning("NO SOUND EFFECTS ADDED.");
        }
        else
        {
            if (_soundTracks.Length == 0)
            {
                Debug.LogWarning("NO SOUND EFFECTS ADDED.");
            }
            for (int i = 0; i < _soundTracks.Length; i++)
            {
                if (string.Compare(name, _soundTracks[i].name, true) == 0)
                {
                    PlayMusic(_soundTracks[i]);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Returns chosen track
    /// </summary>
    /// <param name="name">Name of the audio clip, this may contain " - UnityEngine.AudioClip"</param>
    public AudioClip GetTrackByName(string name)
    {
        if (_soundTracks == null)
        {
            Debug.LogWarning("NO SOUND EFFECTS ADDED.");
        }
        else
        {
            if (_soundTracks.Length == 0)
            {
                Debug.LogWarning("NO SOUND EFFECTS ADDED.");
            }
            for (int i = 0; i < _soundTracks.Length; i++)
            {
                if (string.Compare(name, _soundTracks[i].name, true) == 0)
                {
                    return _soundTracks[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// The setter stores the level, writes it to PlayerPrefs and pushes it onto every tracked music
    /// source, replacing any ducked or mid-fade volume those sources had.
    /// </summary>
    public float musicVolume
    {
        get { return _musicVolume; }
        set
        {
            _musicVolume = value;
            PlayerPrefs.SetFloat("musicVolume", _musicVolume);
            updateMusicVolume();
        }
    }
    /// <summary>
    /// Same as musicVolume, but for the effects list and the fxVolume key.
    /// </summary>
    public float fxVolume
    {
        get { return _fxVolume; }
        set
        {
            _fxVolume = value;
            PlayerPrefs.SetFloat("fxVolume", _fxVolume);
            updateFXVolume();
        }
    }

    /// <summary>
    /// Applies the shared SourceSettings plus the clip and its starting volume. Every spawn path
    /// calls this before Play, except when type matches neither 'music' nor 'fx'.
    /// </summary>
    private void setSource(ref AudioSource source, AudioClip clip, float volume)
    {
        source.rolloffMode = _sourceSettings.rollOffMode;
        source.dopplerLevel = _sourceSettings.dopplerLevel;
        source.minDistance = _sourceSettings.minDistance;
        source.maxDistance = _sourceSettings.maxDistance;
        source.panStereo = _sourceSettings.pan;
        source.spatialBlend = _sourceSettings.panlevel;
        source.spread = _sourceSettings.spread;
        source.clip = clip;
        source.volume = volume;
    }
    /// <summary>
    /// Play sound as its own gameObject
    /// </summary>
    /// <param name="clip">AudioClip to be player</param>
    /// <param name="soundOrigin">Origin in world space</param>
    /// <param name="type">'music' or 'fx' only</param>
    public void Play(AudioClip clip, Vector3 soundOrigin, string type)
    {
        // Pruning first drops finished one-shots and destroyed sources, so the lists do not grow
        // with every call.
        updateActiveAudio();
        updateActiveMusic();

        // Names the object from the type and the clip name, for example 'FX: Hit', which is what
        // appears in the hierarchy.
        GameObject soundGameObject = new GameObject(type.ToUpper() + ": " + clip.name);
        soundGameObject.transform.position = soundOrigin;

        AudioSource aSource = soundGameObject.AddComponent<AudioSource>();

        // type is compared in lower case, so 'Music' and 'FX' both work. Any other string leaves
        // the source on Unity's default settings and never tracks it.
        if (type.ToLower() == "music")
        {
            setSource(ref aSource, clip, _musicVolume);
        }
        else if (type.ToLower() == "fx")
        {
            setSource(ref aSource, clip, _fxVolume);
        }
        aSource.Play();
        // Destroy is scheduled for the clip's length in seconds, so the one-shot removes itself.
        // Its list entry then fails the source check and is pruned on the next update call.
        Destroy(soundGameObject, clip.length);

        if (type.ToLower() == "music")
        {
            _activeMusic.Add(new ClipInfo { source = aSource, defaultVolume = _musicVolume });
        }
        else if (type.ToLower() == "fx")
        {
            _activeAudio.Add(new ClipInfo { source = aSource, defaultVolume = _fxVolume });
        }
    }

    /// <summary>
    /// Play sound as its own gameObject, returning that AudioSource
    /// </summary>
    /// <param name="clip">AudioClip to be player</param>
    /// <param name="soundOrigin">Origin in world space</param>
    /// <param name="type">'music' or 'fx' only</param>
    public AudioSource PlayReturnSource(AudioClip clip, Vector3 soundOrigin, string type)
    {
        // Same spawn path as Play, but it returns the tracked source. For an unrecognised type it
        // returns null, although the sound still plays.
        updateActiveAudio();
        updateActiveMusic();

        GameObject soundGameObject = new GameObject(type.ToUpper() + ": " + clip.name);
        soundGameObject.transform.position = soundOrigin;

        AudioSource aSource = soundGameObject.AddComponent<AudioSource>();

        if (type.ToLower() == "music")
        {
            setSource(ref aSource, clip, _musicVolume);
        }
        else if (type.ToLower() == "fx")
        {
            setSource(ref aSource, clip, _fxVolume);
        }
        aSource.Play();
        // The returned source is destroyed when the clip ends, so a caller holding it must test it
        // before each use.
        Destroy(soundGameObject, clip.length);

        if (type.ToLower() == "music")
        {
            _activeMusic.Add(new ClipInfo { source = aSource, defaultVolume = _musicVolume });
            aSource = null;
            return _activeMusic[_activeMusic.Count - 1].source;
        }
        else if (type.ToLower() == "fx")
        {
            _activeAudio.Add(new ClipInfo { source = aSource, defaultVolume = _fxVolume });
            aSource = null;
            return _activeAudio[_activeAudio.Count - 1].source;
        }
        else
        {
            aSource = null;
            return null;
        }
    }

    /// <summary>
    /// Play sound as its own game object, childed to the transform
    /// </summary>
    /// <param name="clip">AudioClipe to be played</param>
    /// <param name="emitter">The Transfrom it is parented to</param>
    /// <param name="type">'music' or 'fx' only</param>
    public void Play(AudioClip clip, Transform emitter, string type)
    {
        // Needs type 'music' or 'fx', because any other type returns null here and the parenting
        // line would throw. Parenting after the spawn makes the one-shot follow the emitter, and
        // it is destroyed with the emitter if the emitter goes first.
        AudioSource returnSource = PlayReturnSource(clip, emitter.position, type);
        returnSource.transform.parent = emitter;
    }

    /// <summary>
    /// Play sound as its own gameObject at 0,0,0
    /// </summary>
    /// <param name="clip">AudioClipe to be played</param>
    /// <param name="type">'music' or 'fx' only</param>
    public void Play(AudioClip clip, string type)
    {
        Play(clip, Vector3.zero, type);
    }

    /// <summary>
    /// Plays sound effect
    /// </summary>
    public void PlayFX(AudioClip clip)
    {
        Play(clip, Vector3.zero, "fx");
    }
    /// <summary>
    /// The delay runs as a coroutine on this component. It therefore counts scaled time and is
    /// dropped if this object is deactivated or destroyed before it fires.
    /// </summary>
    public void WaitForSecondsThenPlayFX(float time, AudioClip clip)
    {
        StartCoroutine(WaitForSecondsThenPlayFX_co(time, clip));
    }
    IEnumerator WaitForSecondsThenPlayFX_co(float time, AudioClip clip)
    {
        yield return new WaitForSeconds(time);
        Play(clip, Vector3.zero, "fx");
    }

    /// <summary>
    /// Play sound as its own gameObject
    /// </summary>
    /// <param name="loop">Music or sound effect to be looped</param>
    /// <param name="soundOrigin">Origin in world space</param>
    public void PlayLoop(AudioClip loop, Vector3 soundOrigin, string type)
    {
        // Unlike Play, no Destroy is scheduled. The loop lives until StopSound, StopMusic, a
        // stop-all or a finished fade-out removes it, and pruning keeps it because loop is true.
        updateActiveAudio();
        updateActiveMusic();

        GameObject soundGameObject = new GameObject(type.ToUpper() + ": " + loop.name);
        soundGameObject.transform.position = soundOrigin;

        AudioSource aSource = soundGameObject.AddComponent<AudioSource>();

        if (type.ToLower() == "music")
        {
            setSource(ref aSource, loop, _musicVolume);
        }
        else if (type.ToLower() == "fx")
        {
            setSource(ref aSource, loop, _fxVolume);
        }
        aSource.Play();
        aSource.loop = true;

        if (type.ToLower() == "music")
        {
            _activeMusic.Add(new ClipInfo { source = aSource, defaultVolume = _musicVolume });
        }
        else if (type.ToLower() == "fx")
        {
            _activeAudio.Add(new ClipInfo { source = aSource, defaultVolume = _fxVolume });
        }
    }

    /// <summary>
    /// Play sound as its own gameObject
    /// </summary>
    /// <param name="loop">Music or sound effect to be looped</param>
    /// <param name="soundOrigin">Origin in world space</param>
    public AudioSource PlayLoopReturnSource(AudioClip loop, Vector3 soundOrigin, string type)
    {
        // Looping twin of PlayReturnSource, used by the fade methods and by PlayLoop with an
        // emitter; it returns null for an unrecognised type.
        updateActiveAudio();
        updateActiveMusic();

        GameObject soundGameObject = new GameObject(type.ToUpper() + ": " + loop.name);
        soundGameObject.transform.position = soundOrigin;

        AudioSource aSource = soundGameObject.AddComponent<AudioSource>();

        if (type.ToLower() == "music")
        {
            setSource(ref aSource, loop, _musicVolume);
        }
        else if (type.ToLower() == "fx")
        {
            setSource(ref aSource, loop, _fxVolume);
        }
        aSource.Play();
        aSource.loop = true;

        if (type.ToLower() == "music")
        {
            _activeMusic.Add(new ClipInfo { source = aSource, defaultVolume = _musicVolume });
            aSource = null;
            Debug.Log(_activeMusic.Count);
            return _activeMusic[_activeMusic.Count - 1].source;
        }
        else if (type.ToLower() == "fx")
        {
            _activeAudio.Add(new ClipInfo { source = aSource, defaultVolume = _fxVolume });
            aSource = null;
            return _activeAudio[_activeAudio.Count - 1].source;
        }
        else
        {
            aSource = null;
            return null;
        }
    }

    /// <summary>
    /// Play sound as its own gameObject
    /// </summary>
    /// <param name="loop">Music or sound effect to be looped</param>
    /// <param name="emitter">The Transfrom it is parented to</param>
    public void PlayLoop(AudioClip loop, Transform emitter, string type)
    {
        // Needs type 'music' or 'fx', since any other type returns null here and the parenting
        // line would throw.
        AudioSource returnSource = PlayLoopReturnSource(loop, emitter.position, type);
        returnSource.transform.parent = emitter;
    }

    /// <summary>
    /// Play sound as its own gameObject at the position 0, 0, 0 in world space
    /// </summary>
    /// <param name="loop">Music or sound effect to be looped</param>
    public void PlayLoop(AudioClip loop, string type)
    {
        PlayLoop(loop, Vector3.zero, type);
    }

    /// <summary>
    /// Plays specified music loop
    /// </summary>
    /// <param name="music">Music audio clip to be played and looped</param>
    public void PlayMusic(AudioClip music)
    {
        // Music loops are parented to this object's transform, so they move with it and are
        // destroyed with it.
        PlayLoop(music, transform, "music");
        Debug.Log("play");
	}

    /// <summary>
    /// Stop the corresponding audiosource
    /// </summary>
    /// <param name="toStop">the AudioSource to remove from the active audio list</param>
    public void StopSound(AudioSource toStop)
    {
        // Searches only the effects list, so a music source passed here keeps playing. The first
        // entry whose source matches is destroyed and removed.
        foreach (ClipInfo clip in _activeAudio)
        {
            if (clip.source == toStop)
            {
                try
                {
                    Destroy(clip.source.gameObject);
                    _activeAudio.Remove(clip);
                }
                catch
                {
                    Debug.Log("Error trying to stop audio source " + clip.source.name);
                    // If Destroy or Remove threw, the search carries on to later entries.
                    continue;
                }
                // Breaking straight after Remove matters, because continuing the foreach over a
                // list that has changed would throw on its next step.
                break;
            }
        }
        updateActiveAudio();
        updateActiveMusic();
    }

    /// <summary>
    /// Stop the corresponding audiosource
    /// </summary>
    /// <param name="toStop">the AudioSource to remove from the active audio list</param>
    public void StopSound(AudioClip toStop)
    {
        // Stops only the first tracked effect playing this clip, so other copies of it keep
        // playing. The outer catch logs and moves on if reading an entry's clip throws.
        foreach (ClipInfo clip in _activeAudio)
        {
            try
            {
                if (clip.source.clip == toStop)
                {
                    try
                    {
                        // Stop silences the sound immediately, because Destroy only takes effect
                        // later in the frame.
                        clip.source.Stop();
                        Destroy(clip.source.gameObject);
                        _activeAudio.Remove(clip);
                    }
                    catch
                    {
                        Debug.Log("Error trying to stop audio source " + clip.source.name);
                        continue;
                    }
                    break;
                }
            }
            catch
            {
                Debug.Log("Error trying to find the sound");
            }
        }
        updateActiveAudio();
        updateActiveMusic();
    }

    /// <summary>
    /// Stop the corresponding audiosource
    /// </summary>
    /// <param name="toStop">the AudioSource to remove from the active music list</param>
    public void StopMusic(AudioSource toStop)
    {
        // Music counterpart of StopSound(AudioSource). updateFadeOut also calls it to release a
        // loop that has faded to silence.
        foreach (ClipInfo clip in _activeMusic)
        {
            if (clip.source == toStop)
            {
                try
                {
                    Destroy(clip.source.gameObject);
                    _activeMusic.Remove(clip);
                }
                catch
                {
                    Debug.Log("Error trying to stop audio source " + clip.source.name);
                    continue;
                }
                break;
            }
        }
        updateActiveAudio();
        updateActiveMusic();
    }

    /// <summary>
    /// Stop the corresponding audiosource
    /// </summary>
    /// <param name="toStop">the AudioSource to remove from the active audio list</param>
    public void StopMusic(AudioClip toStop)
    {
        // Music counterpart of StopSound(AudioClip); it stops the first tracked music source
        // playing this clip.
        foreach (ClipInfo clip in _activeMusic)
        {
            try
            {
                if (clip.source.clip == toStop)
                {
                    try
                    {
                        clip.source.Stop();
                        Destroy(clip.source.gameObject);
                        _activeMusic.Remove(clip);
                    }
                    catch
                    {
                        Debug.Log("Error trying to stop audio source " + clip.source.name);
                        continue;
                    }
                    break;
                }
            }
            catch
            {
                Debug.Log("Error trying to find the sound");
            }
        }
        updateActiveAudio();
        updateActiveMusic();
    }
    /// <summary>
    /// Stops all active music
    /// </summary>
    public void StopAllMusic()
    {
        Debug.Log(_activeMusic.Count);
        if (_activeMusic.Count == 0)
        {
            return;
        }
        // This always removes index 0. After each removal i is reset to -1, and the loop's
        // increment brings it back to 0. With three entries, index 0 is removed three times, the
        // last removal leaves Count at 0, and i >= Count breaks out.
        for (int i = 0; i < _activeMusic.Count; i++)
        {
            try
            {
                _activeMusic[i].source.Stop();
                Destroy(_activeMusic[i].source.gameObject);
                _activeMusic.RemoveAt(i);
                if(i >= _activeMusic.Count)
                {
                    break;
                }
                else
                {
                    i = -1;
                }
            }
            catch
            {
                // An entry whose Stop or Destroy throws is skipped by the increment and left in
                // the list, so the pruning calls below drop it if its source is gone.
                Debug.Log("Error trying to stop audio source " + i);
            }
        }
        updateActiveAudio();
        updateActiveMusic();
    }

    /// <summary>
    /// Stops all active audio
    /// </summary>
    public void StopAllfx()
    {
        // Uses the same restart-at-zero loop as StopAllMusic but calls no Stop, so the effects
        // fall silent when Destroy takes effect at the end of the frame.
        for (int i = 0; i < _activeAudio.Count; i++)
        {
            try
            {
                Destroy(_activeAudio[i].source.gameObject);
                _activeAudio.RemoveAt(i);
                if(i >= _activeAudio.Count)
                {
                    break;
                }
                else
                {
                    i = -1;
                }
            }
            catch
            {
                Debug.Log("Error trying to stop audio source " + i);
            }
        }
        updateActiveAudio();
        updateActiveMusic();
    }
    /// <summary>
    /// Pauses all active audio
    /// </summary>
    public void pauseFX()
    {
        // Pruning runs before the flag is set, so one-shots that have already finished are removed
        // rather than kept as paused.
        updateActiveAudio();
        updateActiveMusic();

        foreach (ClipInfo clip in _activeAudio)
        {
            try
            {
                clip.source.Pause();
            }
            catch
            {
                Debug.Log("AudioModel.pauseFX failed");
            }
        }
        _fxPaused = true;
    }
    public void unpauseFX()
    {
        // Pruning runs while _fxPaused is still true, so paused one-shots survive it and are
        // restarted. Any tracked effect that is not playing is played, whether or not it was
        // paused.
        updateActiveAudio();
        updateActiveMusic();

        foreach (ClipInfo clip in _activeAudio)
        {
            try
            {
                if (!clip.source.isPlaying)
                {
                    clip.source.Play();
                }
            }
            catch
            {
                Debug.Log("AudioModel.unpauseFX failed");
            }
        }
        // Clearing the flag afterwards lets later prunes drop one-shots as they end.
        _fxPaused = false;
    }
    public void pauseMusic()
    {
        // Same sequence as pauseFX, applied to the music list and _musicPaused.
        updateActiveAudio();
        updateActiveMusic();

        foreach (ClipInfo music in _activeMusic)
        {
            try
            {
                music.source.Pause();
            }
            catch
            {
                Debug.Log("AudioModel.pauseMusic failed");
            }
        }
        _musicPaused = true;
    }
    public void unpauseMusic()
    {
        // Same sequence as unpauseFX, applied to the music list and _musicPaused.
        updateActiveAudio();
        updateActiveMusic();

        foreach (ClipInfo music in _activeMusic)
        {
            try
            {
                if (!music.source.isPlaying)
                {
                    music.source.Play();
                }
            }
            catch
            {
                Debug.Log("AudioModel.unpauseMusic failed");
            }
        }
        _musicPaused = false;
    }
    /// <summary>
    /// Updates FX volume
    /// </summary>
    public void updateFXVolume()
    {
        // Sets every tracked effect to the stored level, which undoes a duck from PlayVoiceOver.
        // The pruning methods call it when a voice-over ends.
        updateActiveAudio();
        updateActiveMusic();

        foreach (ClipInfo clip in _activeAudio)
        {
            try
            {
                clip.source.volume = _fxVolume;
            }
            catch
            {
                Debug.Log("AudioModel.updateFXVolume failed");
            }
        }
    }
    /// <summary>
    /// Updates FX volume
    /// </summary>
    /// <param name="tempVolume"> the volume to update the FX to</param>
    public void updateFXVolume(float tempVolume)
    {
        // Sets every tracked effect to tempVolume without storing it; PlayVoiceOver uses this to
        // duck. The next updateFXVolume() call or fxVolume assignment restores the stored level.
        updateActiveAudio();
        updateActiveMusic();

        foreach (ClipInfo clip in _activeAudio)
        {
            try
            {
                clip.source.volume = tempVolume;
            }
            catch
            {
                Debug.Log("AudioModel.updateFXVolume failed");
            }
        }
    }
    /// <summary>
    /// Updates Music volume
    /// </summary>
    public void updateMusicVolume()
    {
        // Restores every tracked music source to the stored level, which also ends any fade or
        // duck on it.
        updateActiveAudio();
        updateActiveMusic();

        foreach (ClipInfo music in _activeMusic)
        {
            try
            {
                music.source.volume = _musicVolume;
            }
            catch
            {
                Debug.Log("AudioModel.updateMusicVolume failed");
            }
        }
    }
    /// <summary>
    /// Updates Music volume
    /// </summary>
    /// <param name="tempVolume"> the volume to update the music to</param>
    public void updateMusicVolume(float tempVolume)
    {
        // Temporary music level that is not saved; the stored _musicVolume is left untouched.
        updateActiveAudio();
        updateActiveMusic();

        foreach (ClipInfo music in _activeMusic)
        {
            try
            {
                music.source.volume = tempVolume;
            }
            catch
            {
                Debug.Log("AudioModel.updateMusicVolume failed");
            }
        }
    }
    /// <summary>
    /// Updates the active audio sources
    /// kinda a heavy method lol
    /// wish i could have kept it all within one list and just wasted processes on fx
    /// </summary>
    private void updateActiveAudio()
    {
        // Entries are gathered here and removed after the loops, because removing from a list
        // while a foreach walks it throws.
        List<ClipInfo> tempList = new List<ClipInfo>();

        try
        {
            foreach (ClipInfo clip in _activeAudio)
            {
                // The bool test on a Unity object turns false once the object is destroyed, which
                // is how self-destroyed one-shots are found.
                if (!clip.source)
                {
                    tempList.Add(clip);
                }
                else if (!clip.source.loop && !clip.source.isPlaying && !_fxPaused)
                {
                    // A non-looping source that is not playing counts as finished, unless effects
                    // are paused.
                    tempList.Add(clip);
                }
            }
            // Music entries are collected too, but only _activeAudio is cleared below, so this
            // loop does music ducking only; updateActiveMusic prunes the music list.
            foreach (ClipInfo music in _activeMusic)
            {
                if (!music.source)
                {
                    tempList.Add(music);
                }
                else if (!music.source.loop && !music.source.isPlaying && !_musicPaused)
                {
                    tempList.Add(music);
                }

                // While a voice-over is active, every music source except the voice-over is set
                // back to _volumeMin on each prune, so music started mid voice-over is ducked as
                // well. Effects are not re-ducked here.
                if (_vcActive && music.source != _activeVoiceOver)
                {
                    music.source.volume = _volumeMin;
                }
            }
        }
        catch
        {
            // Any exception skips the removal and the end-of-voice-over check for this call.
            Debug.Log("Error updating active audio clips");
            return;
        }

        foreach (ClipInfo clip in tempList)
        {
            _activeAudio.Remove(clip);
        }
        tempList = null;

        // A destroyed voice-over source tests false, which ends ducking. _vcActive is cleared
        // before the volume calls because they call this method again, which would otherwise reach
        // this branch without end.
        if (_vcActive && !_activeVoiceOver)
        {
            _vcActive = false;
            updateFXVolume();
            updateMusicVolume();
        }
    }
    /// <summary>
    /// The same as updateActiveAudio(), but doesn't include the _activeAudio list
    /// </summary>
    private void updateActiveMusic()
    {
        // Prunes _activeMusic by the same rules, using _musicPaused, and applies the same ducking
        // and end-of-voice-over check.
        List<ClipInfo> tempList = new List<ClipInfo>();

        try
        {
            foreach (ClipInfo clip in _activeMusic)
            {
                if (!clip.source)
                {
                    tempList.Add(clip);
                }
                else if (!clip.source.loop && !clip.source.isPlaying && !_musicPaused)
                {
                    tempList.Add(clip);
                }

                if (_vcActive && clip.source != _activeVoiceOver)
                {
                    clip.source.volume = _volumeMin;
                }
            }
        }
        catch
        {
            Debug.Log("Error updating active music clips");
            return;
        }

        foreach (ClipInfo clip in tempList)
        {
            _activeMusic.Remove(clip);
        }

        if (_vcActive && !_activeVoiceOver)
        {
            _vcActive = false;
            updateFXVolume();
            updateMusicVolume();
        }
    }

    #region VoiceOver

    /// <summary>
    /// Source of the current voice-over. It is destroyed at the clip's end, and the pruning methods
    /// detect that to stop ducking.
    /// </summary>
    AudioSource _activeVoiceOver;
    /// <summary>
    /// An absolute ducking level, not a fraction. Music at 0.6 drops to 0.2 during a voice-over,
    /// while music at 0.1 is raised to 0.2.
    /// </summary>
    float _volumeMin = 0.2f;
    /// <summary>
    /// True from PlayVoiceOver until a prune finds the voice-over source gone.
    /// </summary>
    bool _vcActive;

    /// <summary>
    /// Plays a voice over and takes care of all fx/music lowering. Works best with Streamed audio
    /// </summary>
    /// <param name="voiceOver">the voice over audio clip</param>
    public void PlayVoiceOver(AudioClip voiceOver, string type)
    {
        // Ducking runs before the voice-over is spawned, so the new source is not lowered with the
        // rest. type must be 'music' or 'fx', because the returned source is used right away.
        updateFXVolume(_volumeMin);
        updateMusicVolume(_volumeMin);
        _activeVoiceOver = PlayReturnSource(voiceOver, transform.position, type);
        // The voice-over takes the louder of the two stored levels, so with music at 0.6 and fx at
        // 0.8 it plays at 0.8.
        _activeVoiceOver.volume = _musicVolume;
        if (_musicVolume < _fxVolume)
        {
            _activeVoiceOver.volume = _fxVolume;
        }
        _vcActive = true;
    }

	#endregion //VoiceOver

	#region FadeInFX
	/// <summary>
	/// Fade-ins in progress, which updateFadeIn steps once per frame.
	/// </summary>
	List<FadeInClass> _activeFadeIns = new List<FadeInClass>();

	/// <summary>
	/// Fades advance per frame, not per second, so how long they take depends on the frame rate.
	/// </summary>
	void Update()
	{
		if (_activeFadeIns.Count > 0)
		{
            updateFadeIn();
		}
        if(_activeFadeOuts.Count > 0)
        {
            updateFadeOut();
        }
	}

	/// <summary>
	/// volumeFadeIn is the starting volume and volumeFadeInSpeed the amount added each frame. With
	/// the defaults, reaching a level of 0.6 takes 599 frames, about ten seconds at 60 frames per
	/// second.
	/// </summary>
	class FadeInClass
    {
        public string type;
        public AudioSource source;
        public float volumeFadeIn = .001f;
        public float volumeFadeInSpeed = .001f;
        public FadeInClass(AudioSource s, string t)
        {
            source = s;
            type = t;
        }
    }
    /// <summary>
    /// Starts a one-shot rather than a loop and fades it in from fadeInTime, which is used as the
    /// starting volume, by speed each frame. The clip can end and be destroyed before the fade
    /// completes.
    /// </summary>
    public void PlayFadeInAdvanced(AudioClip fadeIn, string type, float fadeInTime, float speed)
    {
        _activeFadeIns.Add(new FadeInClass(PlayReturnSource(fadeIn, transform.position, type), type));
        _activeFadeIns[_activeFadeIns.Count - 1].volumeFadeIn = fadeInTime;
        _activeFadeIns[_activeFadeIns.Count - 1].volumeFadeInSpeed = speed;
        // Setting the volume right after the spawn replaces the full level that setSource gave the
        // source.
        _activeFadeIns[_activeFadeIns.Count - 1].source.volume = _activeFadeIns[_activeFadeIns.Count - 1].volumeFadeIn;
    }
    /// <summary>
    /// Starts a loop at the default starting volume of 0.001; once the fade completes, it keeps
    /// looping at the stored level.
    /// </summary>
    public void PlayFadeIn(AudioClip fadeIn, string type)
    {
        _activeFadeIns.Add(new FadeInClass(PlayLoopReturnSource(fadeIn, transform.position, type), type));
        _activeFadeIns[_activeFadeIns.Count - 1].source.volume = _activeFadeIns[_activeFadeIns.Count - 1].volumeFadeIn;
    }
    void updateFadeIn()
    {
        // After RemoveAt(i), decrementing i keeps the entry that slid into slot i from being
        // skipped.
        for (int i = 0; i < _activeFadeIns.Count; i++)
        {
            // A one-shot destroyed at its clip's end before the fade finished is dropped.
            if (!_activeFadeIns[i].source)
            {
                _activeFadeIns.RemoveAt(i);
                --i;
            }
            else if (_activeFadeIns[i].type.ToLower() == "music")
            {
                _activeFadeIns[i].source.volume += _activeFadeIns[i].volumeFadeInSpeed;
                // The target is read every frame, so a volume change during the fade moves the end
                // point. Once reached, the volume is clamped to it and the entry is dropped.
                if (_activeFadeIns[i].source.volume >= _musicVolume)
                {
                    _activeFadeIns[i].source.volume = _musicVolume;
                    _activeFadeIns.RemoveAt(i);
                    --i;
                }
            }
            else if (_activeFadeIns[i].type.ToLower() == "fx")
            {
                _activeFadeIns[i].source.volume += _activeFadeIns[i].volumeFadeInSpeed;
                if (_activeFadeIns[i].source.volume >= _fxVolume)
                {
                    _activeFadeIns[i].source.volume = _fxVolume;
                    _activeFadeIns.RemoveAt(i);
                    --i;
                }
            }
        }
	}
	/// <summary>
	/// Shortcuts that start a looping fade-in of the given type.
	/// </summary>
	public void PlayFadeInMusic(AudioClip fadeIn)
    {
        PlayFadeIn(fadeIn, "music");
    }
    public void PlayFadeInFX(AudioClip fadeIn)
    {
        PlayFadeIn(fadeIn, "fx");
    }
    #endregion FadeInFX

    #region FadeOutFX
    /// <summary>
    /// Fade-outs in progress, which updateFadeOut steps once per frame.
    /// </summary>
    List<FadeOutClass> _activeFadeOuts = new List<FadeOutClass>();
    class FadeOutClass {
        public string type;
        public AudioSource source;
        /// <summary>
        /// Playback time in seconds after which the volume starts dropping.
        /// </summary>
        public float fadeOutStartTime;
        /// <summary>
        /// Fraction of the clip still left when fading begins. On a 10 second clip, 0.14 starts the
        /// fade at 8.6 seconds.
        /// </summary>
        public float fadeOutTimeLeftToStart = 0.14f;
        /// <summary>
        /// Volume subtracted each frame once fading has begun.
        /// </summary>
        public float fadeOutSpeed = .004f;
        public FadeOutClass(AudioSource s, string t) {
            source = s;
            type = t;
        }
    }

    /// <summary>
    /// Music fades run on loops and effect fades on one-shots; timeLeft sets the remaining fraction
    /// and speed the step per frame.
    /// </summary>
    public void PlayFadeOutAdvanced(AudioClip fadeOut, string type, float startTime, float timeLeft, float speed)
    {
        if (type.ToLower() == "music") {
            _activeFadeOuts.Add(new FadeOutClass(PlayLoopReturnSource(fadeOut, transform.position, type), type));
            _activeFadeOuts[_activeFadeOuts.Count - 1].source.volume = _musicVolume;
        }
        else if (type.ToLower() == "fx") {
            _activeFadeOuts.Add(new FadeOutClass(PlayReturnSource(fadeOut, transform.position, type), type));
            _activeFadeOuts[_activeFadeOuts.Count -1].source.volume = _fxVolume;
        }
        _activeFadeOuts[_activeFadeOuts.Count - 1].fadeOutStartTime = startTime;
        _activeFadeOuts[_activeFadeOuts.Count - 1].fadeOutTimeLeftToStart = timeLeft;
        _activeFadeOuts[_activeFadeOuts.Count - 1].fadeOutSpeed = speed;

        if(type.ToLower() == "music") {
            _activeFadeOuts[_activeFadeOuts.Count - 1].source.volume = _musicVolume;
        }
        else if(type.ToLower() == "music") {
            _activeFadeOuts[_activeFadeOuts.Count - 1].source.volume = _fxVolume;
        }

        float clipLength = _activeFadeOuts[_activeFadeOuts.Count - 1].source.clip.length;
        // The start time is the clip length minus that fraction of it, so timeLeft 0.25 on an 8
        // second clip gives 8 - 2 = 6 seconds.
        _activeFadeOuts[_activeFadeOuts.Count - 1].fadeOutStartTime = clipLength - (clipLength * _activeFadeOuts[_activeFadeOuts.Count - 1].fadeOutTimeLeftToStart);
    }

    /// <summary>
    /// Same as PlayFadeOutAdvanced with the default 0.14 fraction and 0.004 step. type must be
    /// 'music' or 'fx', because the lines after the branch read the list's last entry.
    /// </summary>
    public void PlayFadeOut(AudioClip fadeOut, string type) {
        if (type.ToLower() == "music")
        {
            _activeFadeOuts.Add(new FadeOutClass(PlayLoopReturnSource(fadeOut, transform.position, type), type));
            _activeFadeOuts[_activeFadeOuts.Count - 1].source.volume = _musicVolume;
        }
        else if (type.ToLower() == "fx")
        {
            _activeFadeOuts.Add(new FadeOutClass(PlayReturnSource(fadeOut, transform.position, type), type));
            _activeFadeOuts[_activeFadeOuts.Count - 1].source.volume = _fxVolume;
        }

        float clipLength = _activeFadeOuts[_activeFadeOuts.Count - 1].source.clip.length;
        _activeFadeOuts[_activeFadeOuts.Count - 1].fadeOutStartTime = clipLength - (clipLength * _activeFadeOuts[_activeFadeOuts.Count - 1].fadeOutTimeLeftToStart);
    }

    void updateFadeOut() {
        for (int i = 0; i < _activeFadeOuts.Count; i++) {
            // One-shot effects are never stopped here; they keep fading until the clip ends and
            // the source stops playing.
            if (_activeFadeOuts[i].source.isPlaying) {
                // source.time goes back to 0 each time a loop wraps, so a loop that is not yet
                // silent pauses its fade until the next pass. On a 10 second clip starting at 8.6
                // seconds, about 84 frames at 60 per second remove 0.336, so a level of 0.6 needs
                // a second pass.
                if (_activeFadeOuts[i].source.time > _activeFadeOuts[i].fadeOutStartTime) {
                    _activeFadeOuts[i].source.volume -= _activeFadeOuts[i].fadeOutSpeed;
                    // A loop never ends on its own, so once silent it is stopped and released.
                    if (_activeFadeOuts[i].source.loop && _activeFadeOuts[i].source.volume <= 0f) {
                        _activeFadeOuts[i].source.Stop();
                        // Calling Stop first makes isPlaying false at once, so the second pass
                        // below drops the entry this frame. StopMusic then destroys the loop and
                        // removes it from _activeMusic.
                        StopMusic(_activeFadeOuts[i].source);
                    }
                }
            }
        }

        // Entries stay in the list until their source stops playing.
        for (int i = 0; i < _activeFadeOuts.Count; i++)
        {
            // A paused source also reads as not playing, so pausing during a fade-out drops the
            // entry and the fade never resumes.
            if (!_activeFadeOuts[i].source.isPlaying)
            {
                _activeFadeOuts.RemoveAt(i);
                --i;
            }
        }
	}
    /// <summary>
    /// Shortcuts that start a fade-out with the default timing.
    /// </summary>
    public void PlayFadeOutMusic(AudioClip fadeOut) {
        PlayFadeOut(fadeOut, "music");
    }
    public void PlayFadeOutFX(AudioClip fadeOut) {
        PlayFadeOut(fadeOut, "fx");
    }
    #endregion FadeOutFX
}

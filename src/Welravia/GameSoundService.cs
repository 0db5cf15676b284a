/*
 * Plays layered game music and sound effects through an AudioMixer, driven by uFrame commands and
 * events. LoadSoundData reads the GDE tables into dictionaries keyed by play point. SetMusic loads
 * a main clip and ambient clips into one of four layers (Menu, Level, Event, Stone) and marks the
 * mix for refresh. RefreshMusic then runs a coroutine that fades to the mute snapshot, stops what
 * is playing, starts the highest-priority active layer (Stone, then Event, Level, Menu) and fades
 * back to the default snapshot. The Event layer's play point is kept in a Dialogue System Lua
 * variable so a level start can restore it, while UI depth and ad status switch mixer snapshots.
 */
using GameDataEditor;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using System.Text;

namespace Welravia
{
    public class GameSoundService : GameSoundServiceBase
    {
        /// <summary>
        /// Ambient entry from the Game_EnvBGM table: a clip name under Resources SFX/ and the
        /// bounds, in seconds, of the random wait between replays. When both bounds are zero the
        /// clip is loaded but EnvBGMPlayer never plays it.
        /// </summary>
        private struct EnvBGM
        {
            public string fileName;
            public float loopDelayMin;
            public float loopDelayMax;
        }

        /// <summary>
        /// Per-level music choice from Game_LevelInfo: the play point used by default, and an
        /// alternate play point that GetLevelPlayPoint picks when the Lua expression in
        /// alterPlayCondition evaluates true.
        /// </summary>
        private struct LevelMuiscInfo
        {
            public string defaultPlayPoint;
            public string alterPlayPoint;
            public string alterPlayCondition;
        }

        /// <summary>
        /// Must contain the groups BGM/MainBGM, BGM/EnvBGM, SFX/DirectionSFX and SFX/UISFX, because
        /// KernelLoaded takes the first match of each. The exposed parameters named in SetVolume
        /// commands also live here.
        /// </summary>
        public AudioMixer mixer;
        /// <summary>
        /// FadeIn and UIDisplayOff move to snapshotDefault, FadeOut moves to snapshotMute, and
        /// UIDisplayOn moves to snapshotOnUI. The most recently started transition decides where
        /// the mix ends up.
        /// </summary>
        public AudioMixerSnapshot snapshotDefault;
        public AudioMixerSnapshot snapshotMute;
        public AudioMixerSnapshot snapshotOnUI;

        /// <summary>
        /// Lowered by RefreshMusic and raised only when a refresh sequence reaches its end, so
        /// other code can poll it to wait for a music change to finish.
        /// </summary>
        [HideInInspector]
        public bool setMusicEnd = true;
        /// <summary>
        /// Lowered when SetVolume starts a timed ramp and raised when SetVolumeWithDuration
        /// finishes it.
        /// </summary>
        [HideInInspector]
        public bool setVolumeEnd = true;

        /// <summary>
        /// Set by Play when a layer was started and cleared by StopAllBGM. RefreshMusicSequence
        /// uses it to decide whether it must fade out and stop before starting new music.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// Raised by SetMusic and by clearing a layer that had content. When it is false,
        /// RefreshMusicSequence changes nothing and only raises setMusicEnd.
        /// </summary>
        private bool _needRefresh;
        /// <summary>
        /// Raised just before a layer load and lowered by LoadBgm or LoadEnvBgm when they return.
        /// RefreshMusicSequence waits while either flag is set.
        /// </summary>
        private bool _bgmLoading;
        private bool _envBgmLoading;

        /// <summary>
        /// Added to this GameObject in KernelLoaded: a looping source for main music, a shared
        /// source for ambient one-shots, and one source each for direction and UI sound effects.
        /// </summary>
        private AudioSource _mainBGMAudioSource;
        private AudioSource _envBGMAudioSource;
        private AudioSource _directionSFXAudioSource;
        private AudioSource _uiSFXAudioSource;

        /// <summary>
        /// Each layer holds one main clip plus parallel lists of ambient clips and their delay
        /// bounds (x is the minimum, y the maximum seconds). Index i of an info list belongs to
        /// index i of its clip list. A layer counts as active when its clip is non-null or its
        /// ambient list is non-empty.
        /// </summary>
        private AudioClip _menuBGMClip;
        private List<AudioClip> _menuEnvBGMList;
        private List<Vector2> _menuEnvBGMInfoList;

        private AudioClip _levelBGMClip;
        private List<AudioClip> _levelEnvBGMList;
        private List<Vector2> _levelEnvBGMInfoList;


        private AudioClip _eventBGMClip;
        private List<AudioClip> _eventEnvBGMList;
        private List<Vector2> _eventEnvBGMInfoList;

        private AudioClip _stoneBGMClip;
        private List<AudioClip> _stoneEnvBGMList;
        private List<Vector2> _stoneEnvBGMInfoList;

        /// <summary>
        /// Fade times in seconds, used when RefreshMusic gets no command and by StopWithFade.
        /// </summary>
        private const float _DEFAULT_FADE_OUT_DURATION = 1.5f;
        private const float _DEFAULT_FADE_IN_DURATION = 1f;

        /// <summary>
        /// Only one refresh sequence runs at a time, because RefreshMusic stops the stored one
        /// before starting another.
        /// </summary>
        private Coroutine _refreshMusicCoroutine;
        /// <summary>
        /// Holds one EnvBGMPlayer coroutine per ambient clip of the playing layer. The array starts
        /// with five slots and grows, but never shrinks, when a layer has more clips.
        /// </summary>
        private Coroutine[] _envBGMPlayerCoroutines;

        /// <summary>
        /// Filled by LoadSoundData: play point to BGM file name, play point to all its ambient
        /// entries, and level name to its music info. _sfxCacheDict maps an effect name to its clip
        /// and is filled on first play.
        /// </summary>
        private Dictionary<string, string> _bgmFileDict;
        private Dictionary<string, List<EnvBGM>> _envBGMFileDict;
        private Dictionary<string, LevelMuiscInfo> _levelDefaultMusicDict;
        private Dictionary<string, AudioClip> _sfxCacheDict;

        /// <summary>
        /// Reused to build Resources paths. Each use clears it and calls ToString before the
        /// builder is touched again.
        /// </summary>
        private StringBuilder _sb;
        /// <summary>
        /// Push events minus all other depth events. A count of zero or below selects the default
        /// snapshot.
        /// </summary>
        private int _uiDepthCount;


        /// <summary>
        /// Wires game events to this service, and every subscription is disposed together with it.
        /// Set and clear commands arrive through the generated handlers further down instead.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            // Only the end of a Quest-type conversation reaches OnQuestEnd.
            OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.End && a.ConversationType == ConversationType.Quest).Subscribe(OnQuestEnd).DisposeWith(this);

            OnEvent<LevelStartReadyEvent>().Where(a => a.State == LevelStartReadyEventState.Start).Subscribe(a => OnLevelStartReady(a)).DisposeWith(this);
            OnEvent<LevelEndReadyEvent>().Where(a => a.State == LevelEndReadyEventState.Start).Subscribe(a => OnLevelEndReady(a)).DisposeWith(this);

            OnEvent<UIDepthChangedEvent>().Subscribe(OnUIDepthChangedEvent).DisposeWith(this);
            OnEvent<IAPQuestEventEvent>().Subscribe(OnIAPQuestEvent).DisposeWith(this);
            OnEvent<TimeShiftEvent>().Subscribe(OnTimeShift).DisposeWith(this);

            // This command is what makes set and clear changes audible. The command handlers and
            // most event callbacks only change layer state.
            OnEvent<RefreshMusicCommand>().Subscribe(a => RefreshMusic(a)).DisposeWith(this);

            // A duration of 0 applies the mute snapshot at once when ads start. Leaving the Ads
            // status fades back to the default snapshot over one second.
            OnEvent<GameStatusChangedEvent>().Where(a => a.Status == GameStatus.Ads).Subscribe(_ =>
            {
                FadeOut(0);
            }).DisposeWith(this);

            OnEvent<GameStatusChangedEvent>().Where(a => a.PrevStatus == GameStatus.Ads).Subscribe(_ =>
            {
                FadeIn(_DEFAULT_FADE_IN_DURATION);
            }).DisposeWith(this);
        }

        /// <summary>
        /// Creates the audio sources, layer containers and lookup tables, then loads the sound
        /// data. The command handlers and event callbacks use all of these.
        /// </summary>
        public override void KernelLoaded()
        {
            base.KernelLoaded();


            _sb = new StringBuilder();

            _mainBGMAudioSource = gameObject.AddComponent<AudioSource>();
            // FindMatchingGroups returns every group matching the path, and [0] takes the first
            // one; an empty result throws here.
            _mainBGMAudioSource.outputAudioMixerGroup = mixer.FindMatchingGroups("BGM/MainBGM")[0];
            // Only the main source loops. The ambient source plays clips through PlayOneShot,
            // which ignores looping.
            _mainBGMAudioSource.loop = true;

            _envBGMAudioSource = gameObject.AddComponent<AudioSource>();
            _envBGMAudioSource.outputAudioMixerGroup = mixer.FindMatchingGroups("BGM/EnvBGM")[0];

            _directionSFXAudioSource = gameObject.AddComponent<AudioSource>();
            _directionSFXAudioSource.outputAudioMixerGroup = mixer.FindMatchingGroups("SFX/DirectionSFX")[0];

            _uiSFXAudioSource = gameObject.AddComponent<AudioSource>();
            _uiSFXAudioSource.outputAudioMixerGroup = mixer.FindMatchingGroups("SFX/UISFX")[0];

            _menuEnvBGMList = new List<AudioClip>();
            _levelEnvBGMList = new List<AudioClip>();
            _eventEnvBGMList = new List<AudioClip>();
            _stoneEnvBGMList = new List<AudioClip>();

            _menuEnvBGMInfoList = new List<Vector2>();
            _levelEnvBGMInfoList = new List<Vector2>();
            _eventEnvBGMInfoList = new List<Vector2>();
            _stoneEnvBGMInfoList = new List<Vector2>();

            _envBGMPlayerCoroutines = new Coroutine[5];
            for (int i = 0; i < _envBGMPlayerCoroutines.Length; ++i)
            {
                _envBGMPlayerCoroutines[i] = null;
            }

            _bgmFileDict = new Dictionary<string, string>();
            _envBGMFileDict = new Dictionary<string, List<EnvBGM>>();
            _levelDefaultMusicDict = new Dictionary<string, LevelMuiscInfo>();
            _sfxCacheDict = new Dictionary<string, AudioClip>();

            // Needs the dictionaries created just above.
            LoadSoundData();

            _isPlaying = false;
            _needRefresh = false;
            _bgmLoading = false;
            _envBgmLoading = false;
        }

        /// <summary>
        /// Rebuilds the three lookup tables from GDE data. Each table is cleared first, so a second
        /// call replaces the data rather than merging with it.
        /// </summary>
        public void LoadSoundData()
        {
            Debug.Log("[LoadSoundData] Game_BGM");
            _bgmFileDict.Clear();
            List<string> keys;
            GDEDataManager.GetAllDataKeysBySchema("Game_BGM", out keys);

            for (int index = 0; index < keys.Count; ++index)
            {
                GDEGame_BGMData data = new GDEGame_BGMData(keys[index]);

                // When Game_BGM rows share a play point, the first row read wins; later rows are
                // logged and skipped.
                if (_bgmFileDict.ContainsKey(data.playPoint))
                {
                    Debug.LogError("same key exists : " + data.playPoint);
                    continue;
                }


                _bgmFileDict.Add(data.playPoint, data.soundName);

                Debug.LogFormat("playPoint : {0}, soundName: {1}", data.playPoint, data.soundName);
            }

            Debug.Log("[LoadSoundData] Game_EnvBGM");
            _envBGMFileDict.Clear();
            GDEDataManager.GetAllDataKeysBySchema("Game_EnvBGM", out keys);

            for (int index = 0; index < keys.Count; ++index)
            {
                GDEGame_EnvBGMData data = new GDEGame_EnvBGMData(keys[index]);

                EnvBGM envBGM;
                envBGM.fileName = data.soundName;
                envBGM.loopDelayMin = data.loopDelayMin;
                envBGM.loopDelayMax = data.loopDelayMax;

                // Game_EnvBGM rows that share a play point are gathered into one list, so a single
                // play point can start several ambient clips.
                if (_envBGMFileDict.ContainsKey(data.playPoint))
                {
                    _envBGMFileDict[data.playPoint].Add(envBGM);
                }
                else
                {
                    _envBGMFileDict.Add(data.playPoint, new List<EnvBGM>());
                    _envBGMFileDict[data.playPoint].Add(envBGM);
                }
                Debug.Log("EnvBGM playPoint : " + data.playPoint);
            }

            Debug.Log("[LoadSoundData] LevelInfo");
            _levelDefaultMusicDict.Clear();
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_LevelInfo, out keys);

            for (int index = 0; index < keys.Count; ++index)
            {
                GDEGame_LevelInfoData data = new GDEGame_LevelInfoData(keys[index]);

                LevelMuiscInfo levelMuiscInfo;
                levelMuiscInfo.defaultPlayPoint = data.defaultPlayPoint;
                levelMuiscInfo.alterPlayPoint = data.alterPlayPoint;
                levelMuiscInfo.alterPlayCondition = data.alterPlayCondition;
                Debug.LogFormat("levelName : {0}", data.levelName);
                // Dictionary.Add throws ArgumentException on a repeated levelName, unlike the
                // Game_BGM loop, which skips duplicates.
                _levelDefaultMusicDict.Add(data.levelName, levelMuiscInfo);
            }
        }

        /// <summary>
        /// Loads the clip synchronously from Resources into the given layer. A path that does not
        /// resolve stores null, so that layer has no main clip. It lowers the _bgmLoading flag that
        /// SetBGM raised before the call.
        /// </summary>
        private void LoadBgm(string path, SoundLayer layer)
        {
            AudioClip clip = Resources.Load<AudioClip>(path);
            switch (layer)
            {
                case SoundLayer.Menu:
                    _menuBGMClip = clip;
                    break;
                case SoundLayer.Level:
                    _levelBGMClip = clip;
                    break;
                case SoundLayer.Event:
                    _eventBGMClip = clip;
                    break;
                case SoundLayer.Stone:
                    _stoneBGMClip = clip;
                    break;
            }
            _bgmLoading = false;
        }

        /// <summary>
        /// Replaces the contents of the given layer lists in place. Clip and delay pair are
        /// appended in the same step, and "empty" entries are skipped, so both lists stay
        /// index-aligned. For example, entries [rain, empty, birds] give two clips and two delay
        /// pairs.
        /// </summary>
        private void LoadEnvBgm(List<EnvBGM> pathList, List<AudioClip> audioClipList, List<Vector2> audioClipDelayList)
        {
            audioClipList.Clear();
            audioClipDelayList.Clear();
            for (int index = 0; index < pathList.Count; ++index)
            {
                EnvBGM envBGM = pathList[index];
                if (envBGM.fileName == "empty")
                {
                    continue;
                }
                string name = _sb.Clear().Append("SFX/").Append(envBGM.fileName).ToString();

                AudioClip clip = Resources.Load<AudioClip>(name);
                audioClipList.Add(clip);
                audioClipDelayList.Add(new Vector2(envBGM.loopDelayMin, envBGM.loopDelayMax));
            }
            _envBgmLoading = false;
        }

        /// <summary>
        /// Maps a 0–10 volume onto the mixer's -80 to 0 dB range through a fourth-root curve. For
        /// 5: 5/10 = 0.5, fourth root ≈ 0.841, -80 + 0.841·80 ≈ -12.7 dB. For 1: 0.1 → 0.562 →
        /// about -35 dB. 10 gives 0 dB and 0 gives -80 dB.
        /// </summary>
        private void SetVolume(string channelName, float volume, float duration)
        {
            volume = Mathf.Clamp(volume, 0.0f, 10);

            volume = Mathf.Sqrt(Mathf.Sqrt(volume / 10.0f));
            float value = -80f + volume * 80f;
            Debug.Log(value);

            // A duration below float.Epsilon, including zero or a negative value, sets the value
            // immediately. SetFloat returns false when channelName is not an exposed parameter of
            // the mixer.
            if(duration < float.Epsilon)
            {
                var result = mixer.SetFloat(channelName, value);
                if(result == false)
                {
                    Debug.LogError("no such channalName or parameter controlled by other side");
                }
            }
            else
            {
                setVolumeEnd = false;
                StartCoroutine(SetVolumeWithDuration(channelName, value, duration));
            }
            
        }

        /// <summary>
        /// Eases from the parameter's current value to the target with SmoothStep. Mathf.SmoothStep
        /// clamps t to 0–1, so the frame on which elapsed passes duration lands exactly on the
        /// target. For example, from -80 to 0 over 2 s, the value is -40 at 1 s.
        /// </summary>
        private IEnumerator SetVolumeWithDuration(string channelName, float volume, float duration)
        {
            float elapsed = 0.0f;

            float from;
            bool result = mixer.GetFloat(channelName, out from);
            float to = volume;
            if(result == false)
            {
                Debug.LogError("no such channalName or parameter controlled by other side");
                yield break;
            }

            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float value = Mathf.SmoothStep(from, to, elapsed / duration);
                mixer.SetFloat(channelName, value);
                yield return null;
            }

            setVolumeEnd = true;
        }

        /// <summary>
        /// Restarts the refresh sequence, using the default durations when cmd is null. Stopping a
        /// previous run mid-fade loses no change, because _needRefresh is only cleared at the end
        /// of a run, so the new run repeats the work.
        /// </summary>
        private void RefreshMusic(RefreshMusicCommand cmd = null)
        {
            Debug.Log("RefreshMusic");

            setMusicEnd = false;

            if (cmd != null)
            {
                Debug.LogFormat("FadeIn Duration : {0}, FadeOut Duration : {1}", cmd.FadeInDuration, cmd.FadeOutDuration);
            }

            if (_refreshMusicCoroutine != null)
            {
                StopCoroutine(_refreshMusicCoroutine);
            }
            _refreshMusicCoroutine = StartCoroutine(RefreshMusicSequence(cmd));
            
        }

        /// <summary>
        /// Waits until no layer load is in progress before it acts. With a change pending, it fades
        /// out and stops any playing music, then starts the new top layer and fades back in. With
        /// no command and music playing, this takes 1.5 s plus 1 s, so setMusicEnd turns true about
        /// 2.5 s after the call.
        /// </summary>
        private IEnumerator RefreshMusicSequence(RefreshMusicCommand cmd = null)
        {
            while(_bgmLoading == true)
            {
                yield return null;
            }

            while (_envBgmLoading == true)
            {
                yield return null;
            }

            if (_needRefresh == true)
            {
                if (_isPlaying == true)
                {
                    // The wait below matches the fade length, so StopAllBGM runs only once the
                    // mute snapshot has been reached.
                    this.FadeOut(cmd != null ? cmd.FadeOutDuration : _DEFAULT_FADE_OUT_DURATION);
                    if (cmd != null)
                    {
                        yield return new WaitForSeconds(cmd.FadeOutDuration);
                    }
                    else
                    {
                        yield return new WaitForSeconds(_DEFAULT_FADE_OUT_DURATION);
                    }
                    
                    StopAllBGM();
                }

                // Play runs while the mixer is still at the mute snapshot, so new music starts
                // silent. When nothing was playing, it starts at once and fades in from whatever
                // snapshot is current.
                Play();

                this.FadeIn(cmd != null ? cmd.FadeInDuration : _DEFAULT_FADE_IN_DURATION);
                if (cmd != null)
                {
                    yield return new WaitForSeconds(cmd.FadeInDuration);
                }
                else
                {
                    yield return new WaitForSeconds(_DEFAULT_FADE_IN_DURATION);
                }


                // Cleared only after the fade-in wait, so an interrupted run leaves the change
                // pending for the next run.
                _needRefresh = false;
            }

            setMusicEnd = true;
        }

        /// <summary>
        /// PlayBGM and PlayEnvBGM test the same layer conditions in the same order, so they pick
        /// the same layer and return the same result. When no layer is active, StopAllBGM silences
        /// both sources and clears _isPlaying.
        /// </summary>
        private void Play()
        {
            bool bgmResult = PlayBGM();
            bool envBGMResult = PlayEnvBGM();
            if(bgmResult == true || envBGMResult == true)
            {
                _isPlaying = true;
            }
            else
            {
                StopAllBGM();
            }
            
        }

        /// <summary>
        /// The priority is Stone, then Event, Level, Menu. A layer with ambient clips but no main
        /// clip still wins. For example, if Level has a clip and Event has only ambient entries,
        /// Event is chosen, the main clip becomes null, and the Level clip is not heard.
        /// </summary>
        private bool PlayBGM()
        {
            if (_stoneBGMClip != null || _stoneEnvBGMList.Count > 0)
            {
                _mainBGMAudioSource.clip = _stoneBGMClip;
            }
            else if (_eventBGMClip != null || _eventEnvBGMList.Count > 0)
            {
                _mainBGMAudioSource.clip = _eventBGMClip;
            }
            else if (_levelBGMClip != null || _levelEnvBGMList.Count > 0)
            {
                _mainBGMAudioSource.clip = _levelBGMClip;
            }
            else if (_menuBGMClip != null || _menuEnvBGMList.Count > 0)
            {
                _mainBGMAudioSource.clip = _menuBGMClip;
            }
            else
            {
                return false;
            }

            _mainBGMAudioSource.Play();
            return true;
        }

        /// <summary>
        /// Chooses the layer the same way PlayBGM does, then takes that layer's own list objects.
        /// Running ambient coroutines are stopped before new ones start, so clips from the previous
        /// layer stop being scheduled.
        /// </summary>
        private bool PlayEnvBGM()
        {
            List<AudioClip> audioClipList = new List<AudioClip>();
            List<Vector2> audioClipInfoList = new List<Vector2>();

            if (_stoneBGMClip != null || _stoneEnvBGMList.Count > 0)
            {                
                audioClipList = _stoneEnvBGMList;
                audioClipInfoList = _stoneEnvBGMInfoList;
                Debug.Log("EnvBGM : stoneSelected");
            }             
            else if (_eventBGMClip != null || _eventEnvBGMList.Count > 0)
            {
                audioClipList = _eventEnvBGMList;
                audioClipInfoList = _eventEnvBGMInfoList;
                Debug.Log("EnvBGM : eventSelected");
            }         
            else if (_levelBGMClip != null || _levelEnvBGMList.Count > 0)
            {
                audioClipList = _levelEnvBGMList;
                audioClipInfoList = _levelEnvBGMInfoList;
                Debug.Log("EnvBGM : levelSelected");
            }            
            else if (_menuBGMClip != null || _menuEnvBGMList.Count > 0)
            {
                audioClipList = _menuEnvBGMList;
                audioClipInfoList = _menuEnvBGMInfoList;
                Debug.Log("EnvBGM : menuSelected");
            }
            else
            {
                return false;
            }

            for (int i = 0; i < _envBGMPlayerCoroutines.Length; ++i)
            {
                if(_envBGMPlayerCoroutines[i] != null)
                {
                    StopCoroutine(_envBGMPlayerCoroutines[i]);
                }
                _envBGMPlayerCoroutines[i] = null;
            }

            // Grows the array so every ambient clip gets its own slot. Slots beyond the clip count
            // stay null.
            if (_envBGMPlayerCoroutines.Length < audioClipList.Count)
            {
                _envBGMPlayerCoroutines = new Coroutine[audioClipList.Count];
            }

            for (int index = 0; index < audioClipList.Count; ++index)
            {
                _envBGMPlayerCoroutines[index] = StartCoroutine(EnvBGMPlayer(audioClipList[index], audioClipInfoList[index]));
            }
            return true;
        }

        /// <summary>
        /// Fires the clip as a one-shot after each random wait, looping until StopEnvBGM or
        /// PlayEnvBGM stops the coroutine. The first play also comes after a wait; for bounds (5,
        /// 12), each play follows a 5–12 s wait. Bounds of (0, 0) exit at once.
        /// </summary>
        private IEnumerator EnvBGMPlayer(AudioClip clip, Vector2 randomRange)
        {
            if(randomRange[0] == 0.0f && randomRange[1] == 0.0f)
            {
                yield break;
            }

            while (true)
            {                
                yield return new WaitForSeconds(UnityEngine.Random.Range(randomRange[0], randomRange[1]));
                _envBGMAudioSource.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Stops both music sources and their ambient schedulers, and marks nothing as playing.
        /// </summary>
        private void StopAllBGM()
        {
            StopBGM();
            StopEnvBGM();
            _isPlaying = false;
        }

        private void StopBGM()
        {
            _mainBGMAudioSource.Stop();
        }

        /// <summary>
        /// Stopping the source also cuts ambient one-shots already sounding. Stopping the
        /// coroutines keeps new ones from being fired.
        /// </summary>
        private void StopEnvBGM()
        {
            _envBGMAudioSource.Stop();
            for (int i = 0; i < _envBGMPlayerCoroutines.Length; ++i)
            {
                if (_envBGMPlayerCoroutines[i] != null)
                {
                    StopCoroutine(_envBGMPlayerCoroutines[i]);
                    _envBGMPlayerCoroutines[i] = null;
                }
            }
        }

        /// <summary>
        /// Fades to the mute snapshot over 1.5 s, then stops all music. This coroutine is not
        /// stored in _refreshMusicCoroutine, so RefreshMusic does not stop it.
        /// </summary>
        private void StopWithFade()
        {
            StartCoroutine(StopWithFadeSequence());
        }

        private IEnumerator StopWithFadeSequence()
        {
            FadeOut(_DEFAULT_FADE_OUT_DURATION);
            yield return new WaitForSeconds(_DEFAULT_FADE_OUT_DURATION);
            StopAllBGM();
        }

        /// <summary>
        /// Empties all four layers, which sets _needRefresh only if some layer had content. It does
        /// not start a refresh itself.
        /// </summary>
        private void ClearAllMusic()
        {
            Debug.Log("ClearAllMusic");
            ClearMusic(SoundLayer.Menu);
            ClearMusic(SoundLayer.Level);
            ClearMusic(SoundLayer.Event);
            ClearMusic(SoundLayer.Stone);
        }

        /// <summary>
        /// Returns true when the clip is cached. Otherwise it reads GDE entry "SE_" + soundName,
        /// loads SFX/&lt;soundName from that entry&gt; and caches the clip on success. Failed loads
        /// are not cached, so they are retried and warned about on every call.
        /// </summary>
        private bool DoesSoundEffectExist(string soundName)
        {
            if (_sfxCacheDict.ContainsKey(soundName))
            {
                return true;
            }

            
            Debug.Log("Sound Load From GDE data.");
            GDEGame_SoundEffectData data = new GDEGame_SoundEffectData("SE_" + soundName);
            if(data != null)
            {
                string name = _sb.Clear().Append("SFX/").Append(data.soundName).ToString();
                AudioClip clip = Resources.Load<AudioClip>(name);
                if(clip != null)
                {
                    _sfxCacheDict.Add(soundName, clip);
                    return true;
                }
                else
                {
                    Debug.LogWarning("Sound load Error : fail to load AudioClip. soundName : " + soundName);
                    return false;
                }
            }
            Debug.LogWarning("Sound load Error : fail to load GDE data. soundName : " + soundName);
            return false;
        }

        /// <summary>
        /// Plays on the direction source, so overlapping effects mix, and StopSoundEffect cuts them
        /// all.
        /// </summary>
        private void PlaySoundEffect(string soundName)
        {
            Debug.Log("sound name : " + soundName);
            if(DoesSoundEffectExist(soundName) == false)
            {
                return;
            }
            _directionSFXAudioSource.PlayOneShot(_sfxCacheDict[soundName]);
        }

        /// <summary>
        /// Plays on the UI source, whose isPlaying state PlayUIEffectSoundCommandHandler checks.
        /// </summary>
        private void PlayUISoundEffect(string soundName)
        {
            if (DoesSoundEffectExist(soundName) == false)
            {
                return;
            }
            _uiSFXAudioSource.PlayOneShot(_sfxCacheDict[soundName]);
        }

        private void StopSoundEffect()
        {
            _directionSFXAudioSource.Stop();
        }

        /// <summary>
        /// Both UI transitions take 0.5 s between the UI and default snapshots.
        /// </summary>
        private void UIDisplayOn()
        {
            snapshotOnUI.TransitionTo(0.5f);
        }

        private void UIDisplayOff()
        {
            snapshotDefault.TransitionTo(0.5f);
        }

        /// <summary>
        /// The fade is a snapshot transition rather than a volume ramp, so it does not touch the
        /// parameters set by SetVolume.
        /// </summary>
        private void FadeOut(float duration)
        {
            snapshotMute.TransitionTo(duration);
        }

        private void FadeIn(float duration)
        {
            snapshotDefault.TransitionTo(duration);
        }

        /// <summary>
        /// Returns the level's default play point, unless alterPlayCondition is non-null and the
        /// Lua chunk "return &lt;condition&gt;" yields true, in which case it returns the
        /// alternate. The condition is run twice, once for the log and once for the choice. An
        /// unknown level logs an error and returns null, which OnLevelStartReady skips.
        /// </summary>
        private string GetLevelPlayPoint(string levelName)
        {
            if (_levelDefaultMusicDict.ContainsKey(levelName))
            {
                string value = _levelDefaultMusicDict[levelName].defaultPlayPoint;
                if(_levelDefaultMusicDict[levelName].alterPlayCondition != null)
                {
                    string conditionString = _sb.Clear().Append("return ").Append(_levelDefaultMusicDict[levelName].alterPlayCondition).ToString();
                    Debug.Log(conditionString + "/ result : " + Lua.Run(conditionString).AsString);       
                    if(Lua.Run(conditionString).AsBool)
                    {
                        value = _levelDefaultMusicDict[levelName].alterPlayPoint;
                    }

                }
                return value;
            }
            Debug.LogError("no such level music playpoint");
            return null;
        }

        /// <summary>
        /// Replaces both the main and ambient content of one layer and always sets _needRefresh;
        /// nothing changes audibly until RefreshMusic runs. For the Event layer, the play point is
        /// saved to a Lua variable unless JHTools.IsOnAddtionalQuestEvent() is true, so
        /// OnLevelStartReady can restore it.
        /// </summary>
        private void SetMusic(string playPoint, SoundLayer soundLayer)
        {
            if(soundLayer == SoundLayer.Event && JHTools.IsOnAddtionalQuestEvent() == false)
            {
                DialogueLua.SetVariable("LastSavedEventMusicPlayPoint", playPoint);
            }
            Debug.LogFormat("playPoint : {0}, soundLayer : {1}", playPoint, soundLayer);
            SetBGM(playPoint, soundLayer);
            SetEnvBGM(playPoint, soundLayer);
            _needRefresh = true; 
        }

        /// <summary>
        /// Clears the layer's clip before the lookup, so an unknown play point or one mapped to
        /// "empty" leaves that layer without a main clip. An unrecognised layer returns with
        /// nothing changed.
        /// </summary>
        private void SetBGM(string playPoint, SoundLayer soundLayer)
        {
            Debug.LogFormat("playPoint : {0}, soundLayer : {1}", playPoint, soundLayer);
            if (soundLayer == SoundLayer.Menu)
            {
                _menuBGMClip = null;
            }
            else if(soundLayer == SoundLayer.Level)
            {
                _levelBGMClip = null;
            }
            else if (soundLayer == SoundLayer.Event)
            {
                _eventBGMClip = null;
            }
            else if(soundLayer == SoundLayer.Stone)
            {
                _stoneBGMClip = null;
            }
            else
            {
                return;
            }

            if (_bgmFileDict.ContainsKey(playPoint))
            {
                if(_bgmFileDict[playPoint] == "empty")
                {
                    return;
                }
                string path = _sb.Clear().Append("BGM/").Append(_bgmFileDict[playPoint]).ToString();
                _bgmLoading = true;
                LoadBgm(path, soundLayer);
            }            
        }

        /// <summary>
        /// Clears the layer's ambient lists first, so a play point with no Game_EnvBGM rows leaves
        /// the layer without ambient sound.
        /// </summary>
        private void SetEnvBGM(string playPoint, SoundLayer soundLayer)
        {
            Debug.LogFormat("playPoint : {0}, soundLayer : {1}", playPoint, soundLayer);
            ClearEnvBGM(soundLayer);
            if (_envBGMFileDict.ContainsKey(playPoint))
            {
                List<AudioClip> audioClips;
                List<Vector2> audioClipInfos;
                if (soundLayer == SoundLayer.Menu)
                {
                    audioClips = _menuEnvBGMList;
                    audioClipInfos = _menuEnvBGMInfoList;
                }
                else if (soundLayer == SoundLayer.Level)
                {
                    audioClips = _levelEnvBGMList;
                    audioClipInfos = _levelEnvBGMInfoList;
                }
                else if (soundLayer == SoundLayer.Event)
                {
                    audioClips = _eventEnvBGMList;
                    audioClipInfos = _eventEnvBGMInfoList;
                }
                else if (soundLayer == SoundLayer.Stone)
                {
                    audioClips = _stoneEnvBGMList;
                    audioClipInfos = _stoneEnvBGMInfoList;
                }
                else
                {
                    Debug.LogError("Should not occur!!. make sure soundLayer is correct : " + soundLayer);
                    return;
                }

                _envBgmLoading = true;
                LoadEnvBgm(_envBGMFileDict[playPoint], audioClips, audioClipInfos);
            }
        }

        /// <summary>
        /// Clears both halves of a layer. Either half sets _needRefresh if it had content.
        /// </summary>
        private void ClearMusic(SoundLayer soundLayer)
        {
            Debug.Log("soundLayer : " + soundLayer);

            ClearBGM(soundLayer);
            ClearEnvBGM(soundLayer);
        }

        /// <summary>
        /// Raises _needRefresh only when a clip is actually removed, so clearing an already empty
        /// layer does not cause a replay.
        /// </summary>
        private void ClearBGM(SoundLayer soundLayer)
        {
            if (soundLayer == SoundLayer.Menu)
            {
                if (_menuBGMClip != null)
                {
                    _needRefresh = true;
                }
                _menuBGMClip = null;
            }
            else if (soundLayer == SoundLayer.Level)
            {
                if (_levelBGMClip != null)
                {
                    _needRefresh = true;
                }
                _levelBGMClip = null;
            }
            else if (soundLayer == SoundLayer.Event)
            {
                if (_eventBGMClip != null)
                {
                    _needRefresh = true;
                }
                _eventBGMClip = null;
            }
            else if (soundLayer == SoundLayer.Stone)
            {
                if (_stoneBGMClip != null)
                {
                    _needRefresh = true;
                }
                _stoneBGMClip = null;
            }
            else
            {
                Debug.LogError("Should not occur!!. make sure soundLayer is correct : " + soundLayer);
                return;
            }
        }

        /// <summary>
        /// Raises _needRefresh only when the layer had ambient clips; clearing an empty layer does
        /// not cause a replay.
        /// </summary>
        private void ClearEnvBGM(SoundLayer soundLayer)
        {
            if (soundLayer == SoundLayer.Menu)
            {
                if (_menuEnvBGMList.Count > 0)
                {
                    _needRefresh = true;
                }
                _menuEnvBGMList.Clear();
                _menuEnvBGMInfoList.Clear();
            }
            else if (soundLayer == SoundLayer.Level)
            {
                if (_levelEnvBGMList.Count > 0)
                {
                    _needRefresh = true;
                }
                _levelEnvBGMList.Clear();
                _levelEnvBGMInfoList.Clear();
            }
            else if (soundLayer == SoundLayer.Event)
            {
                if (_eventEnvBGMList.Count > 0)
                {
                    _needRefresh = true;
                }
                _eventEnvBGMList.Clear();
                _eventEnvBGMInfoList.Clear();
            }
            else if (soundLayer == SoundLayer.Stone)
            {
                if (_stoneEnvBGMList.Count > 0)
                {
                    _needRefresh = true;
                }
                _stoneEnvBGMList.Clear();
                _stoneEnvBGMInfoList.Clear();
            }
            else
            {
                Debug.LogError("Should not occur!!. make sure soundLayer is correct : " + soundLayer);
                return;
            }
        }


        /// <summary>
        /// Rejects play points that are missing from Game_BGM, even when Game_EnvBGM has entries
        /// for them. The change stays silent until a refresh runs.
        /// </summary>
        public override void SetMusicCommandHandler(SetMusicCommand data)
        {
            base.SetMusicCommandHandler(data);

            Debug.LogFormat("playPoint : {0}, layer : {1}", data.PlayPoint, data.SoundLayer);
            if (_bgmFileDict.ContainsKey(data.PlayPoint) == false)
            {
                Debug.LogError("no such playPoint : " + data.PlayPoint);
                return;
            }

            this.SetMusic(data.PlayPoint, data.SoundLayer);
        }

        /// <summary>
        /// Clearing the Event layer also forgets its saved play point, so the next level start does
        /// not restore it.
        /// </summary>
        public override void ClearMusicCommandHandler(ClearMusicCommand data)
        {
            base.ClearMusicCommandHandler(data);

            this.ClearMusic(data.SoundLayer);
            if(data.SoundLayer == SoundLayer.Event)
            {
                DialogueLua.SetVariable("LastSavedEventMusicPlayPoint", string.Empty);
            }
        }

        public override void ClearAllMusicCommandHandler(ClearAllMusicCommand data)
        {
            base.ClearAllMusicCommandHandler(data);
            ClearAllMusic();
        }


        public override void PlayEffectSoundCommandHandler(PlayEffectSoundCommand data)
        {
            base.PlayEffectSoundCommandHandler(data);
            PlaySoundEffect(data.SoundName);
        }

        public override void PlayUIEffectSoundCommandHandler(PlayUIEffectSoundCommand data)
        {
            base.PlayUIEffectSoundCommandHandler(data);


            // With WaitForComplete set, the request is dropped while the UI source is playing any
            // clip, rather than queued.
            if (data.WaitForComplete)
            {
                if (_uiSFXAudioSource.isPlaying)
                {
                    return;
                }
            }

            PlayUISoundEffect(data.SoundName);
        }


        /// <summary>
        /// Forwards the volume, in the 0–10 range, to SetVolume, which converts it to decibels.
        /// </summary>
        public override void SetVolumeCommandHandler(SetVolumeCommand data)
        {
            base.SetVolumeCommandHandler(data);

            Debug.Log("SetVolumeCommandHandler");
            SetVolume(data.ChannelName, data.Volume, data.Duration);
            Debug.Log("SetVolumeCommandHandler End");
        }


        /// <summary>
        /// Every change type other than Push counts as a pop. The UI snapshot stays on while at
        /// least one pushed screen is open.
        /// </summary>
        public void OnUIDepthChangedEvent(UIDepthChangedEvent data)
        {
            if(data.UIDepthChangeType == UIDepthChangeType.Push)
            {
                ++_uiDepthCount;
            }
            else
            {
                --_uiDepthCount;
            }

            Debug.Log("_uiDepthCount : " + _uiDepthCount);

            if(_uiDepthCount > 0)
            {
                UIDisplayOn();
            }
            else
            {
                UIDisplayOff();
            }
        }

        /// <summary>
        /// Sets the Level layer from the level table, then restores the Event layer from the saved
        /// Lua variable, and finishes with a single refresh. Because Event outranks Level, restored
        /// event music plays instead of the level's.
        /// </summary>
        private void OnLevelStartReady(LevelStartReadyEvent e)
        {
            Debug.Log("LevelName : " + e.LevelScene.levelName);
            var levelPlayPoint = GetLevelPlayPoint(e.LevelScene.levelName);
            if (string.IsNullOrEmpty(levelPlayPoint) == false)
            {
                SetMusic(levelPlayPoint, SoundLayer.Level);
            }

            var eventPlayPoint = DialogueLua.GetVariable("LastSavedEventMusicPlayPoint").AsString;
            if (MMTools.IsNullOrEmptyOrNil(eventPlayPoint) == false)
            {
                SetMusic(eventPlayPoint, SoundLayer.Event);
            }

            RefreshMusic();
        }

        /// <summary>
        /// Empties the Level layer and fades everything out without a refresh. The _needRefresh set
        /// by the clear stays pending for the next refresh.
        /// </summary>
        private void OnLevelEndReady(LevelEndReadyEvent e)
        {
            ClearMusic(SoundLayer.Level);
            StopWithFade();
        }

        /// <summary>
        /// Always clears the Stone layer. The Event layer and its saved play point are cleared only
        /// when the quest is completed, and the refresh then plays whichever layer is now on top.
        /// </summary>
        private void OnQuestEnd(ConversationEvent data)
        {
            if (data.ConversationInfo.EventDetailInfo.IsCompleted())
            {
                DialogueLua.SetVariable("LastSavedEventMusicPlayPoint", string.Empty);
                ClearMusic(SoundLayer.Event);
            }

            ClearMusic(SoundLayer.Stone);
            RefreshMusic();
        }

        /// <summary>
        /// Forgets the event music without a refresh, so the change is heard at the next refresh.
        /// </summary>
        private void OnIAPQuestEvent(IAPQuestEventEvent data)
        {
            DialogueLua.SetVariable("LastSavedEventMusicPlayPoint", string.Empty);
            ClearMusic(SoundLayer.Event);
        }

        /// <summary>
        /// Forgets the event music in the same way, leaving the change for the next refresh.
        /// </summary>
        private void OnTimeShift(TimeShiftEvent data)
        {
            DialogueLua.SetVariable("LastSavedEventMusicPlayPoint", string.Empty);
            ClearMusic(SoundLayer.Event);
        }
    }
}

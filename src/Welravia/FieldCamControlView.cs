/*
 * Drives the main field camera from game events: once a level is loaded it picks a skybox
 * background from level data and centres the camera on the player, and when the level ends it
 * turns the screen filter black. Game status changes switch the far clip plane between 0, which
 * hides the field, and 1000. Named particle effects are loaded from Resources, tracked by name,
 * played or stopped on command and destroyed together, and a rain effect parented to this view has
 * its emission rate ramped by a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GameDataEditor;
using UnityEngine;
using uFrame.Kernel;

using UniRx;

namespace Welravia
{

    public class FieldCamControlView : FieldCamControlViewBase
    {
        /// <summary>
        /// Open Field후 
        /// </summary>
        public const float timeWaitingFadeInAtFieldLoaded = 2.8f;

        private CameraFilter _cameraFilter;
        /// <summary>
        /// Looked up lazily on the camera set in Awake; if the component is missing it logs an
        /// error and returns null, retrying on the next access.
        /// </summary>
        public CameraFilter CameraFilter
        {
            get
            {
                if (_cameraFilter == null)
                {
                    _cameraFilter = _camera.GetComponent<CameraFilter>();
                    if(_cameraFilter == null)
                    { 
                        Debug.LogError("could not find CameraFilter");
                    }
                }
                return _cameraFilter;
            }
        }
        
        private Camera _camera;
        private Skybox _skybox;
        private Vector3 _camPosMin;
        private Vector3 _camPosMax;
        private Vector3 _backPosMin;
        private Vector3 _backPosMax;
        private Vector2 _step;
        private GameObject _rainFx;
        private ParticleSystem _rainParticle;
        private ParticleSystem.EmissionModule _rainParticleEmitModule;
        /// <summary>
        /// Spawned effects by their given name; a later effect with the same name replaces the
        /// entry, and ClearFx destroys only what the dictionary still holds.
        /// </summary>
        private Dictionary<string, GameObject> _fxs = new Dictionary<string, GameObject>();

        private void Awake()
        {
            // The main camera must carry a Skybox; its material is cleared so no background shows
            // until SetupSkyBox picks one.
            _camera = Camera.main;
            _skybox = _camera.GetComponent<Skybox>();
            _skybox.material = null;
        }

        public override void Bind()
        {
            base.Bind();
            this.OnEvent<LevelStartReadyEvent>().Where(a => a.State == LevelStartReadyEventState.Start).Subscribe(e =>
            {
                OnFieldLoaded(e);
            }).DisposeWith(this);
            
            this.OnEvent<LevelEndReadyEvent>().Where(a => a.State == LevelEndReadyEventState.End).Subscribe(e =>
            {
                OnFieldUnloaded();
            }).DisposeWith(this);

            // PopupType.NewScreen 일 때는 Field를 보여줘야 합니다.
            this.OnEvent<GameStatusChangedEvent>().Where(a => a.PrevStatus == GameStatus.Popup && a.PrevPopupType == PopupType.NewScreen).Subscribe(_ =>
            {
                // Leaving a new-screen popup restores the far clip plane that entering it set to
                // 0.
                _camera.farClipPlane = 1000f;
            }).DisposeWith(this);
            
            this.OnEvent<GameStatusChangedEvent>().Where(a => a.Status == GameStatus.Popup && a.PopupType == PopupType.NewScreen).Subscribe(_ =>
            {
                // Entering a new-screen popup sets the far clip plane to 0, so field objects are
                // not drawn.
                _camera.farClipPlane = 0;
            }).DisposeWith(this);

            this.OnEvent<GameStatusChangedEvent>().Where(a => a.Status == GameStatus.GameToMainMenu).Subscribe(_ =>
            {
                _camera.farClipPlane = 0;
                // Going to the main menu also disables the skybox; the MainMenu handler restores
                // only the clip plane, and SetupSkyBox re-enables the skybox.
                _skybox.enabled = false;
            }).DisposeWith(this);

            this.OnEvent<GameStatusChangedEvent>().Where(a => a.Status == GameStatus.MainMenu).Subscribe(_ =>
            {
                _camera.farClipPlane = 1000;
            }).DisposeWith(this);

            this.OnEvent<GenerateFxCommand>().Subscribe(e =>
            {
                GenerateFx(e.Name, e.FxName, e.PlayOnAwake).transform.position = e.Position;
            }).DisposeWith(this);

            this.OnEvent<GenerateFxToTargetCommand>().Subscribe(e =>
            {
                // Passing false keeps the prefab's local position, rotation and scale relative to
                // the target instead of its world placement.
                GenerateFx(e.Name, e.FxName, e.PlayOnAwake).transform.SetParent(e.TargetObject.transform, false);
            }).DisposeWith(this);

            this.OnEvent<ControlFxCommand>().Subscribe(e => ControlFx(e.ObjectName, e.ControlCommand)).DisposeWith(this);

            this.OnEvent<ClearFxCommand>().Subscribe(_ => ClearFx()).DisposeWith(this);
        }

        /// <summary>
        /// Runs on the Start state of LevelStartReadyEvent: the background is set first, then the
        /// camera follows the player if one is found.
        /// </summary>
        private void OnFieldLoaded(LevelStartReadyEvent e)
        {
            Debug.Log("[OnFieldLoaded]");
            var currentField = e.LevelScene.levelName;
            Debug.Log("currentField : " + currentField);
            
            SetupSkyBox(currentField);
            Debug.Log("Cam Background Init End");

            var player = MMTools.GetObject(ObjectType.Character, "Player");
            if (player)
            {
                Debug.Log("Cam Set To Player Position");
                
                // Only x and y follow the player; the camera keeps its own z.
                Vector3 position = new Vector3(player.transform.position.x, player.transform.position.y, _camera.transform.position.z);
                _camera.transform.position = position;
                XBoxController.instance.playerTransform = player.transform;
            }
        }
        
        /// <summary>
        /// Scans every Game_LevelInfo entry for the level name and maps its backgroundImage text to
        /// a material by substring; with no break, the last matching entry decides, and with none
        /// the material stays as it was.
        /// </summary>
        private void SetupSkyBox(string levelName)
        {
            List<string> scheduleDataKeys;
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_LevelInfo, out scheduleDataKeys);
            
            for (int i = 0; i < scheduleDataKeys.Count; i++)
            {
                var background = new GDEGame_LevelInfoData(scheduleDataKeys[i]);
                if(background == null) 
                    continue;
                if(background.levelName != levelName)
                    continue;
                
                // The first substring hit wins: a name containing both Funeral and Lanyon gets the
                // funeral material, and any name containing Black gets the black one.
                if (background.backgroundImage.Contains("Black"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/Background_Black");
                }
                else if(background.backgroundImage.Contains("Hyde"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/HydesHouse_Background");
                }
                else if(background.backgroundImage.Contains("Utterson"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/UttersonsMansion_Background");
                }
                else if(background.backgroundImage.Contains("Lab"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/JekyllsLab_Background");
                }
                else if(background.backgroundImage.Contains("Bolton"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/BoltonStreet_Background");
                }
                else if(background.backgroundImage.Contains("Funeral"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/LanyonsFuneral_Background");
                }
                else if(background.backgroundImage.Contains("Lanyon"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/LanyonsMansion_Background");
                }
                else if(background.backgroundImage.Contains("Pub"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/Pub_Background");
                }
                else if(background.backgroundImage.Contains("Day"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/Day_Background");
                }
                else if(background.backgroundImage.Contains("Night"))
                {
                    _skybox.material = Resources.Load<Material>("SpriteSheet/Field/Field_Background/Night_Background");
                }
                else
                {
                    _skybox.material = null;
                }
            }

            // The skybox is enabled even when no entry matched, undoing the disable done on the
            // way back to the main menu.
            _skybox.enabled = true;
        }

        private void FieldOpenSequence()
        {
            Debug.Log("FieldOpenSequence");
            
            this.CameraFilter.SetScreenFilter(Color.black);
            this.CameraFilter.SetScreenFilter(Color.gray, 1);
        }
        
        private void OnFieldUnloaded()
        {
            Debug.Log("OnFieldUnloaded");
            this.CameraFilter.SetScreenFilter(Color.black, 0.5f);
        }

        /// <summary>
        /// Per-axis fraction of value between min and max, clamped to 0..1, ignoring z; min.x 0,
        /// max.x 10, value.x 5 gives x 0.5.
        /// </summary>
        private Vector2 InverseLerp(Vector3 min, Vector3 max, Vector3 value)
        {
            Vector2 ret;
            ret.x = Mathf.InverseLerp(min.x, max.x, value.x);
            ret.y = Mathf.InverseLerp(min.y, max.y, value.y);
            return ret;
        }

        public void SetRainFxToCamera()
        {
            if (_rainFx != null && _rainParticle != null)
                return;

            var origin = Resources.Load<GameObject>("DirectionFx/FieldFx_Rain_TinStory");
            if (origin == null)
            {
                Debug.LogError("CannotFound RainFx");
                return;
            }

            _rainFx = Instantiate(origin);
            // Parented to this view at its local origin, so the rain moves with it.
            _rainFx.transform.SetParent(transform);
            _rainFx.transform.localPosition = Vector3.zero;
            // The prefab must have a child named Rain with a ParticleSystem; emission starts at 0
            // so RainControl ramps up from nothing.
            _rainParticle = _rainFx.transform.Find("Rain").GetComponent<ParticleSystem>();
            _rainParticleEmitModule = _rainParticle.emission;
            _rainParticleEmitModule.rateOverTime = new ParticleSystem.MinMaxCurve(0);
        }
        
        public void ClearRainFx()
        {
            _rainParticle = null;
            Destroy(_rainFx);
        }
        
        public GameObject GenerateFx(string name, string fxName, bool playOnAwake)
        {
            // fxName is a path under Resources/DirectionFx; the loaded prefab is instantiated and
            // tracked under name.
            var fx = Instantiate(Resources.Load<GameObject>("DirectionFx/" + fxName));
            fx.name = name;
            _fxs[name] = fx;
            ControlFx(name, playOnAwake ? "play" : "stop");
            return fx;
        }

        public void ControlFx(string name, string controlCommand)
        {
            // name must already be in _fxs, or the lookup throws KeyNotFoundException; the
            // effect's root object must hold the ParticleSystem.
            var particle = _fxs[name].GetComponent<ParticleSystem>();
            // Only the exact, case-sensitive string play starts the effect; any other command
            // stops it.
            if (controlCommand == "play")
                particle.Play();
            else
                particle.Stop();
        }

        public void ClearFx()
        {
            foreach (var fx in _fxs.Values)
                Destroy(fx);
            _fxs.Clear();
        }

        /// <summary>
        /// Creates the rain effect on first use and gives up if it still fails, then ramps from the
        /// current constant rate, truncated to an int, to emitCount over duration seconds.
        /// </summary>
        public void RainControl(int emitCount, float duration)
        {
            if (_rainParticle == null)
            {
                SetRainFxToCamera();
            }

            if (_rainParticle == null)
            {
                return;
            }

            int from = (int)_rainParticleEmitModule.rateOverTime.constant;
            StartCoroutine(RainEmitControl(from, emitCount, duration));
        }

        private IEnumerator RainEmitControl(int from, int to, float duration)
        {
            float elapsedTime = 0;
            // A zero duration becomes float.Epsilon so the loop still runs one frame, where the
            // clamped ratio is already 1 and the rate jumps straight to the target.
            if (duration == 0)
            {
                duration = float.Epsilon;
            }
            
            while (elapsedTime < duration )
            {
                elapsedTime += Time.deltaTime;
                // Example: from 0, to 100, duration 2 and frames of 0.5 s give rates 25, 50, 75,
                // 100.
                _rainParticleEmitModule.rateOverTime = new ParticleSystem.MinMaxCurve(Mathf.Lerp(from, to, Mathf.Clamp01(elapsedTime / duration)));
                yield return null;
            }
            
            _rainParticleEmitModule.rateOverTime = new ParticleSystem.MinMaxCurve(to);
        }
    }
}

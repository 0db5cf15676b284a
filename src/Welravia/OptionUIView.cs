/*
 * Drives the in-game options panel: BGM and SFX volume, windowed mode, screen resolution and a
 * screen-sharing flag, each persisted through ObscuredPrefs. Awake finds the child widgets by
 * hierarchy path and fills the resolution list, Bind wires widget events to handlers, and
 * Initialize pushes stored volumes and the sharing flag into the sliders, the toggles and the
 * event bus. Slider changes are turned into decibels and written to the AudioMixer. While the
 * panel is active it is registered with the XBoxController so gamepad input can move focus, nudge
 * sliders and cycle resolutions.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class OptionUIView : OptionUIViewBase
    {
        /// <summary>
        /// Names of exposed parameters on the mixer; SetMixerParameter logs an error when SetFloat
        /// finds no parameter by that name.
        /// </summary>
        private const string _MIXER_PARAM_BGM_VOLUME = "BGMVolumeParam";
        private const string _MIXER_PARAM_SFX_VOLUME = "SFXVolumeParam";

        public UnityEngine.Audio.AudioMixer mixer;

        /// <summary>
        /// The widgets below are found by path under uiContainer in Awake, so renaming or moving
        /// those children in the prefab breaks the lookups.
        /// </summary>
        private Slider _bgmSlider = null;     //BGM시작 지점
        private Toggle _bgmToggle = null;        //BGM토글
        private Slider _sfxSlider = null;    //SFX시작 지점
        private Toggle _sfxToggle = null;        //SFX
        private Toggle _sharingOnOffToggle = null;
        private Button _closeButton = null;
        private Toggle _WindowMode = null;

        public Dropdown _ResolutionDropdown = null;  //해상도드랍박스
        public Text dropDonwLabelText = null;         //DropdownText
        public Text dropDonwItemLabelText = null;     //DropdownItemText

        /// <summary>
        /// Help images highlighted by OnControllDialog when gamepad focus is on the matching
        /// toggle; at most one of the two is left interactable.
        /// </summary>
        public ControlGroup _bgmhelpImg = null;          //BGM슬라이드 비활성시
        public ControlGroup _sfxhelpImg = null;          //SFX슬라이드 비활성시

        protected override void Awake()
        {
            base.Awake();

            _bgmSlider = uiContainer.transform.Find("Panel/PnlBackgroundBox/BGM/Slider").GetComponent<Slider>();
            _bgmToggle = uiContainer.transform.Find("Panel/PnlBackgroundBox/BGM/Toggle").GetComponent<Toggle>();
            _sfxSlider = uiContainer.transform.Find("Panel/PnlBackgroundBox/SFX/Slider").GetComponent<Slider>();
            _sfxToggle = uiContainer.transform.Find("Panel/PnlBackgroundBox/SFX/Toggle").GetComponent<Toggle>();
            _sharingOnOffToggle = uiContainer.transform.Find("Panel/PnlBackgroundBox/Sharing/Toggle").GetComponent<Toggle>();
            _closeButton = uiContainer.transform.Find("Panel/ButtonClose/Button").GetComponent<Button>();
            // The Sharing row is hidden, but its toggle is still bound and initialised so the
            // stored sharing flag is published anyway.
            _sharingOnOffToggle.transform.parent.gameObject.SetActive(false);
            _WindowMode = uiContainer.transform.Find("Panel/PnlBackgroundBox/WINMODE/Toggle").GetComponent<Toggle>();
            // Must run before OnActive, which indexes the dropdown options filled here.
            SetResoultionDropdown();

            _bgmhelpImg.Interactable = false;
            _sfxhelpImg.Interactable = false;
        }

        protected override void OnActive()
        {
            base.OnActive();
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            // Stored index defaults to 0; assigning it can fire the dropdown's change listener,
            // which reapplies the resolution.
            _ResolutionDropdown.value = ObscuredPrefs.GetInt("Key_Resolution", 0);
            _WindowMode.isOn = ObscuredPrefs.GetBool("Key_WindowedMode", true);
            // Updates the caption by hand from the selected option's "WIDTHxHEIGHT" text.
            dropDonwLabelText.text = _ResolutionDropdown.options[_ResolutionDropdown.value].text;
        }

        protected override void OnInactive()
        {
            base.OnInactive();
            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// Gamepad handler registered while the panel is active: focused toggles stand in for their
        /// sliders, and A on the dropdown cycles resolutions. It returns false for every input.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.ChangeFocus)
            {
                GUIRefocus.SetGUIFocus(_bgmToggle.gameObject);
            }
            else if(controllNumber == XBoxControll.RightStickLeft)
            {
                GameObject tg = GUIRefocus.GetGUIFocus();
                if(tg == _bgmToggle.gameObject)
                {
                    // Left lowers the focused channel by 0.01, while right raises it by 0.02.
                    _bgmSlider.value -= 0.01f;
                }
                else if(tg == _sfxToggle.gameObject)
                {
                    _sfxSlider.value -= 0.01f;
                }
            }
            else if(controllNumber == XBoxControll.RightStickRight)
            {
                GameObject tg = GUIRefocus.GetGUIFocus();
                if (tg == _bgmToggle.gameObject)
                {
                    _bgmSlider.value += 0.02f;
                }
                else if (tg == _sfxToggle.gameObject)
                {
                    _sfxSlider.value += 0.02f;
                }
            }
            else if (controllNumber == XBoxControll.RightStickUp)
            {
                GameObject tg = GUIRefocus.GetGUIFocus();
                Debug.Log(tg.name);
            }
            else if (controllNumber == XBoxControll.RightStickDown)
            {
                GameObject tg = GUIRefocus.GetGUIFocus();
                Debug.Log(tg.name);
            }
            else if (controllNumber == XBoxControll.PressAButton)
            {
                GameObject tg = GUIRefocus.GetGUIFocus();
                if (tg == _ResolutionDropdown.gameObject)
                {
                    OnResolutionBtnChanged();
                }
            }
            else
            {
                GameObject tg = GUIRefocus.GetGUIFocus();
                if (tg == _bgmToggle.gameObject)
                {
                    if (_bgmhelpImg.Interactable != true)
                    {
                        _bgmhelpImg.Interactable = true;
                        _sfxhelpImg.Interactable = false;
                    }
                }
                else if(tg == _sfxToggle.gameObject)
                {
                    if (_sfxhelpImg.Interactable != true)
                    {
                        _sfxhelpImg.Interactable = true;
                        _bgmhelpImg.Interactable = false;
                    }
                }
                else
                {
                    if(_bgmhelpImg.Interactable == true)
                    {
                        _bgmhelpImg.Interactable = false;
                    }
                    if(_sfxhelpImg.Interactable == true)
                    {
                        _sfxhelpImg.Interactable = false;
                    }
                }

            }

            return false;
        }

        public override void Bind()
        {
            base.Bind();

            //사운드
            _bgmSlider.BindSliderToHandler(OnBGMSliderValueChanged);
            _sfxSlider.BindSliderToHandler(OnSFXSliderValueChanged);
            _bgmToggle.BindToggleToHandler(OnBGMToggleValueChanged);
            _sfxToggle.BindToggleToHandler(OnSFXToggleValueChanged);
            _sharingOnOffToggle.BindToggleToHandler(OnSharingOnToggleChanged);
            _closeButton.BindButtonToHandler(() =>
            {

                ExecuteClose();
            });

            //윈도우릐 FULL
            _WindowMode.BindToggleToHandler(OnWinModeToggleValueChanged);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Opening the panel is requested through OpenOptionUICommand on the event bus.
            this.OnEvent<OpenOptionUICommand>().Subscribe(_ =>
            {
                ExecuteShow();
            });
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Slider values set here go through the slider handlers bound in Bind, which is how
            // the stored volumes reach the mixer.
            SetSoundSettingsToMixer();
            SetSharingOnOffToToggle();
        }

        /// <summary>
        /// Steps one entry forward and wraps to 0 once the value reaches Count - 1, then applies
        /// and stores the new resolution.
        /// </summary>
        private void OnResolutionBtnChanged()
        {
            _ResolutionDropdown.value += 1;

            if (_ResolutionDropdown.value >= _ResolutionDropdown.options.Count - 1)
            {
                _ResolutionDropdown.value = 0;
            }

            DropdownValueChangedResoultion(_ResolutionDropdown);
        }

        private void OnSharingOnToggleChanged(bool value)
        {
            this.Publish(new SetSharingOnCommand { isSharingOn = value });
            ObscuredPrefs.SetBool("Key_CaptureSharingOn", value);
        }

        private void OnBGMToggleValueChanged(bool enable)
        {
            // Off forces the slider to 0 and locks it; on restores full volume (1.0) rather than
            // the value from before it was switched off.
            _bgmSlider.value = !enable ? 0.0f : 1.0f;
            _bgmSlider.interactable = enable;
        }

        private void OnSFXToggleValueChanged(bool enable)
        {
            _sfxSlider.value = !enable ? 0.0f : 1.0f;
            _sfxSlider.interactable = enable;
        }

        private void OnBGMSliderValueChanged(float value)
        {
            SetMixerParameter(_MIXER_PARAM_BGM_VOLUME, value);
            ObscuredPrefs.SetFloat("Key_BGMVolume", value);
        }

        private void OnSFXSliderValueChanged(float value)
        {
            SetMixerParameter(_MIXER_PARAM_SFX_VOLUME, value);
            ObscuredPrefs.SetFloat("Key_SFXVolume", value);
        }

        /// <summary>
        /// The toggle means windowed, so fullscreen is passed as its negation. The resolution is
        /// reparsed from the selected option's text, split on 'x', such as "1920x1080" giving 1920
        /// and 1080.
        /// </summary>
        private void OnWinModeToggleValueChanged(bool enable)
        {
            _WindowMode.isOn = !enable ? false : true;
            ObscuredPrefs.SetBool("Key_WindowedMode", !enable ? false : true);
            var tmp = _ResolutionDropdown.options[_ResolutionDropdown.value].text.Split('x');
            Screen.SetResolution(int.Parse(tmp[0]), int.Parse(tmp[1]), !enable);
        }

        /// <summary>
        /// Fills the dropdown with roughly 16:9 entries, meaning width/height strictly between 1.7
        /// and 1.8. For example 1920x1080 (1.777) is kept and 1600x1200 (1.333) is dropped. Index 0
        /// is never added by the loop.
        /// </summary>
        private void SetResoultionDropdown()
        {
            _ResolutionDropdown.options.Clear();

            var resolution = Screen.resolutions;

            // Tracks the last added entry, starting at resolution[0], so an entry equal to the
            // previous one is skipped. Screen.resolutions lists the same size once per refresh
            // rate, which would otherwise give repeats.
            Resolution option = resolution[0];


            for (int i = 0; i < resolution.Length; i++)
            {
                var display = resolution[i];
                UnityEngine.Debug.Log(display.width + "x" + display.height);
                var op = new Dropdown.OptionData();
                op.text = display.width.ToString() + "x" + display.height.ToString();

                var ratio = (float)display.width / (float)display.height;

                if (ratio > 1.7f && ratio < 1.8 && i != 0)
                {
                    if (display.width != option.width || display.height != option.height)
                    {
                        option = display;
                        _ResolutionDropdown.options.Add(op);
                    }
                }
            }

            // With no 16:9 match the list falls back to a single entry, which is the first
            // resolution unless one was added.
            if (_ResolutionDropdown.options.Count == 0)
            {
                _ResolutionDropdown.options.Add(new Dropdown.OptionData(option.width.ToString() + "x" + option.height.ToString()));
            }

            _ResolutionDropdown.onValueChanged.AddListener(delegate (int a)
            {
                DropdownValueChangedResoultion(_ResolutionDropdown);
            });
        }

        /// <summary>
        /// Reads the selected "WIDTHxHEIGHT" text, stores the index, and applies it with fullscreen
        /// unless the window-mode toggle is on.
        /// </summary>
        private void DropdownValueChangedResoultion(Dropdown change)
        {
            string[] vs = _ResolutionDropdown.options[change.value].text.Split('x');
            ObscuredPrefs.SetInt("Key_Resolution", _ResolutionDropdown.value);
            UnityEngine.Debug.Log("win mode= "+ _WindowMode.isOn);
            Screen.SetResolution(int.Parse(vs[0]), int.Parse(vs[1]), !_WindowMode.isOn);
        }

        /// <summary>
        /// Maps a linear slider value to mixer decibels. The value is clamped to 0..10 and its
        /// fourth root is taken, then dB = -80 + root * 80. So 0 gives -80 dB (silent), 0.0625
        /// gives root 0.5 and -40 dB, 1 gives 0 dB, and 10 gives about +62 dB.
        /// </summary>
        private void SetMixerParameter(string channelName, float value)
        {
            float useValue = Mathf.Clamp(value, 0.0f, 10.0f);

            useValue = Mathf.Sqrt(Mathf.Sqrt(useValue));

            float dB = -80.0f + (useValue * 80.0f);

            bool result = mixer.SetFloat(channelName, dB);

            if (result == false)
            {
                Debug.LogError("no such channalName or parameter controlled by other side");
            }
        }

        private void SetSoundSettingsToMixer()
        {
            // Both volumes default to 1.0, which is 0 dB in SetMixerParameter.
            float bgmValue = ObscuredPrefs.GetFloat("Key_BGMVolume", 1.0f);
            float sfxValue = ObscuredPrefs.GetFloat("Key_SFXVolume", 1.0f);

            _bgmSlider.value = bgmValue;
            _sfxSlider.value = sfxValue;

            // A stored zero also switches its toggle off, so the slider comes back locked at 0.
            if (bgmValue <= 0.0f)
            {
                _bgmToggle.isOn = false;
            }

            if (sfxValue <= 0.0f)
            {
                _sfxToggle.isOn = false;
            }
        }

        /// <summary>
        /// Publishes the stored sharing flag (default on) so listeners learn it without the toggle
        /// being touched.
        /// </summary>
        private void SetSharingOnOffToToggle()
        {
            var isOn = ObscuredPrefs.GetBool("Key_CaptureSharingOn", true);
            this.Publish(new SetSharingOnCommand { isSharingOn = isOn });
            _sharingOnOffToggle.isOn = isOn;
        }
    }
}

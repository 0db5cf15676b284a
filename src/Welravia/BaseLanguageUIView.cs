namespace Welravia
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using TMPro;
    using UniRx;
    using CodeStage.AntiCheat.ObscuredTypes;    
    using PixelCrushers.DialogueSystem;
using uFrame.MVVM.Views;
using uFrame.MVVM.Bindings;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using System;


    public class BaseLanguageUIView : BaseLanguageUIViewBase {
        
        private TextMeshProUGUI _textCloseButton;
        
        private Toggle _toggleKorean;
        
        private Toggle _toggleEnglish;
        
        private Toggle _toggleJapanese;
        
        private Toggle _toggleChineseSimplified;
        
        private Toggle _toggleChineseTraditional;
        
        private Toggle _toggleGerman;
        
        private Toggle _toggleFrench;
        
        private Toggle _toggleSpanish;
        
        private Toggle _toggleItalian;
        
        private Toggle _toggleRussian;
        
        private Button _closeButton;
        
        protected override void Awake() {
            base.Awake();
            var _PnlBackground = this.uiContainer.transform.Find("PnlBackground");
            var _ToggleGroupLanguage = _PnlBackground.Find("ToggleGroupLanguage");
            this._toggleKorean = _ToggleGroupLanguage.Find("ToggleKorean").GetComponent<Toggle>();
            this._toggleEnglish = _ToggleGroupLanguage.Find("ToggleEnglish").GetComponent<Toggle>();
            this._toggleJapanese = _ToggleGroupLanguage.Find("ToggleJapanese").GetComponent<Toggle>();
            this._toggleChineseSimplified = _ToggleGroupLanguage.Find("ToggleChineseSimplified").GetComponent<Toggle>();
            this._toggleChineseTraditional = _ToggleGroupLanguage.Find("ToggleChineseTraditional").GetComponent<Toggle>();
            this._toggleGerman = _ToggleGroupLanguage.Find("ToggleGerman").GetComponent<Toggle>();
            this._toggleFrench = _ToggleGroupLanguage.Find("ToggleFrench").GetComponent<Toggle>();
            this._toggleSpanish = _ToggleGroupLanguage.Find("ToggleSpanish").GetComponent<Toggle>();
            this._toggleItalian = _ToggleGroupLanguage.Find("ToggleItalian").GetComponent<Toggle>();
            this._toggleRussian = _ToggleGroupLanguage.Find("ToggleRussian").GetComponent<Toggle>();
            this._closeButton = _PnlBackground.Find("ButtonClose").GetComponent<Button>();
        }

        /// <summary>
        /// Generated Code. This method is called by the View when initializing.
        /// </summary>
        public override void Bind() {
            base.Bind();
            this.BindToggleToHandler(this._toggleKorean, this.OnKoreanToggleSelected);
            this.BindToggleToHandler(this._toggleEnglish, this.OnEnglishToggleSelected);
            this.BindToggleToHandler(this._toggleJapanese, this.OnJapaneseToggleSelected);
            this.BindToggleToHandler(this._toggleChineseSimplified, this.OnChineseSimplifiedToggleSelected);
            this.BindToggleToHandler(this._toggleChineseTraditional, this.OnChineseTraditionalToggleSelected);
            this.BindToggleToHandler(this._toggleGerman, this.OnGermanToggleSelected);
            this.BindToggleToHandler(this._toggleFrench, this.OnFrenchToggleSelected);
            this.BindToggleToHandler(this._toggleSpanish, this.OnSpanishToggleSelected);
            this.BindToggleToHandler(this._toggleItalian, this.OnItalianToggleSelected);
            this.BindToggleToHandler(this._toggleRussian, this.OnRussianToggleSelected);
            this.BindButtonToHandler(this._closeButton, () => {
                 BaseLanguageUI.ExecuteClose(); 
            }); 
        }
        
        /// <summary>
        /// Called when the View is initialized (either after being activate for the first time)
        /// </summary>
        protected override void Initialize() {
            base.Initialize();
            base.BaseLanguageUI.PopupType = PopupType.OnScreen;
        }
        
        protected override void SubscribeEvent() {
            base.SubscribeEvent();
            this.OnEvent<OpenLanguageUICommand>().Subscribe((_) => {
                 BaseLanguageUI.ExecuteShow(); 
            }).DisposeWith(this);
        }

        /// <summary>
        /// Called when the View is activated.
        /// </summary>
        protected override void OnActive() {
            base.OnActive();
            this.SetCurrentToggle();
            #if UNITY_STANDALONE || UNITY_EDITOR || UNITY_WSA 
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);   
            #endif
        }

        /// <summary>
        /// Called when the View is deactivated.
        /// </summary>
        protected override void OnInactive() {
            base.OnInactive();
            #if UNITY_STANDALONE || UNITY_EDITOR || UNITY_WSA 
            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);   
            }   
            #endif
        }

        private bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.ChangeFocus)
            {
                GUIRefocus.SetGUIFocus(_toggleEnglish.gameObject);
            }
            return false;
        }
        
        private void SetCurrentToggle()
        {
            string language = Localization.Language;
            switch (language)
            {
                case "kr":
                case "ko":
                    _toggleKorean.isOn = true;
                    break;
                case "en":
                    _toggleEnglish.isOn = true;
                    break;
                case "ja":
                    _toggleJapanese.isOn = true;
                    break;
                case "zhchs":
                    _toggleChineseSimplified.isOn = true;
                    break;
                case "zhcht":
                    _toggleChineseTraditional.isOn = true;
                    break;
                
                case "de":
                    _toggleGerman.isOn = true;
                    break;
                case "fr":
                    _toggleFrench.isOn = true;
                    break;
                case "es":
                    _toggleSpanish.isOn = true;
                    break;
                case "it":
                    _toggleItalian.isOn = true;
                    break;
                case "ru":
                    _toggleRussian.isOn = true;
                    break;
                
            }
        }
        
        private void OnKoreanToggleSelected(bool active)
        {
            Debug.Log($"[OnKoreanToggleSelected] {active}");
            if ("kr".Equals(Localization.Language) || "ko".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "ko";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
        }

        private void OnEnglishToggleSelected(bool active)
        {
            Debug.Log($"[OnEnglishToggleSelected] {active}");
            if ("en".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "en";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
        }

        private void OnJapaneseToggleSelected(bool active)
        {
            Debug.Log($"[OnJapaneseToggleSelected] {active}");
            if ("ja".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "ja";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
        }
        
        private void OnChineseSimplifiedToggleSelected(bool active)
        {
            Debug.Log($"[OnChineseSimplifiedToggleSelected] {active}");
            if ("zhchs".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "zhchs";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
        }
        
        private void OnChineseTraditionalToggleSelected(bool active)
        {
            Debug.Log($"[OnChineseTraditionalToggleSelected] {active}");
            if ("zhcht".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "zhcht";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
        }
        
        private void OnGermanToggleSelected(bool active)
        {
            Debug.Log($"[OnGermanToggleSelected] {active}");
            if ("de".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "de";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
        }
        
        private void OnFrenchToggleSelected(bool active)
        {
            Debug.Log($"[OnFrenchToggleSelected] {active}");
            if ("fr".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "fr";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
        }
        
        private void OnSpanishToggleSelected(bool active)
        {
            Debug.Log($"[OnSpanishToggleSelected] {active}");
            if ("es".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "es";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
        }
        
        private void OnItalianToggleSelected(bool active)
        {
            Debug.Log($"[OnItalianToggleSelected] {active}");
            if ("it".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "it";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
        }

        private void OnRussianToggleSelected(bool active)
        {
            Debug.Log($"[OnRussianToggleSelected] {active}");
            if ("ru".Equals(Localization.Language))
            {
                return;
            }
            Localization.Language = "ru";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            this.Publish(new LanguageChangedEvent() {Language = Localization.Language});
            
        }
    }
}

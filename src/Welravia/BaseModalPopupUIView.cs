namespace Welravia
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using UniRx;
    using TMPro;    
    using DG.Tweening;
    using GameDataEditor;
using uFrame.MVVM.Views;
using uFrame.MVVM.Bindings;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;


    public class BaseModalPopupUIView : BaseModalPopupUIViewBase {
        
        private VerticalLayoutGroup _vertialLayoutGroup;
        
        private Transform _headerPanel;
        
        private Transform _header;
        
        private TextMeshProUGUI _headerText;
        
        private GameObject _backgroundPanel;
        
        private GameObject _lockImageGameObject;
        
        private GameObject _teatimeImageGameObject;
        
        private TextMeshProUGUI _descriptionText;
        
        private TextMeshProUGUI _footer1Text;
        
        private TextMeshProUGUI _footer2Text;
        
        private Button _button1;
        
        private Button _button2;
        
        private Button _button3;
        
        private TextMeshProUGUI _button1Text;
        
        private TextMeshProUGUI _button2Text;
        
        private TextMeshProUGUI _button3Text;
        
        protected override void Awake() {
            base.Awake();
            this._backgroundPanel = this.uiContainer.transform.Find("PanelPopupUI").gameObject;
            this._vertialLayoutGroup = this._backgroundPanel.GetComponent<VerticalLayoutGroup>();
            this._headerPanel = this._backgroundPanel.transform.Find("PanelHeader");
            this._header = this._headerPanel.transform.Find("Header");
            this._headerText = _header.Find("Text").GetComponent<TextMeshProUGUI>();
            this._lockImageGameObject = this._backgroundPanel.transform.Find("Decos/ImageLock").gameObject;
            this._teatimeImageGameObject = this._backgroundPanel.transform.Find("Decos/ImageTeatime").gameObject;
            this._descriptionText = this._backgroundPanel.transform.Find("Description/Text").GetComponent<TextMeshProUGUI>();
            this._footer1Text = this._backgroundPanel.transform.Find("TextFooter1").GetComponent<TextMeshProUGUI>();
            this._footer2Text = this._backgroundPanel.transform.Find("TextFooter2").GetComponent<TextMeshProUGUI>();
            this._button1 = this._backgroundPanel.transform.Find("PanelButton/ButtonButton1").GetComponent<Button>();
            this._button2 = this._backgroundPanel.transform.Find("PanelButton/ButtonButton2").GetComponent<Button>();
            this._button3 = this._backgroundPanel.transform.Find("PanelButton/ButtonButton3").GetComponent<Button>();
            this._button1Text = this._button1.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            this._button2Text = this._button2.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            this._button3Text = this._button3.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        }
        
        protected override void OnActive() {
            base.OnActive();
#if UNITY_STANDALONE || UNITY_EDITOR || UNITY_WSA
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
#endif
        }

        protected override void OnInactive()
        {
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
                GUIRefocus.SetGUIFocus(_button1.gameObject);
            }

            return false;
        }
        
        protected override void Initialize() {
            base.Initialize();
            base.BaseModalPopupUI.PopupType = PopupType.OnScreen;
        }
        
        protected override void SubscribeEvent() {
            base.SubscribeEvent();
            this.OnEvent<ShowModalPopupCommand>().Subscribe((a) => {
                ShowModalPopup(a); 
            }).DisposeWith(this);
            
            this.OnEvent<ShowPredefinedPopupCommand>().Subscribe(ShowPredefinedPopup).DisposeWith(this);
            
            this.OnEvent<CloseModalPopupCommand>().Subscribe((_) =>
            {
                ExecuteClose();
            }).DisposeWith(this);
        }

        public void ShowModalPopup(ShowModalPopupCommand command)
        {
            SetHeader(command);
            SetDescription(command);
            SetFooter(command);
            SetButton(command);
            ExecuteShow();
        }

        private void SetHeader(ShowModalPopupCommand command)
        {
            if (command.ModalPopupType == ModalPopupType.Notification)
            {
                _headerPanel.gameObject.SetActive(false);
            }
            else
            {
                _headerPanel.gameObject.SetActive(true);
                _headerText.text = command.Header;
            }

            SetDecoImage(command);
        }

        private void SetDecoImage(ShowModalPopupCommand command)
        {
            _lockImageGameObject.SetActive(command.ModalPopupType == ModalPopupType.Unlock);
            _teatimeImageGameObject.SetActive(command.ModalPopupType == ModalPopupType.Teatime);
        }
        
        private void SetDescription(ShowModalPopupCommand command)
        {
            _descriptionText.text = command.Description;
            switch (command.DescAlignmentType)
            {
                case AlignmentType.Left:
                    _descriptionText.alignment = TextAlignmentOptions.TopLeft;
                    break;
                case AlignmentType.Right:
                    _descriptionText.alignment = TextAlignmentOptions.TopRight;
                    break;
                case AlignmentType.Center:
                    _descriptionText.alignment = TextAlignmentOptions.Top;
                    break;
                default:
                    _descriptionText.alignment = TextAlignmentOptions.Top;
                    break;
            }
            
            if(command.Margins != Vector4.zero)
            {
                _descriptionText.margin = command.Margins;
            }
        }
        
        private void SetFooter(ShowModalPopupCommand command)
        {
            if (string.IsNullOrEmpty(command.Footer1))
            {
                _footer1Text.gameObject.SetActive(false);
            }
            else
            {
                _footer1Text.text = command.Footer1;
                _footer1Text.gameObject.SetActive(true);
                switch (command.Footer1AlignmentType)
                {
                    case AlignmentType.Left:
                        _footer1Text.alignment = TextAlignmentOptions.TopLeft;
                        break;
                    case AlignmentType.Right:
                        _footer1Text.alignment = TextAlignmentOptions.TopRight;
                        break;
                    case AlignmentType.Center:
                        _footer1Text.alignment = TextAlignmentOptions.Top;
                        break;
                    default:
                        _footer1Text.alignment = TextAlignmentOptions.Top;
                        break;
                }
            }
            
            if (string.IsNullOrEmpty(command.Footer2))
            {
                _footer2Text.gameObject.SetActive(false);
            }
            else
            {
                _footer2Text.text = command.Footer2;
                _footer2Text.gameObject.SetActive(true);
                switch (command.Footer2AlignmentType)
                {
                    case AlignmentType.Left:
                        _footer2Text.alignment = TextAlignmentOptions.TopLeft;
                        break;
                    case AlignmentType.Right:
                        _footer2Text.alignment = TextAlignmentOptions.TopRight;
                        break;
                    case AlignmentType.Center:
                        _footer2Text.alignment = TextAlignmentOptions.Top;
                        break;
                    default:
                        _footer2Text.alignment = TextAlignmentOptions.Top;
                        break;
                }
            }
        }
        
        private void SetButton(ShowModalPopupCommand command)
        {
            if (string.IsNullOrEmpty(command.Button1Description))
            {
                _button1.gameObject.SetActive(false);
            }
            else
            {
                _button1Text.text = command.Button1Description;
                SetButtonCallback(_button1, command.Button1Callback);
            }
            
            if (string.IsNullOrEmpty(command.Button2Description))
            {
                _button2.gameObject.SetActive(false);
            }
            else
            {
                _button2Text.text = command.Button2Description;
                SetButtonCallback(_button2, command.Button2Callback);
            }
            
            if (string.IsNullOrEmpty(command.Button3Description))
            {
                _button3.gameObject.SetActive(false);
            }
            else
            {
                _button3Text.text = command.Button3Description;
                SetButtonCallback(_button3, command.Button3Callback);
                _button3.interactable = !command.ForceYes;
            }

            var navigation = _button1.navigation;
            if(_button2.gameObject.activeSelf)
                navigation.selectOnRight = _button2;
            else
                navigation.selectOnRight = null;
            _button1.navigation = navigation;

            navigation = _button2.navigation;
            if(_button3.gameObject.activeSelf)
                navigation.selectOnRight = _button3;
            else
                navigation.selectOnRight = null;
            _button2.navigation = navigation;
        }

        private void SetButtonCallback(Button button, UnityAction callback)
        {
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(ExecuteClose);
            if (callback != null)
            {
                button.onClick.AddListener(callback);
            }

            button.gameObject.SetActive(true);
        }
        
        private void DisableDecoImages()
        {
            _lockImageGameObject.gameObject.SetActive(false);
            _teatimeImageGameObject.gameObject.SetActive(false);
        }

        private void ShowPredefinedPopup(ShowPredefinedPopupCommand command)
        {
            DisableDecoImages();
            
            if (command.PredefinedPopupType == PredefinedPopupType.ShortageOfCurrency)
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_NotEnoughCrowns), Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_NotEnoughCrowns_Description),
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Move),
                    Button1Callback = () =>
                    {
                        this.Publish<OpenIAPShopCommand>();
                    },
                    Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
                });
            }
            else if (command.PredefinedPopupType == PredefinedPopupType.Notification)
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Notification),
                    Description = command.Description,
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                });
            }
            else if (command.PredefinedPopupType == PredefinedPopupType.Warning)
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Warning),
                    Description = command.Description,
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                });
            }
            else if (command.PredefinedPopupType == PredefinedPopupType.QuitGame)
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame),
                    Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame_Description),
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame),
                    Button1Callback = OnQuit,
                    Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Cancel),
                });
            }
        }

        private void OnQuit()
        {
            ExtraLogicManager.instance.QuitApp();   
        }
        
        public enum PopupState : int {
            None,
            Show,
            Yes,
            No
        }        
    }
}

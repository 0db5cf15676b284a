using DG.Tweening;
using System;
using GameDataEditor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Welravia;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;
using uFrame.MVVM.Bindings;
using UniRx;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class ChapterSceneRootView : ChapterSceneRootViewBase
    {
        /// <summary>
        /// All values are in seconds. Unskipped, the sequence runs 2 fade-in + 1 stand-by + 2
        /// header fade-in + 2.5 shown + 2 fade-out = 9.5 s before it ends.
        /// </summary>
        private float _timeShowChapterHeader = 2.5f;
        private float _timeFadeInChapterHeader = 2f;
        private float _timeFadeOutChapterHeader = 2f;
        private float _timeStandByChapterDirection = 1f;

        private Transform _trChapterUIPanel;

        private Image _chapterBackgroundImage;

        private Transform _trChapterHeaderPanel;
        private TextMeshProUGUI _textChapterNum;
        private TextMeshProUGUI _textChapterName;
        private CanvasGroup _canvasGroupChapterHeader;

        private Button _btnSkip;

        private ChapterScene _chapterScene;

        // The chapter direction playing: null before it starts and once it has ended.
        private GDEGame_ChapterDirectionData _gdeData;

        private void Awake()
        {
            _trChapterUIPanel = transform.Find("PnlChapterUI");
            _chapterBackgroundImage = _trChapterUIPanel.GetComponent<Image>();
            _chapterBackgroundImage.color = Color.black;

            _trChapterHeaderPanel = _trChapterUIPanel.Find("PnlChapterHeader");
            _canvasGroupChapterHeader = _trChapterHeaderPanel.GetComponent<CanvasGroup>();
            _textChapterNum = _trChapterHeaderPanel.Find("TextChapterNum").GetComponent<TextMeshProUGUI>();
            _textChapterName = _trChapterHeaderPanel.Find("TextChapterName").GetComponent<TextMeshProUGUI>();

            _chapterScene = ParentScene as ChapterScene;

            _btnSkip = _trChapterUIPanel.Find("BtnSkip").GetComponent<Button>();
        }
        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_btnSkip, OnSkipClicked);

            // Only loads of a scene named "ChapterScene" start the direction, and each such load
            // starts another run.
            this.OnEvent<SceneLoaderEvent>().Where(a => a.State == SceneState.Loaded && string.Equals(a.SceneRoot.Name, "ChapterScene"))
                .Subscribe(_ =>
                {
                    StartCoroutine(StartChapterDirection());
                }).DisposeWith(this);
        }

        IEnumerator StartChapterDirection()
        {
            Debug.Log("[StartChapterDirection]");

            // Throws a NullReferenceException if no object carries the tag or it has no
            // ChapterScene component.
            string gdeChapterDirectionKey = GameObject.FindWithTag("ChapterScene").GetComponent<ChapterScene>().Settings.gdeChapterDirectionKey;
            Debug.Log("gdeChapterDirectionKey : " + gdeChapterDirectionKey);

            GDEGame_ChapterDirectionData gdeData = new GDEGame_ChapterDirectionData(gdeChapterDirectionKey);
            // Kept in a field so the skip button can end the direction while the fades are still
            // running.
            _gdeData = gdeData;
            
            _textChapterNum.text = ResourceManager.GetLocalizedText(gdeData.chapterNumLocalKey);
            _textChapterName.text = ResourceManager.GetLocalizedText(gdeData.chapterNameLocalKey);

            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeInByColor(_chapterBackgroundImage, _timeFadeInChapterHeader));
            yield return new WaitForSeconds(_timeStandByChapterDirection);

            yield return StartCoroutine(ShowChapterHeader());

            // Null here means the skip already ended the direction, so the end steps do not run a
            // second time.
            if (_gdeData != null)
                EndChapterDirection();
        }

        // Ends the chapter direction once, with its chapter: when it is skipped, or at the end of its header.
        void EndChapterDirection()
        {
            // Cleared first; both callers check it, so the end steps run at most once per
            // direction.
            var gdeData = _gdeData;
            _gdeData = null;

            // CheckAndUnlockAchievement reads "Chapter" back from Lua, so this must be set before
            // that call.
            DialogueLua.SetVariable("Chapter", gdeData.chapterNum);
            DialogueLua.SetVariable("IsChapterChanged", false);

            if (gdeData.chapterNum == 2)
            {
                // The flag is stored only by the popup's button. Until the player presses it, the
                // warning is queued again each time a direction with chapterNum 2 ends.
                if (!ObscuredPrefs.GetBool("Key_Chapter3StreamingWarning", false))
                {
                    var normalStatusActionInfo = new NormalStatusActionInfo()
                     {
                         NormalStatusActionType = NormalStatusActionType.Tutorial,
                         Action = () =>
                         {
                             this.Publish(new ShowModalPopupCommand()
                             {
                                 Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_StreamerWarning),
                                 Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_DontStreamingFromNowOn),
                                 Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                                 Button1Callback = () =>
                                 {
                                     ObscuredPrefs.SetBool("Key_Chapter3StreamingWarning", true);
                                 },
                             }); 
                         },
                     };

                    this.Publish(new AddActionToNormalStatusActionCommand() { NormalStatusActionInfo = normalStatusActionInfo });
                }
            }

            CheckAndUnlockAchievement();

            // Published last, so a listener reading the Lua "Chapter" variable sees the new value.
            this.Publish(new ChapterDirectionEndEvent()
                        {
                            Chapter = gdeData.chapterNum,
                        });

            Debug.Log("ChapterDirection End");
        }

        IEnumerator ShowChapterHeader()
        {
            Debug.Log("[ShowChapterHeader]");

            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeIn(_canvasGroupChapterHeader, _timeFadeInChapterHeader));

            yield return new WaitForSeconds(_timeShowChapterHeader);

            // Not awaited: the background fades out alongside the header fade-out, which has the
            // same length.
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOutByColor(_chapterBackgroundImage, _timeFadeOutChapterHeader));

            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOut(_canvasGroupChapterHeader, _timeFadeOutChapterHeader));

            Debug.Log("ShowChapterHeader End");
        }

        void OnSkipClicked()
        {
            // Ignored outside a running direction, so a late click cannot end it twice.
            if (_gdeData == null)
                return;

            DialogueLua.SetVariable("IsChapterChanged", false);
            EndChapterDirection();
        }


        void CheckAndUnlockAchievement()
        {
            // Chapter values 1 to 4 unlock the achievement of the next chapter; for example, 2
            // unlocks "ChapterThree". Any other value unlocks nothing.
            if (DialogueLua.GetVariable("Chapter").AsInt == 1)
            {
                this.Publish(new UnlockWelraviaAchievementCommand() { AchievementName = "ChapterTwo" });
            }
            else if (DialogueLua.GetVariable("Chapter").AsInt == 2)
            {
                this.Publish(new UnlockWelraviaAchievementCommand() { AchievementName = "ChapterThree" });
            }
            else if (DialogueLua.GetVariable("Chapter").AsInt == 3)
            {
                this.Publish(new UnlockWelraviaAchievementCommand() { AchievementName = "ChapterFour" });
            }
            else if (DialogueLua.GetVariable("Chapter").AsInt == 4)
            {
                this.Publish(new UnlockWelraviaAchievementCommand() { AchievementName = "ChapterFive" });
            }
        }
    }
}

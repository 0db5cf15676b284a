/*
 * Builds a panel of social-platform reward buttons, each granting a one-time silver reward the
 * first time it is clicked. Initialize wires each named child button under uiContainer to an
 * SNSReward holder, which reads the silver amount from game data and attaches a click handler.
 * Each handler opens a language-dependent page and, if EncryptedStorage has no record of that
 * product being received, records the reward and hides the button's tag. Language changes re-run
 * the platform visibility check, so one set of buttons shows for "zhchs" and another for every
 * other language.
 */
using System;
using PixelCrushers.DialogueSystem;
using GameDataEditor;
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using uFrame.Kernel;

namespace Welravia {
    public class SNSRewardUIView : SNSRewardUIViewBase {
        /// <summary>
        /// Product ID strings for the non-repeatable rewards. The click handlers and
        /// SetSNSRewardLabelActive pass string literals with these same values to EncryptedStorage
        /// rather than referencing the constants, so an edit here must be matched there.
        /// </summary>
        public static class RewardProductIDs {
            public const string PRODUCT_ID_REWARD_NAVERCOMMUNITY_SIGN = "Reward_NaverCafeSign";
            public const string PRODUCT_ID_REWARD_FACEBOOK_LIKE = "Reward_FacebookLike";
            public const string PRODUCT_ID_REWARD_TWITTER_FOLLOW = "Reward_TwitterFollow";
            public const string PRODUCT_ID_REWARD_YOUTUBE_SUBSCRIPTION = "Reward_YoutubeSubscription";
            public const string PRODUCT_ID_REWARD_INSTAGRAM_FOLLOW = "Reward_InstagramFollow";
            public const string PRODUCT_ID_REWARD_TAPTAP_SIGN = "Reward_TapTapSign";
            public const string PRODUCT_ID_REWARD_SINA_SIGN = "Reward_SinaSign";
        }

        /// <summary>
        /// Holds the UI pieces of one reward button and binds its click action. One instance exists
        /// per platform and lives as long as the view.
        /// </summary>
        public class SNSReward{
            public GameObject go;
            public Button button;
            public Transform rewardTag;
            public TextMeshProUGUI textReward;
            public UnityAction buttonAction;

            /// <summary>
            /// Expects go to carry a Button and a child "ImageRewardTag" that has a child "Text"
            /// with a TextMeshProUGUI. Transform.Find returns null for a missing child, so a
            /// missing tag makes the rewardTag.Find call throw and stops the build at that button.
            /// </summary>
            public SNSReward(string gdeKey,GameObject go, UnityAction buttonAction){
                UnityEngine.Debug.Log("gdekey : " + gdeKey);
                this.go = go;
                this.button = go.GetComponent<Button>();
                this.rewardTag = go.transform.Find("ImageRewardTag");
                this.textReward = rewardTag.Find("Text").GetComponent<TextMeshProUGUI>();
                // The label amount comes from the game-data entry named by gdeKey. This key is
                // separate from the product ID string the handlers give to EncryptedStorage.
                GDEGame_NonRepeatableRewardProductData nonRepeatableRewardProductData = new GDEGame_NonRepeatableRewardProductData(gdeKey);
                // Produces a TextMeshPro sprite tag followed by the amount, so an amount of 50
                // displays as the silver icon and "+50".
                textReward.text = ("<sprite name=\"Silver\">+" + nonRepeatableRewardProductData.rewardSilverCrown);
                // The listener is added once per construction. Building the same button twice
                // would stack handlers and run each click more than once.
                this.button.onClick.AddListener(buttonAction);
            }
        }
        /// <summary>
        /// Filled by BuildSNSReward. Every other method dereferences these fields without null
        /// checks, so they must be built before any of them runs.
        /// </summary>
        SNSReward _naver;
        SNSReward _facebook;
        SNSReward _twitter;
        SNSReward _youtube;
        SNSReward _instagram;
        SNSReward _taptap;
        SNSReward _sina;

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Show and hide are driven only by kernel events. ExecuteShow and ExecuteClose come
            // from the base view, and DisposeWith ties each subscription to this view's lifetime.
            OnEvent<ShowSNSRewardCommand>().Subscribe(_ => { ExecuteShow(); }).DisposeWith(this);
            OnEvent<HideSNSRewardCommand>().Subscribe(_ => { ExecuteClose(); }).DisposeWith(this);
            // Re-applies platform visibility when the language changes. Tag visibility is not
            // recomputed here, because it depends on stored claims, not on language.
            OnEvent<LanguageChangedEvent>().Subscribe(_ => { SetSNSPlatform(); }).DisposeWith(this);
        }
        /// <summary>
        /// The order matters: both later calls read the SNSReward fields that BuildSNSReward
        /// creates.
        /// </summary>
        protected override void Initialize()
        {
            BuildSNSReward();
            SetSNSRewardLabelActive();
            SetSNSPlatform();
        }
        void BuildSNSReward()
        {
            _naver = new SNSReward(GDEItemKeys.Game_NonRepeatableRewardProduct_NR_Reward_NavercafeSign,uiContainer.transform.Find("ButtonCommunity").gameObject, OnNaverCommunityButtonClicked);
            _facebook = new SNSReward(GDEItemKeys.Game_NonRepeatableRewardProduct_NR_Reward_FacebookLike, uiContainer.transform.Find("ButtonFacebook").gameObject, OnFacebookButtonClicked);
            _twitter = new SNSReward(GDEItemKeys.Game_NonRepeatableRewardProduct_NR_Reward_TwitterFollow, uiContainer.transform.Find("ButtonTwitter").gameObject, OnTwitterButtonClicked);
            _youtube = new SNSReward(GDEItemKeys.Game_NonRepeatableRewardProduct_NR_Reward_YoutubeSubscription, uiContainer.transform.Find("ButtonYoutube").gameObject, OnYoutubeButtonClicked);
            _instagram = new SNSReward(GDEItemKeys.Game_NonRepeatableRewardProduct_NR_Reward_InstagramFollow, uiContainer.transform.Find("ButtonInstagram").gameObject, OnInstagramButtonClicked);
            _taptap = new SNSReward(GDEItemKeys.Game_NonRepeatableRewardProduct_NR_Reward_TapTapSign, uiContainer.transform.Find("ButtonTapTap").gameObject, OnTapTapButtonClicked);
            _sina = new SNSReward(GDEItemKeys.Game_NonRepeatableRewardProduct_NR_Reward_SinaSign, uiContainer.transform.Find("ButtonSina").gameObject, OnSinaButtonClicked);
        }
        /// <summary>
        /// Exactly one group is visible at a time. With Localization.Language equal to "zhchs",
        /// only TapTap and Sina are active. With any other value, including "ko" or "en", only the
        /// other five are active.
        /// </summary>
        void SetSNSPlatform()
        {
            _naver.button.gameObject.SetActive(Localization.Language != "zhchs");
            _facebook.button.gameObject.SetActive(Localization.Language != "zhchs");
            _twitter.button.gameObject.SetActive(Localization.Language != "zhchs");
            _youtube.button.gameObject.SetActive(Localization.Language != "zhchs");
            _instagram.button.gameObject.SetActive(Localization.Language != "zhchs");
            _taptap.button.gameObject.SetActive(Localization.Language == "zhchs");
            _sina.button.gameObject.SetActive(Localization.Language == "zhchs");
        }

        /// <summary>
        /// A tag shows only while its reward is unclaimed, so on a fresh save all seven tags are
        /// on. Tags for buttons hidden by SetSNSPlatform are still set, but they stay out of sight
        /// with their button.
        /// </summary>
        void SetSNSRewardLabelActive()
        {
            _naver.rewardTag.gameObject.SetActive(!EncryptedStorage.DidReceiveNRRewardProduct("Reward_NaverCafeSign"));
            _facebook.rewardTag.gameObject.SetActive(!EncryptedStorage.DidReceiveNRRewardProduct("Reward_FacebookLike"));
            _youtube.rewardTag.gameObject.SetActive(!EncryptedStorage.DidReceiveNRRewardProduct("Reward_YoutubeSubscription"));
            _twitter.rewardTag.gameObject.SetActive(!EncryptedStorage.DidReceiveNRRewardProduct("Reward_TwitterFollow"));
            _instagram.rewardTag.gameObject.SetActive(!EncryptedStorage.DidReceiveNRRewardProduct("Reward_InstagramFollow"));
            _taptap.rewardTag.gameObject.SetActive(!EncryptedStorage.DidReceiveNRRewardProduct("Reward_TapTapSign"));
            _sina.rewardTag.gameObject.SetActive(!EncryptedStorage.DidReceiveNRRewardProduct("Reward_SinaSign"));
        }

        /// <summary>
        /// All seven handlers follow one pattern: open a page chosen by language, then grant the
        /// reward only if it is unclaimed. A second click still opens the page but grants nothing.
        /// </summary>
        void OnNaverCommunityButtonClicked()
        {
            UnityEngine.Debug.Log("OnNaverCommunityButtonClicked");
            // "kr" and "ko" share one page. "en" and any language without its own case, such as
            // "zhchs", fall through to the same default page.
            switch (Localization.Language)
            {
                case "kr":
                case "ko":
                    Application.OpenURL("http://cafe.example/studio");
                    break;
                case "en":
                    Application.OpenURL("https://plug.example/studio/1001");
                    break;
                case "ja":
                    Application.OpenURL("https://plug.example/studio/1002");
                    break;
                case "zhcht":
                    Application.OpenURL("https://plug.example/studio/1003");
                    break;
                default:
                    Application.OpenURL("https://plug.example/studio/1001");
                    break;
            }
            // Checking the stored flag first makes the reward non-repeatable. The tag is hidden
            // right after the claim so the panel matches storage without calling
            // SetSNSRewardLabelActive again.
            if (EncryptedStorage.DidReceiveNRRewardProduct("Reward_NaverCafeSign") == false)
            {
                EncryptedStorage.ReceiveNonRepeatableProductReward(EncryptedStorage.CurrencyType.SILVER, "Reward_NaverCafeSign");
                _naver.rewardTag.gameObject.SetActive(false);
            }
        }


        void OnFacebookButtonClicked()
        {
            UnityEngine.Debug.Log("OnFacebookButtonClicked");
            // Only "kr" and "ko" get the first page, and every other language gets the second.
            switch (Localization.Language)
            {
                case "kr":
                case "ko":
                    Application.OpenURL("https://facebook.example/studio/");
                    break;
                default:
                    Application.OpenURL("https://facebook.example/studio-en/");
                    break;
            }
            if (EncryptedStorage.DidReceiveNRRewardProduct("Reward_FacebookLike") == false)
            {
                EncryptedStorage.ReceiveNonRepeatableProductReward(EncryptedStorage.CurrencyType.SILVER, "Reward_FacebookLike");
                _facebook.rewardTag.gameObject.SetActive(false);
            }
        }

        void OnTwitterButtonClicked()
        {
            UnityEngine.Debug.Log("OnTwitterButtonClicked");
            // "en", "zhcht" and the default case all open the same page. Only Korean and Japanese
            // get their own pages.
            switch (Localization.Language)
            {
                case "kr":
                case "ko":
                    Application.OpenURL("https://twitter.example/studio_ko");
                    break;
                case "en":
                    Application.OpenURL("https://twitter.example/studio_en");
                    break;
                case "ja":
                    Application.OpenURL("https://twitter.example/studio_jp");
                    break;
                case "zhcht":
                    Application.OpenURL("https://twitter.example/studio_en");
                    break;
                default:
                    Application.OpenURL("https://twitter.example/studio_en");
                    break;
            }
            if (EncryptedStorage.DidReceiveNRRewardProduct("Reward_TwitterFollow") == false)
            {
                EncryptedStorage.ReceiveNonRepeatableProductReward(EncryptedStorage.CurrencyType.SILVER, "Reward_TwitterFollow");
                _twitter.rewardTag.gameObject.SetActive(false);
            }
        }

        void OnYoutubeButtonClicked()
        {
            UnityEngine.Debug.Log("OnYoutubeButtonClicked");

            // The same page opens for every language, so this handler has no switch.
            Application.OpenURL("https://youtube.example/channel/studio?disable_polymer=true");
            if (EncryptedStorage.DidReceiveNRRewardProduct("Reward_YoutubeSubscription") == false)
            {
                EncryptedStorage.ReceiveNonRepeatableProductReward(EncryptedStorage.CurrencyType.SILVER, "Reward_YoutubeSubscription");
                _youtube.rewardTag.gameObject.SetActive(false);
            }
        }

        void OnInstagramButtonClicked()
        {
            UnityEngine.Debug.Log("OnInstagramButtonClicked");
            // The split is the same as in the Facebook handler: Korean codes get one page, and
            // every other language gets the second.
            switch (Localization.Language)
            {
                case "kr":
                case "ko":
                    Application.OpenURL("https://instagram.example/studio_ko/");
                    break;
                default:
                    Application.OpenURL("https://instagram.example/studio_en/");
                    break;
            }

            if (EncryptedStorage.DidReceiveNRRewardProduct("Reward_InstagramFollow") == false)
            {
                EncryptedStorage.ReceiveNonRepeatableProductReward(EncryptedStorage.CurrencyType.SILVER, "Reward_InstagramFollow");
                _instagram.rewardTag.gameObject.SetActive(false);
            }
        }


        void OnTapTapButtonClicked()
        {
            UnityEngine.Debug.Log("OnTapTapButtonClicked");

            // Both branches open the same page, so the result does not depend on language. The
            // button is only visible for "zhchs" anyway.
            switch (Localization.Language)
            {
                case "zhchs":
                    Application.OpenURL("https://taptap.example/app/studio/topic");
                    break;
                default:
                    Application.OpenURL("https://taptap.example/app/studio/topic");
                    break;
            }
            // The claim uses the same "Reward_TapTapSign" ID that SetSNSRewardLabelActive checks.
            // If the two strings drift apart, the tag would reappear on the next Initialize even
            // though the reward was already claimed.
            if (EncryptedStorage.DidReceiveNRRewardProduct("Reward_TapTapSign") == false)
            {
                EncryptedStorage.ReceiveNonRepeatableProductReward(EncryptedStorage.CurrencyType.SILVER, "Reward_TapTapSign");
                _taptap.rewardTag.gameObject.SetActive(false);
            }
        }

        void OnSinaButtonClicked()
        {
            UnityEngine.Debug.Log("OnSinaButtonClicked");

            // Like the TapTap handler, both cases open the same page.
            switch (Localization.Language)
            {
                case "zhchs":
                    Application.OpenURL("http://blog.example/studio");
                    break;
                default:
                    Application.OpenURL("http://blog.example/studio");
                    break;
            }

            // Marks the reward as claimed and grants silver through EncryptedStorage, then hides
            // the tag so the claimed state shows at once.
            if (EncryptedStorage.DidReceiveNRRewardProduct("Reward_SinaSign") == false)
            {
                EncryptedStorage.ReceiveNonRepeatableProductReward(EncryptedStorage.CurrencyType.SILVER, "Reward_SinaSign");
                _sina.rewardTag.gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Drives the loading screen's visuals. After looking up its child panels in Awake, it shows either
 * a plain black panel or a hint panel, depending on the loading type the base view passes to
 * SetLoadingUI. The hint panel takes an illustration chosen by the next level's group and a random
 * localized hint whose Lua condition currently holds. A progress bar follows scene-instantiation
 * progress up to 0.7 and jumps to 1 when the base view reports the scene unloaded.
 */
using DG.Tweening;
using GameDataEditor;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;

namespace Welravia
{
    public class LoadingSceneRootView : LoadingSceneRootViewBase
    {
        Transform _pnlBlackScreenLoading; 
        Transform _pnlMessageLoading;
        Transform _trHint;
        Image _imgWorldIllust;
        TextMeshProUGUI _textHint;
        Slider _loadingBar;

        /// <summary>
        /// Needs this child hierarchy: PnlBlackScreenLoading and PnlMessageLoading directly under
        /// this transform, with Hint under PnlMessageLoading holding ImgWorldIllust, TextHint and
        /// LoadingBar. Transform.Find returns null for a missing child.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            _pnlBlackScreenLoading = transform.Find("PnlBlackScreenLoading");

            _pnlMessageLoading = transform.Find("PnlMessageLoading");
            _trHint = _pnlMessageLoading.Find("Hint");
            _imgWorldIllust = _trHint.Find("ImgWorldIllust").GetComponent<Image>();
            _textHint = _trHint.Find("TextHint").GetComponent<TextMeshProUGUI>();
            _loadingBar = _trHint.Find("LoadingBar").GetComponent<Slider>();
        }

        public override void Bind()
        {
            base.Bind();
        }

        /// <summary>
        /// The base step runs before the panel is chosen.
        /// </summary>
        protected override void SetLoadingUI(LoadingType loadingType)
        {
            base.SetLoadingUI(loadingType);
            Debug.Log("Loading Type : " + loadingType.ToString());

            switch (loadingType)
            {
                // Default shares this branch, so every LoadingType other than Hint shows the
                // black-screen panel.
                case LoadingType.BlackScreen:
                default:
                    SetupBlackScreenLoadingUI();
                    break;
                case LoadingType.Hint:
                    SetupHintMessageUI();
                    break;
            }
        }

        void SetupBlackScreenLoadingUI()
        {
            _pnlBlackScreenLoading.gameObject.SetActive(true);
        }

        /// <summary>
        /// Fills the sprite and text before activating the panels, so the hint appears already
        /// populated. _nextLevelInfo is inherited from the base view.
        /// </summary>
        void SetupHintMessageUI()
        {
            _imgWorldIllust.sprite = GetWorldIllust(_nextLevelInfo);
            _textHint.text = GetHintMessage(_nextLevelInfo);
            _trHint.gameObject.SetActive(true);
            _pnlMessageLoading.gameObject.SetActive(true);
        }

        Sprite GetWorldIllust(LevelInfo nextLevelInfo)
        {
            Debug.Log("GetWorldIllust", gameObject);
            // For example, a LevelGroup of Forest gives the key Sprite_Loading_Forest.
            string gdeSpriteKey = "Sprite_Loading_" + nextLevelInfo.LevelGroup;
            Debug.Log("gdeSpriteKey : " + gdeSpriteKey);
            return ResourceManager.GetSpriteByGDEKey(gdeSpriteKey, ResourceManager.CacheLifeTime.None);
        }

        string GetHintMessage(LevelInfo nextLevelInfo)
        {
            List<string> gdeGameLoadingMessageKeys;
            string hintMessage = null;
            // Collects every key of the Game_LoadingMessage schema, then keeps those whose second
            // underscore-separated segment is Hint. For example, A_Hint_3 is kept and A_Tip_3 is
            // not. Each key needs at least one underscore, because index 1 of the split is read.
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_LoadingMessage, out gdeGameLoadingMessageKeys);
            var hintMessageKeys = gdeGameLoadingMessageKeys.FindAll(
                key => string.Equals(key.Split('_')[1], "Hint"));

            List<int> validHintNumbers = new List<int>();

            GDEGame_LoadingMessageData gdeGameLoadingMessageData = null;
            // Walks positions 0 to 9 of the filtered list, not numbers inside the keys, so the
            // list must hold at least ten keys.
            for (int num = 0; num < 10; num++)
            {
                // Position 8 is never a candidate.
                if (num == 8)
                    continue;

                gdeGameLoadingMessageData = new GDEGame_LoadingMessageData(hintMessageKeys[num]);

                // A hint qualifies only if it has a non-empty Lua condition that Lua.IsTrue
                // evaluates as true; a hint with no condition is never chosen.
                if (!string.IsNullOrEmpty(gdeGameLoadingMessageData.luaCondition) &&
                    Lua.IsTrue(gdeGameLoadingMessageData.luaCondition))
                {
                    Debug.Log(" validHintNumbers added. gdeGameLoadingMessageData.luaCondition : " + gdeGameLoadingMessageData.luaCondition);
                    validHintNumbers.Add(num);
                }
            }

            // The integer overload of Random.Range excludes its upper bound. With validHintNumbers
            // [0, 4, 9] it returns 0, 1 or 2, and 2 selects list position 9. The value is computed
            // before the empty check but used only after it.
            int randomNum = Random.Range(0, validHintNumbers.Count);
            Debug.LogFormat("validHintNumbers.Count : {0}, randomNum : {1}", validHintNumbers.Count, randomNum);

            // With no qualifying hint, null is returned and becomes the hint text.
            if (validHintNumbers.Count == 0)
            {
                Debug.LogWarning("validHintNumber.count == 0. There are no hints to satisfy the condition.");
                return hintMessage;
            }

            // Reloads the chosen entry by its key from the filtered list.
            gdeGameLoadingMessageData = new GDEGame_LoadingMessageData(hintMessageKeys[validHintNumbers[randomNum]]);

            if (string.IsNullOrEmpty(gdeGameLoadingMessageData.LoadingMessage))
            {
                Debug.LogError("loadingMessage is null or empty. gde key : " + hintMessageKeys[validHintNumbers[randomNum]]);
                return hintMessage;
            }

            // LoadingMessage holds a key that is resolved to the displayed text here.
            hintMessage = ResourceManager.GetLocalizedText(gdeGameLoadingMessageData.LoadingMessage);
            Debug.Log("hintMesssage : " + hintMessage);
            return hintMessage;
        }

        protected override void OnSceneInstantiating(SceneLoaderEvent sceneLoaderEvent)
        {
            // Ignores progress below the bar's current value, so the bar never moves backward. For
            // example, with the bar at 0.6, an event of 0.4 is dropped.
            if (_loadingBar.value > sceneLoaderEvent.Progress)
                return;
            // Caps instantiation progress at 0.7. For example, 0.9 shows as 0.7, and only
            // OnSceneUnloaded fills the rest.
            _loadingBar.value = Mathf.Clamp(sceneLoaderEvent.Progress, 0f, 0.7f);
        }

        protected override void OnSceneUnloaded(SceneLoaderEvent sceneLoaderEvent)
        {
            base.OnSceneUnloaded(sceneLoaderEvent);
            // Set after the base handler, completing the bar from its 0.7 cap.
            _loadingBar.value = 1f;
        }
    }
}

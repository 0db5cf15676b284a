/*
 * Drives one keyword bar in the letter minigame: the bar image and a cursive letter image cover a
 * keyword text until ShowKeywordText fades the bar and the letter out and the text in. The part of
 * the bar's name after its first underscore links it to its sibling text object and to its
 * localization key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using TMPro;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    using System;
    using System.Linq;

    public class KeywordBarView : KeywordBarViewBase
    {
        private const float FADE_TIME = 1.5f;

        private Image _myImage;
        private TextMeshProUGUI _myKeywordText;
        private Image _myCursiveLetterImage;

        private StringBuilder _sb;

        public KeywordBarView()
        {

        }

        private void OnDisable()
        {
            InitializeKeywordBar();
        }

        public override void Bind()
        {
            base.Bind();
            _sb = new StringBuilder();
            _myImage = GetComponent<Image>();
            // The name must contain an underscore: Bar_3 gives the suffix 3 and looks up Keyword_3
            // two levels up, while a name without one makes index 1 out of range.
            _sb.Clear().Append("Keyword_").Append(gameObject.name.Split(new char[] { '_' })[1]);
            _myKeywordText = transform.parent.parent.Find(_sb.ToString()).GetComponent<TextMeshProUGUI>();
            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                _myKeywordText.text = string.Empty;
            }).DisposeWith(this);

            this.OnEvent<FinishMinigameCommand>().Subscribe(_ =>
            {
                _myKeywordText.text = string.Empty;
            }).DisposeWith(this);
        }

        public override void AfterBind()
        {
            base.AfterBind();
            KeywordBar.IsUFrameBindingFinished = true;
        }
        public void ShowKeywordText()
        {
            _myCursiveLetterImage.DOFade(0, FADE_TIME);
            _myKeywordText.DOFade(1, FADE_TIME);
            _myImage.DOFade(0, FADE_TIME);
        }
        /// <summary>
        /// The near-instant 0.01 s fades return a disabled bar to its covered state for reuse;
        /// nothing happens before a cursive letter has been assigned.
        /// </summary>
        private void InitializeKeywordBar()
        {
            if (_myCursiveLetterImage == null)
            {
                return;
            }
            _myCursiveLetterImage.DOFade(1, 0.01f);
            _myImage.DOFade(1, 0.01f);
            _myKeywordText.DOFade(0, 0.01f);
        }

        /// <summary>
        /// Both change handlers ignore values that arrive before AfterBind sets the
        /// binding-finished flag, so _sb and _myKeywordText from Bind already exist when used.
        /// </summary>
        public override void CursiveLetterChanged(GameObject cursiveLetter)
        {
            if (!KeywordBar.IsUFrameBindingFinished)
            {
                return;
            }
            _myCursiveLetterImage = cursiveLetter.GetComponent<Image>();
        }
        public override void MinigameNumberChanged(int gameNum)
        {
            if (!KeywordBar.IsUFrameBindingFinished)
            {
                return;
            }
            // For example, game 2 and bar Bar_3 give the key Local_LetterGame_KeywordText_2_3.
            _sb.Clear().Append("Local_LetterGame_KeywordText_").Append(gameNum).Append("_").Append(gameObject.name.Split(new char[] { '_' })[1]);
            _myKeywordText.text = ResourceManager.GetLocalizedText(_sb.ToString());
        }
    }
}

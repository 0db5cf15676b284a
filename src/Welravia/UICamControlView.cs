/*
 * Applies camera filter effects on command: a flashback tweens bloom glow and color brightness in
 * or out with DOTween, a past-scene command toggles sepia at once, and an IAP quest event switches
 * every filter off. The three filter components are fetched from this object in Awake, before
 * Start subscribes to the commands.
 */
using System;
using DG.Tweening;
using GameDataEditor;
using UnityEngine;
using uFrame.Kernel;

using UniRx;

namespace Welravia
{
    public class UICamControlView : UICamControlViewBase
    {
        private CameraFilterPack_Blur_Bloom _blur;
        private CameraFilterPack_Color_Sepia _sepia;
        private CameraFilterPack_Colors_Adjust_ColorRGB _color;

        private void Awake()
        {
            _blur = GetComponent<CameraFilterPack_Blur_Bloom>();
            _sepia = GetComponent<CameraFilterPack_Color_Sepia>();
            _color = GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>();
        }

        protected override void Start()
        {
            base.Start();
            
            this.OnEvent<UIFlashbackCommand>().Subscribe(cmd =>
            {
                Flashback(cmd);
            }).DisposeWith(this);
            
            this.OnEvent<UIPastSceneFilterCommand>().Subscribe(cmd =>
            {
                PastSceneFilter(cmd);
            }).DisposeWith(this);
            
            this.OnEvent<IAPQuestEventEvent>().Subscribe(_ =>
            {
                ResetFilter();
            }).DisposeWith(this);
        }

        private void Flashback(UIFlashbackCommand cmd)
        {
            // Enabling tweens from 0 to 1, disabling from 1 to 0.
            var start = cmd.Enable == false ? 1f : 0f;
            var end = cmd.Enable == false ? 0f : 1f;
            
            var sequence = DOTween.Sequence();
            sequence.AppendCallback(()=>
            {
                // The filter is switched on even when disabling, so the fade-out stays visible,
                // and is set to cmd.Enable after the tween.
                _blur.enabled = true;
            });
            sequence.Append(DOTween.To(x=> { _blur.Glow = x; }, start, end, 0.5f));
            sequence.AppendCallback(()=>
            {
                _blur.enabled = cmd.Enable;
            });
            
            var sequence2 = DOTween.Sequence();
            sequence2.AppendCallback(()=>
            {
                _color.enabled = true;
            });
            // Brightness waits 0.3 s and runs 1 s, so it ends at about 1.3 s, after the 0.5 s glow
            // tween; only this sequence calls EndCallback.
            sequence2.AppendInterval(0.3f);
            sequence2.Append(DOTween.To(x=> { _color.Brightness = x; }, start, end, 1f));
            sequence2.AppendCallback(() =>
            {
                _color.enabled = cmd.Enable;
                cmd.EndCallback();
            });
            
            sequence2.Play();
            sequence.Play();
        }
        
        private void PastSceneFilter(UIPastSceneFilterCommand cmd)
        {
            _sepia.enabled = cmd.Enable;
            // The callback fires right away, as sepia has no transition.
            cmd.EndCallback();
        }
        
        private void ResetFilter()
        {
            _sepia.enabled = false;
            _blur.enabled = false;
            _color.enabled = false;
        }
    }
}

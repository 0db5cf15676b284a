/*
 * Captures the current screen to a PNG and opens the native share sheet with a localized caption,
 * triggered by the container's button or a ShareScreenshotCommand. The container's visibility
 * comes from a stored preference at start and from SetSharingOnCommand afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class SharingUIView : SharingUIViewBase
    {
        UnityEngine.UI.Button _sharingButton;

        protected override void Awake() {
            base.Awake();
            _sharingButton = uiContainer.transform.GetComponent<UnityEngine.UI.Button>();
        }

        public override void Bind() {
            base.Bind();
            // The button and the command both start the same coroutine, so they share one capture
            // path.
            this.BindButtonToHandler(_sharingButton, () => StartCoroutine(TakeSSAndShare()));
        }

        protected override void SubscribeEvent() {
            base.SubscribeEvent();

            // Command
            this.OnEvent<ShareScreenshotCommand>()
                .Subscribe(_ =>  StartCoroutine(TakeSSAndShare()))
                .DisposeWith(this);

            // Command
            this.OnEvent<SetSharingOnCommand>()
                .Subscribe(a => uiContainer.SetActive(a.isSharingOn))
                .DisposeWith(this);
        }

        protected override void Initialize() {
            base.Initialize();

            // 공유 UI를 상시 보여줄지 여부
            var isSharingOn = ObscuredPrefs.GetBool("Key_CaptureSharingOn");
            // The stored flag decides whether the share button is shown before any
            // SetSharingOnCommand arrives.
            uiContainer.SetActive(isSharingOn);
        }

        private IEnumerator TakeSSAndShare() {
            // Waiting for the end of the frame lets ReadPixels copy the fully rendered screen.
            yield return new WaitForEndOfFrame();

            Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            ss.Apply();

            // A fixed file name in the temporary cache, so each share overwrites the previous
            // capture.
            string filePath = System.IO.Path.Combine(Application.temporaryCachePath, "shared img.png");
            System.IO.File.WriteAllBytes(filePath, ss.EncodeToPNG());
            // The texture is destroyed once the PNG bytes are written, since only the file is
            // needed for sharing.
            Destroy(ss);

            string defaultDescription = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_SharingImage_DefaultText);
            new NativeShare().AddFile(filePath).SetText(defaultDescription).Share();
        }
    }
}

/*
 * Debug HUD that shows the play mode, the current game state, a frame rate counter and a version
 * string. Initialize starts a frame-counting coroutine and fills in the static texts. Bind
 * subscribes to game status events so the state text follows every change.
 */
using System.Collections;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class HudDebugUIView : HudDebugUIViewBase
    {
        public TextMeshProUGUI textMode;
        public TextMeshProUGUI textGameState;
        public TextMeshProUGUI textFPS;
        public TextMeshProUGUI textVersion;

        void OnDisable()
        {
            // ShowFPS never ends on its own, so this call is what stops it.
            StopAllCoroutines();
        }

        public override void Bind()
        {
            base.Bind();
            
            // The subscription is disposed together with this view.
            OnEvent<GameStatusChangedEvent>().Subscribe(SetGameStateText).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();
            StartCoroutine(ShowFPS());
            SetVerstionText();
            SetModeText();
        }

        private IEnumerator ShowFPS()
        {
            float prevFPS = 0f;
            
            while (true)
            {
                yield return new WaitForSeconds(1.0f);
                // Reports the frames counted since the last tick, about one second ago. For
                // example, with frameCount at 1260 now and 1200 before, it shows "FPS : 60.0". The
                // first tick counts every frame since startup, because prevFPS starts at 0.
                textFPS.text = string.Format("FPS : {0:0.0}", Time.frameCount - prevFPS);
                prevFPS = Time.frameCount;
            }
        }

        private void SetVerstionText()
        {
            // Joins the game version with the version of the default dialogue database.
            textVersion.text = string.Format("v{0}({1})", MMTools.GetGameVersion(), DialogueManager.DatabaseManager.DefaultDatabase.version);
        }
        
        private void SetModeText()
        {
            textMode.text = "Mode : Play";
        }

        private void SetGameStateText(GameStatusChangedEvent data)
        {
            // Shows the status value taken from the event.
            textGameState.text = "GameState : " + data.Status;
        }
    }
}

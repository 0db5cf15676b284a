/*
 * Runs the map screen. Show and close commands open and close it. A finished conversation, a time
 * shift and, in debug builds, a debug change to event conditions each trigger a level-group unlock
 * check. On activation it sets up the pieces and registers a controller focus callback that
 * focuses the piece showing the player icon. It then rewires directional navigation among six
 * piece buttons, choosing a layout from which of them are currently active. On deactivation it
 * unregisters the focus callback.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class MapUIView : MapUIViewBase
    {
        /// <summary>
        /// Set in the Inspector; UpdateMapNavigation indexes entries 0 to 5, so the array needs at
        /// least six pieces.
        /// </summary>
        [SerializeField] private MapPieceView[] mapPieceView;

        protected override void Initialize()
        {
            base.Initialize();
            MapUI.PopupType = PopupType.NewScreen;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<ShowMapUICommand>()
                .Subscribe(_ => { ExecuteShow(); })
                .DisposeWith(this);

            this.OnEvent<CloseMapUICommand>()
                .Subscribe(_ => { ExecuteClose(); })
                .DisposeWith(this);


            // A conversation end passes true to the unlock check, a time shift passes false, and
            // conversations in any other state are ignored.
            this.OnEvent<ConversationEvent>()
                .Where(a => a.State == ConversationEventState.End)
                .Subscribe(_ => { ExecuteCheckAndUnlockLevelGroup(true); })
                .DisposeWith(this);

            this.OnEvent<TimeShiftEvent>()
                .Subscribe(_ => { ExecuteCheckAndUnlockLevelGroup(false); })
                .DisposeWith(this);

            if (Debug.isDebugBuild)
            {
                // Only condition changes of type `Event` trigger the check, with the same true
                // flag as a conversation end.
                this.OnEvent<EventConditionDataChangedFromDebugEvent>()
                    .Where(a => a.EventConditionType == EventConditionType.Event)
                    .Subscribe(OnEventConditionDataChangedFromDebugEvent)
                    .DisposeWith(this);
            }
        }

        protected override void OnActive()
        {
            base.OnActive();

            // Runs before UpdateMapNavigation, which reads the buttons' active state as it stands
            // at that moment.
            ExecuteSetupMapPiece();

            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            // Sent right after registering OnControllDialog, which answers `ChangeFocus` by
            // focusing the player's piece.
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);

            UpdateMapNavigation();
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            if (XBoxController.instance != null)
            {
                // Removes the callback registered in OnActive, then sends `ChangeFocus` the same
                // way OnActive does.
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        private bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.ChangeFocus)
            {
                if (mapPieceView != null)
                {
                    // Focuses the first piece in array order whose player icon is active; if none
                    // shows it, focus is left as it is. The method returns false in every case.
                    for (int i = 0; i < mapPieceView.Length; i++)
                    {
                        if (mapPieceView[i].IsPlayerIconShow())
                        {
                            GUIRefocus.SetGUIFocus(mapPieceView[i].GetMapPieceButton().gameObject);
                            break;
                        }
                    }
                }
            }

            return false;
        }

        private void UpdateMapNavigation()
        {
            // Letters map to array slots as follows: a=[1], b=[0], c=[5], d=[3], e=[2], f=[4].
            // Slots are read by fixed index, so reordering the Inspector array changes the layout.
            var a = mapPieceView[1].GetMapPieceButton().GetComponent<Button>();
            var b = mapPieceView[0].GetMapPieceButton().GetComponent<Button>();

            var c = mapPieceView[5].GetMapPieceButton().GetComponent<Button>();
            var d = mapPieceView[3].GetMapPieceButton().GetComponent<Button>();

            var e = mapPieceView[2].GetMapPieceButton().GetComponent<Button>();
            var f = mapPieceView[4].GetMapPieceButton().GetComponent<Button>();

            // The first active button in the order f, e, d, c, b picks the layout. Each branch
            // rewrites only the buttons it names, and a null link blocks movement that way. Button
            // a is always wired.
            if (f.gameObject.activeSelf)
            {
                // f sits between a and b: up from a reaches f, and up again reaches b. c and d sit
                // left and right of a and lead up to f, and e sits left of b and leads down to f.
                var aNav = a.navigation;
                aNav.selectOnLeft = c;
                aNav.selectOnRight = d;
                aNav.selectOnUp = f;
                aNav.selectOnDown = null;
                a.navigation = aNav;

                var bNav = b.navigation;
                bNav.selectOnLeft = e;
                bNav.selectOnRight = null;
                bNav.selectOnUp = null;
                bNav.selectOnDown = f;
                b.navigation = bNav;

                var cNav = c.navigation;
                cNav.selectOnLeft = null;
                cNav.selectOnRight = a;
                cNav.selectOnUp = f;
                cNav.selectOnDown = null;
                c.navigation = cNav;

                var dNav = d.navigation;
                dNav.selectOnLeft = a;
                dNav.selectOnRight = null;
                dNav.selectOnUp = f;
                dNav.selectOnDown = null;
                d.navigation = dNav;

                var eNav = e.navigation;
                eNav.selectOnLeft = null;
                eNav.selectOnRight = b;
                eNav.selectOnUp = null;
                eNav.selectOnDown = f;
                e.navigation = eNav;

                var fNav = f.navigation;
                fNav.selectOnLeft = null;
                fNav.selectOnRight = null;
                fNav.selectOnUp = b;
                fNav.selectOnDown = a;
                f.navigation = fNav;
            }
            else if (e.gameObject.activeSelf)
            {
                // Without f, a and b link directly: c, d and a lead up to b, and e leads down to
                // a. f's own links are not rewritten here.
                var aNav = a.navigation;
                aNav.selectOnLeft = c;
                aNav.selectOnRight = d;
                aNav.selectOnUp = b;
                aNav.selectOnDown = null;
                a.navigation = aNav;

                var bNav = b.navigation;
                bNav.selectOnLeft = e;
                bNav.selectOnRight = null;
                bNav.selectOnUp = null;
                bNav.selectOnDown = a;
                b.navigation = bNav;

                var cNav = c.navigation;
                cNav.selectOnLeft = null;
                cNav.selectOnRight = a;
                cNav.selectOnUp = b;
                cNav.selectOnDown = null;
                c.navigation = cNav;

                var dNav = d.navigation;
                dNav.selectOnLeft = a;
                dNav.selectOnRight = null;
                dNav.selectOnUp = b;
                dNav.selectOnDown = null;
                d.navigation = dNav;

                var eNav = e.navigation;
                eNav.selectOnLeft = null;
                eNav.selectOnRight = b;
                eNav.selectOnUp = null;
                eNav.selectOnDown = a;
                e.navigation = eNav;
            }
            else if (d.gameObject.activeSelf)
            {
                // Same as the e layout minus e, so b's left link is cleared.
                var aNav = a.navigation;
                aNav.selectOnLeft = c;
                aNav.selectOnRight = d;
                aNav.selectOnUp = b;
                aNav.selectOnDown = null;
                a.navigation = aNav;

                var bNav = b.navigation;
                bNav.selectOnLeft = null;
                bNav.selectOnRight = null;
                bNav.selectOnUp = null;
                bNav.selectOnDown = a;
                b.navigation = bNav;

                var cNav = c.navigation;
                cNav.selectOnLeft = null;
                cNav.selectOnRight = a;
                cNav.selectOnUp = b;
                cNav.selectOnDown = null;
                c.navigation = cNav;

                var dNav = d.navigation;
                dNav.selectOnLeft = a;
                dNav.selectOnRight = null;
                dNav.selectOnUp = b;
                dNav.selectOnDown = null;
                d.navigation = dNav;
            }
            else if (c.gameObject.activeSelf)
            {
                // Only c remains beside a, so a's right link is cleared.
                var aNav = a.navigation;
                aNav.selectOnLeft = c;
                aNav.selectOnRight = null;
                aNav.selectOnUp = b;
                aNav.selectOnDown = null;
                a.navigation = aNav;

                var bNav = b.navigation;
                bNav.selectOnLeft = null;
                bNav.selectOnRight = null;
                bNav.selectOnUp = null;
                bNav.selectOnDown = a;
                b.navigation = bNav;

                var cNav = c.navigation;
                cNav.selectOnLeft = null;
                cNav.selectOnRight = a;
                cNav.selectOnUp = b;
                cNav.selectOnDown = null;
                c.navigation = cNav;
            }
            else if (b.gameObject.activeSelf)
            {
                // Only a vertical pair remains: up from a reaches b, and down from b reaches a.
                var aNav = a.navigation;
                aNav.selectOnLeft = null;
                aNav.selectOnRight = null;
                aNav.selectOnUp = b;
                aNav.selectOnDown = null;
                a.navigation = aNav;

                var bNav = b.navigation;
                bNav.selectOnLeft = null;
                bNav.selectOnRight = null;
                bNav.selectOnUp = null;
                bNav.selectOnDown = a;
                b.navigation = bNav;
            }
            else
            {
                // a is the only button wired, and every direction is cleared, so focus cannot
                // leave it by direction.
                var aNav = a.navigation;
                aNav.selectOnLeft = null;
                aNav.selectOnRight = null;
                aNav.selectOnUp = null;
                aNav.selectOnDown = null;
                a.navigation = aNav;
            }
        }

        private void OnEventConditionDataChangedFromDebugEvent(EventConditionDataChangedFromDebugEvent data)
        {
            // Debug-only entry point; it uses the same true flag as a conversation end.
            ExecuteCheckAndUnlockLevelGroup(true);
        }
    }
}

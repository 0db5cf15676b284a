using UnityEngine;

namespace Welravia.Tests
{
    /// <summary>What a player does in a level's world (the start's): taps on the screen and on scene objects.</summary>
    public static class WorldKit
    {
        /// <summary>A tap on the screen where the world point is; the player walks there.</summary>
        public static void WalkTo(BasePlayerView player, Vector2 point)
        {
            // The gesture carries a screen position, so the world point is turned into pixel
            // coordinates first.
            var screen = Camera.main.WorldToScreenPoint(point);
            HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchUp(new HedgehogTeam.EasyTouch.Gesture { position = screen });
            // Waits at most 10 seconds for the player to come within 0.01 of the point. A test
            // whose player cannot move expects this to return, leaving the position where it was.
            EngineLoop.RunUntil(() => Vector2.Distance(player.transform.position, point) < 0.01f, 10f);
            // One more frame after arrival, so callers' checks see what reacted to the new
            // position.
            EngineLoop.Step();
        }

        /// <summary>A tap on a scene object (touch down and up over it).</summary>
        public static void Tap(GameObject target)
        {
            // The same gesture is raised down and up. It names the object directly and sets no
            // screen position.
            var gesture = new HedgehogTeam.EasyTouch.Gesture { pickedObject = target };
            HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchDown(gesture);
            HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchUp(gesture);
        }

        /// <summary>The trigger icon over a field object.</summary>
        public static TriggerIconNewVC Icon(Component owner) => owner.transform.Find("TriggerIcon").GetComponent<TriggerIconNewVC>();

        /// <summary>A character of the level's field.</summary>
        public static T Character<T>(string name) where T : Component => MMTools.GetObject(ObjectType.Character, name).GetComponent<T>();
    }
}

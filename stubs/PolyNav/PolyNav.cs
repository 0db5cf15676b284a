// Plain stand-in for PolyNav (2D polygon path finding): the agent moves its transform straight to its
// destination over simulated time (one step per frame in Update) and calls its callbacks when it arrives.
// No navigation mesh is built and no path goes around obstacles; no real service behind it.
using System;
using UnityEngine;

namespace PolyNav
{
    /// <summary>The map the agents walk on. The stand-in keeps no polygons.</summary>
    public class PolyNav2D : MonoBehaviour
    {
    }

    /// <summary>An obstacle cut out of the map: it only holds its enabled state here.</summary>
    public class PolyNavObstacle : MonoBehaviour
    {
    }

    public class PolyNavAgent : MonoBehaviour
    {
        private const float ArriveDistance = 0.001f;

        /// <summary>World units per second.</summary>
        public float maxSpeed = 3.5f;
        public PolyNav2D map;

        /// <summary>The goal the agent moves to (its last destination).</summary>
        public Vector2 primeGoal;

        public event Action OnDestinationReached;
        public event Action OnDestinationInvalid;

        private bool _moving;
        private Action<bool> _callback;

        /// <summary>Starts moving to the goal. An agent that is not active and enabled cannot move: the
        /// destination is invalid, the callback gets false.</summary>
        public bool SetDestination(Vector2 goal, Action<bool> callback = null)
        {
            if (!isActiveAndEnabled)
            {
                _moving = false;
                _callback = null;
                if (callback != null) callback(false);
                OnDestinationInvalid?.Invoke();
                return false;
            }
            primeGoal = goal;
            _callback = callback;
            _moving = true;
            return true;
        }

        /// <summary>Stops where it is; no callback runs.</summary>
        public void Stop()
        {
            _moving = false;
            _callback = null;
        }

        private void Update()
        {
            if (!_moving) return;
            Vector3 position = transform.position;
            var current = new Vector2(position.x, position.y);
            var toGoal = primeGoal - current;
            float distance = toGoal.magnitude;
            float step = maxSpeed * Time.deltaTime;
            if (distance > step && distance > ArriveDistance)
            {
                var next = current + toGoal * (step / distance);
                transform.position = new Vector3(next.x, next.y, position.z);
                return;
            }
            transform.position = new Vector3(primeGoal.x, primeGoal.y, position.z);
            _moving = false;
            var callback = _callback;
            _callback = null;
            if (callback != null) callback(true);
            OnDestinationReached?.Invoke();
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            _moving = false;
            _callback = null;
            OnDestinationReached = null;
            OnDestinationInvalid = null;
        }
    }
}

// Stand-in for the Unity engine's 2D physics: Collider2D, BoxCollider2D, PolygonCollider2D and Rigidbody2D.
// No bodies move and nothing collides; what is kept is the trigger contact: once a frame (EngineLoop.Step) every
// pair of enabled colliders on active objects whose boxes overlap, at least one of them a trigger and at least one
// of them on a Rigidbody2D (on its object or a parent; two colliders of one body never touch), is a contact, and
// both colliders' objects get OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D(Collider2D other) as Unity
// sends them. A collider's shape is an unrotated box: a box collider's size, or for any collider the box of the
// sprite on its object (a 1x1 box without one), fitted when first used as Unity fits a new collider to its sprite.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        private static readonly List<Collider2D> _all = new List<Collider2D>();
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        private bool _fitted;
        private Vector2 _offset;
        private Vector2 _size;

        internal Collider2D()
        {
            _all.Add(this);
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            _all.Add(this);
        }

        /// <summary>A trigger reports contacts and stops nothing (nothing is stopped here anyway).</summary>
        public bool isTrigger { get; set; }

        /// <summary>The shape's centre, in the object's local space.</summary>
        public Vector2 offset
        {
            get { Fit(); return _offset; }
            set { Fit(); _offset = value; }
        }

        /// <summary>The shape's box in the object's local space.</summary>
        internal Vector2 shapeSize
        {
            get { Fit(); return _size; }
            set { Fit(); _size = value; }
        }

        /// <summary>The world-space box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                var size = shapeSize;
                var center = transform.position + Vector3.Scale(scale, offset);
                return new Bounds(center, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
            }
        }

        /// <summary>The body the collider belongs to: a Rigidbody2D on its object or the nearest parent.</summary>
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.components.OfType<Rigidbody2D>().FirstOrDefault(b => !b.destroyed);
                    if (body != null) return body;
                }
                return null;
            }
        }

        private void Fit()
        {
            if (_fitted) return;
            _fitted = true;
            _size = Vector2.one;
            _offset = Vector2.zero;
            var renderer = gameObject?.components.OfType<SpriteRenderer>().FirstOrDefault(r => !r.destroyed);
            var sprite = renderer?.sprite;
            if (sprite == null) return;
            float ppu = sprite.pixelsPerUnit;
            _size = new Vector2(sprite.rect.width / ppu, sprite.rect.height / ppu);
            _offset = new Vector2((sprite.rect.width / 2f - sprite.pivot.x) / ppu, (sprite.rect.height / 2f - sprite.pivot.y) / ppu);
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        private static bool CanTouch(Collider2D a, Collider2D b)
        {
            if (!a.isTrigger && !b.isTrigger) return false;
            var ra = a.attachedRigidbody;
            var rb = b.attachedRigidbody;
            if (ra == null && rb == null) return false;
            if (ra != null && ReferenceEquals(ra, rb)) return false;
            return Overlap(a.bounds, b.bounds);
        }

        /// <summary>The frame's trigger contacts (called by EngineLoop.Step, before Update).</summary>
        internal static void UpdateTriggers()
        {
            if (_all.Count == 0 && _touching.Count == 0) return;
            _all.RemoveAll(c => c.destroyed);
            var live = _all.Where(c => c.isActiveAndEnabled).OrderBy(c => c.GetInstanceID()).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if (CanTouch(live[i], live[j])) now.Add((live[i], live[j]));

            var ended = _touching.Where(p => !now.Contains(p)).ToArray();
            var previous = _touching;
            _touching = now;
            foreach (var (a, b) in ended) SendBoth(a, b, "OnTriggerExit2D");
            foreach (var (a, b) in now.ToArray()) SendBoth(a, b, previous.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        }

        private static void SendBoth(Collider2D a, Collider2D b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }

        /// <summary>Sends a contact message to the scripts on the collider's object and on its body's object.</summary>
        private static void Send(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || self.gameObject.destroyed) return;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed) mb.CallMessage(message, other);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        internal BoxCollider2D() { }

        /// <summary>The box's width and height in the object's local space.</summary>
        public Vector2 size
        {
            get => shapeSize;
            set => shapeSize = value;
        }
    }

    /// <summary>Its outline is not kept: it touches as the box of its object's sprite.</summary>
    public sealed class PolygonCollider2D : Collider2D
    {
        internal PolygonCollider2D() { }
    }

    /// <summary>Marks a physics body: the colliders on its object and below it take part in trigger contacts.</summary>
    public sealed class Rigidbody2D : Component
    {
        internal Rigidbody2D() { }
    }
}

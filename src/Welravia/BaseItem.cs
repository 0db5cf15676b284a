/*
 * Shows a map item as a sprite whose look depends on its ObjectStatus. A status change writes the
 * status into the dialogue database, and Status_0 fades the item out and resets it. Any other
 * status reactivates the item and runs SetupItem. SetupItem places the trigger box, switches
 * colliders and loads the sprite from the object-status record for that status. The trigger box
 * and collider choices are made by matching entries against the current ObjectStatus.
 */
using DG.Tweening;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using PolyNav;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welravia
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class BaseItemView : BaseItemViewBase
	{
		private SpriteRenderer _spriteRenderer;

		/// <summary>
		/// Fetches the SpriteRenderer on first use, so it also works when called before Awake.
		/// </summary>
		protected SpriteRenderer SpriteRenderer
		{
			get
			{
				if(_spriteRenderer == null)
				{
					_spriteRenderer = GetComponent<SpriteRenderer>();

				}

				return _spriteRenderer;
			}
			set { _spriteRenderer = value; }
		}

		public bool flipToRight = false;
        
		public IsoObject isoObject;

		protected BaseItemTriggerBoxVC _baseItemTriggerBoxVC;


		protected float _speed = 1.0f;

		public BaseItemView()
			: base()
		{
		}

		public override void Awake()
		{
			base.Awake();

			isoObject = GetComponent<IsoObject>();

			SpriteRenderer = GetComponent<SpriteRenderer>();
		}

		public void Flip()
		{
			flipToRight = !flipToRight;
			var localScale = transform.localScale;
			// Negating the x scale mirrors the item and all of its children.
			localScale.x *= -1;
			transform.localScale = localScale;
		}

		public override System.Collections.IEnumerator FadeIn(float duration = 1.0f)
		{
			yield return base.FadeIn(duration);

			Debug.Log("FadeIn", gameObject);

			// Alpha rises by deltaTime/duration each frame; with a duration of 0.5 it reaches full
			// opacity in about half a second.
			while (SpriteRenderer.color.a < 1)
			{
				SpriteRenderer.color = new Color(SpriteRenderer.color.r, SpriteRenderer.color.g, SpriteRenderer.color.b, SpriteRenderer.color.a + (Time.deltaTime / duration));
				yield return null;
			}
		}

		public override System.Collections.IEnumerator FadeOut(bool dontDestroy = false, float duration = 1.0f)
		{
			Debug.Log("FadeOut", gameObject);

			// The alpha falls at the same rate as FadeIn. The dontDestroy choice below runs only
			// after the sprite is fully transparent.
			while (SpriteRenderer.color.a > 0)
			{
				SpriteRenderer.color = new Color(SpriteRenderer.color.r, SpriteRenderer.color.g, SpriteRenderer.color.b, SpriteRenderer.color.a - (Time.deltaTime / duration));
				yield return null;
			}

			if (dontDestroy)
			{
				gameObject.SetActive(false);
			}
			else
			{
				ResetObject();
			}
		}

		public override void SetVisible(bool visible)
		{
			Debug.Log("SetVisible " + visible, gameObject);
			if(visible)
			{
				SpriteRenderer.color = new Color(SpriteRenderer.color.r, SpriteRenderer.color.g, SpriteRenderer.color.b, 1.0f);
            } 
			else
			{
				SpriteRenderer.color = new Color(SpriteRenderer.color.r, SpriteRenderer.color.g, SpriteRenderer.color.b, 0.0f);
			}
		}

		protected virtual void SetupItem()
		{
            if (_trTriggerBox != null)
            {
                SetupTriggerBox();
            }

            SetupCollider();

			// The record key is the item name, "_", then the status's integer value minus one; for
			// a name N and status value 3, the key is "N_2".
			GDEGame_ObjectStatusDataData gdeGameObjectStatus = new GDEGame_ObjectStatusDataData(BaseItem.Name + "_" + ((int)BaseItem.ObjectStatus - 1));

			SetupSprite(gdeGameObjectStatus);
		}

        protected virtual void SetupSprite(GDEGame_ObjectStatusDataData gdeGameObjectStatus)
        {
			if(!string.IsNullOrEmpty(gdeGameObjectStatus.spriteKey))
			{
				SpriteRenderer.sprite = ResourceManager.GetSpriteByGDEKey(gdeGameObjectStatus.spriteKey);
				// The material is loaded under the name of the texture the chosen sprite comes
				// from.
				SpriteRenderer.material = ResourceManager.Load<Material>("SpriteSheet/", SpriteRenderer.sprite.texture.name);
			}
		}

		protected virtual void SetupTriggerBox()
		{
			Debug.Log("SetupTriggerBox", gameObject);

			var boxCollider2d = _trTriggerBox.GetOrAddComponent<BoxCollider2D>();

			if (_baseItemTriggerBoxVC.triggerBoxOffsetInfos != null && _baseItemTriggerBoxVC.triggerBoxOffsetInfos.Length > 0)
			{
				for (var i = 0; i < _baseItemTriggerBoxVC.triggerBoxOffsetInfos.Length; ++i)
				{
					// Only the first entry whose status matches is applied. Without a match, the
					// box keeps its previous offset, size and rotation.
					if (_baseItemTriggerBoxVC.triggerBoxOffsetInfos[i].objStatus == BaseItem.ObjectStatus)
					{
						boxCollider2d.offset = _baseItemTriggerBoxVC.triggerBoxOffsetInfos[i].offset;
						boxCollider2d.size = _baseItemTriggerBoxVC.triggerBoxOffsetInfos[i].size;
						boxCollider2d.transform.rotation = Quaternion.Euler(_baseItemTriggerBoxVC.triggerBoxOffsetInfos[i].rotation);
						break;
					}
				}
			}
		}

		protected virtual void SetupTriggerIcon()
		{
			Debug.Log("SetupTriggerIcon", gameObject);
			var originTriggerIconLocalPos = _trTriggerIcon.localPosition;
            // The icon starts at the local origin. It returns to its old position only in the
            // fallback branch where there is no sprite.
            _trTriggerIcon.localPosition = Vector3.zero;

			var triggerIconVc = _trTriggerIcon.GetComponent<TriggerIconNewVC>();

			if (triggerIconVc == null)
			{
				Debug.LogWarning("Could not find triggerIconVC. please check!", gameObject);
				return;
			}

			if (triggerIconVc.TriggerIconOffsetInfos.Length > 0)
			{
				// No break here, so when several entries match the current status, the last one
				// sets the position.
				for (var i = 0; i < triggerIconVc.TriggerIconOffsetInfos.Length; ++i)
				{
					
					if (triggerIconVc.TriggerIconOffsetInfos[i].objStatus == BaseItem.ObjectStatus)
					{
						_trTriggerIcon.localPosition = new Vector3(triggerIconVc.TriggerIconOffsetInfos[i].offSetX,
							triggerIconVc.TriggerIconOffsetInfos[i].offSetY, _trTriggerIcon.localPosition.z);
					}
				}
			}
			else
			{
				if(_spriteRenderer.sprite != null)
				{
					// Without offset entries, the icon sits above the top of the sprite bounds,
					// raised by TRIGGER_ICON_OFFSET.
					_trTriggerIcon.position = new Vector3(SpriteRenderer.bounds.center.x,
						SpriteRenderer.bounds.center.y + SpriteRenderer.bounds.extents.y + TRIGGER_ICON_OFFSET, _trTriggerIcon.position.z);
				}
				else
				{
					_trTriggerIcon.localPosition = originTriggerIconLocalPos;
				}
			}
		}

		protected virtual void SetupCollider()
		{
			Debug.Log("SetupCollider", gameObject);

			// Items that carry a PolyNavObstacle keep their colliders as they are.
			if (GetComponent<PolyNavObstacle>() != null)
				return;

            var colliderRoot = transform.Find("Collider");
            if (colliderRoot != null)
            {
				if(colliderRoot.childCount == 0)
				{
					Debug.LogError("there is no collider. should make a collider at least");
					return;
				}

                // All collider variants are turned off first, so only the one picked below stays
                // active.
                for (var i = 0; i < colliderRoot.childCount; ++i)
                    colliderRoot.GetChild(i).gameObject.SetActive(false);

                // The child is looked up by the status's enum name; if no child has that name, the
                // one named "Default" is used. If neither exists, no collider is active.
                var curColliderRoot = colliderRoot.Find(BaseItem.ObjectStatus.ToString());
                if(curColliderRoot != null)
                {
					curColliderRoot.gameObject.SetActive(true);
				}
				else
				{
					var defaultColliderRoot = colliderRoot.Find("Default");
                    if(defaultColliderRoot != null)
                    {
						colliderRoot.Find("Default").gameObject.SetActive(true);
					}
				}
            }
		}

        // callback
        public override void ObjectStatusChanged(ObjectStatus value)
        {
            base.ObjectStatusChanged(value);

            // Changes made before uFrame finishes binding are ignored here.
            if (!BaseItem.IsUFrameBindingFinished)
                return;

            Debug.Log("ObjectStatusChanged. status : " + value, gameObject);
            // The dialogue database's actor field "Status" gets the enum name, so dialogue
            // conditions can read the current state.
            DialogueLua.SetActorField(BaseItem.Name, "Status", value.ToString());
            if (value == ObjectStatus.Status_0)
            {
                // Status_0 fades the item out and resets it: a pooled item is released, any other
                // item is destroyed.
                StartCoroutine(FadeOut(false));
            }
            else
            {
                if (gameObject.activeSelf == false)
                    gameObject.SetActive(true);
                SetupItem();
            }
        }

		protected override void SetupOverrideActorName()
		{
			base.SetupOverrideActorName();

			var overrideActorName = transform.GetOrAddComponent<OverrideActorName>();

			if (overrideActorName == null) return;

			overrideActorName.internalName = BaseItem.Name;
			// Uses the localized actor name from the dialogue database when an actor with this
			// name exists, and otherwise the raw item name.
			overrideActorName.overrideName = DialogueManager.MasterDatabase.GetActor(BaseItem.Name) == null ? BaseItem.Name : DialogueManager.MasterDatabase.GetActor(BaseItem.Name).LocalizedName;

			BaseItem.LocalizedName = overrideActorName.overrideName;
		}

		protected override void AssignTriggerVariable()
		{
			base.AssignTriggerVariable();

			// Items without a trigger box leave _baseItemTriggerBoxVC null, so SetupViewComponent
			// and SetupItem check _trTriggerBox before using it.
			if (_trTriggerBox != null)
				_baseItemTriggerBoxVC = _trTriggerBox.GetComponent<BaseItemTriggerBoxVC>();
		}

		protected override void SetupViewComponent()
		{
			base.SetupViewComponent();

			Debug.Log("SetupViewComponent", gameObject);

			if(_trTriggerBox != null)
			{
				_baseItemTriggerBoxVC.Initialize();
			}
			
		}

		/// <summary>
		/// Resets the object for pooling.
		/// </summary>
		public override void ResetObject()
		{
			Debug.Log("ResetObject", gameObject);

			base.ResetObject();

			// The item is removed from the game manager's item collection in both cases.
			this.Publish(new RemoveItemInGameManagerCollectionCommand
			{
				CollectionType = CollectionType.Item,
				Item = gameObject
			});

			// A pooled item is left as it is here; only an item that is not pooled is destroyed.
			if (_isObjectPoolObj)
			{
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}

/*
 * Drives a character on the map: it moves it along a PolyNav path, builds its body from game data
 * and resets it for pooling. SetupCharacter reads an object-status record by key, then builds or
 * reuses the body prefab named by its bodyType. That step assigns body, bodyType and
 * characterAutoAction, which SetupAnimationClip, the fades, SetVisible and LookAt all go through,
 * so SetupBody must run first. Move and StopMove turn the body's nav obstacle off and back on
 * around each trip. ResetObject either returns a pooled character or destroys it.
 */
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.TextMeshPro;
using PolyNav;
using UnityEngine;

namespace Welravia
{
	/// <summary>
	/// Copies a view's actor name, body type, body transform and iso position at the moment of
	/// construction; SwapCharacter in this class ignores it.
	/// </summary>
	public struct SwapCharacterInfo
	{
		public string       name;
		public string       bodyType;
		public Transform    body;
		public Vector3      isoPosition;

		public SwapCharacterInfo(BaseCharacterView view)
		{
			name = view.BaseCharacter.Name;
			bodyType = view.bodyType;
			body = view.body;
			isoPosition = view.IsoObject.Position;
		}
	}

	public class BaseCharacterView : BaseCharacterViewBase
	{
		[System.NonSerialized]
		public CharacterAutoAction  characterAutoAction;

		[System.NonSerialized]
		public string               bodyType;
		[System.NonSerialized]
		public Transform            body;

		protected SmoothMoves.BoneAnimation _boneAni;
		protected PolyNavAgent              _polyNav;

		/// <summary>
		/// Unlike nearly every other field here, this one is given no value anywhere in this class.
		/// </summary>
		protected Vector3			_nextWorldPos;

		protected TextMeshProBarkUI			_barkUI;
		protected PolygonCollider2D			_polygonCollider2D;

		/// <summary>
		/// Unlike nearly every other field here, this one is given no value anywhere in this class.
		/// </summary>
		protected bool				        _isTriggerIconAndTriggerBoxAndGossipUISetup;

		protected OverrideActorName         _overrideActorName;

		public BaseCharacterView()
			: base()
		{
		}

		public bool FacingLeft { get; set; }

		protected override void OnEnable()
		{
			base.OnEnable();

			if (_polyNav != null)
			{
				// Setting the agent's goal to the current position leaves it nothing to travel to
				// when the object is re-enabled.
				_polyNav.primeGoal = transform.position;
				_polyNav.OnDestinationReached += OnDestinationReached;
				_polyNav.OnDestinationInvalid += OnDestinationInvalid;
			}

			// Finds the first PolyNav2D in the scene; the agent keeps its old map if none exists.
			var map = Object.FindObjectOfType<PolyNav2D>();

			if (map != null && _polyNav != null)
				_polyNav.map = map;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if (_polyNav != null)
			{
				// Removing a handler that is not attached does nothing in C#, so this is harmless
				// if Awake or OnEnable never subscribed.
				_polyNav.OnDestinationReached -= OnDestinationReached;
				_polyNav.OnDestinationInvalid -= OnDestinationInvalid;
			}

			_barkUI.textMeshProUGUI.text = string.Empty;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_polyNav != null)
			{
				_polyNav.OnDestinationReached -= OnDestinationReached;
				_polyNav.OnDestinationInvalid -= OnDestinationInvalid;
			}
		}

		public override void Awake()
		{
			base.Awake();

			FacingLeft = true;
			_polyNav = GetComponent<PolyNavAgent>();
			// Requires a child named "BarkUI" holding a TextMeshProBarkUI; without it Find returns
			// null and this line throws.
			_barkUI = transform.Find("BarkUI").GetComponent<TextMeshProBarkUI>();
			_overrideActorName = transform.GetOrAddComponent<OverrideActorName>();

			if (_polyNav != null)
			{
				_polyNav.OnDestinationReached += OnDestinationReached;
				_polyNav.OnDestinationInvalid += OnDestinationInvalid;
			}
		}

		public override void SpeedChanged(float speed)
		{
			Debug.Log("speed : " + speed, gameObject);

			// Only the agent's top speed changes. A character without a PolyNavAgent logs the
			// value and ignores it.
			if(_polyNav != null)
			{
				_polyNav.maxSpeed = speed;
			}
		}

		/// <summary>
		/// Starts a walk: the body's nav obstacle is disabled while the character moves, and
		/// OnReached later calls StopMove to enable it again.
		/// </summary>
		public virtual System.Collections.IEnumerator Move(Vector2 pos)
        {
            // 충돌체크로 인해 막히는 일이 발생할 경우 근본적인 문제 해결이 안되서 일단 컬라이더 비활성화로 처리
            if(_polygonCollider2D != null)
            {
                characterAutoAction.polyNavObstacle.enabled = false;
				// Waits one frame between disabling the obstacle and requesting the path.
				yield return null;
            }

            characterAutoAction.updateAnimation = true;
            // OnReached receives the result whether the goal was reached or not, and stops the
            // move in either case.
            _polyNav.SetDestination(pos, OnReached);
        }

        public virtual void StopMove()
		{
            if(_polyNav != null)
            {
                _polyNav.Stop();
            }
            
            // Only bodies that carry a PolygonCollider2D had their obstacle disabled in Move, so
            // the same test decides re-enabling.
            if(_polygonCollider2D != null)
            {
                characterAutoAction.polyNavObstacle.enabled = true;
            }
		}

		public virtual void SwapCharacter(SwapCharacterInfo dest)
		{
		}

		/// <summary>
		/// Stops walking first, then turns toward the target after the frame ends, so the facing is
		/// not overwritten by the move that was just stopped.
		/// </summary>
		public virtual System.Collections.IEnumerator LookAt(Transform target)
		{
			Debug.Log("LookAt : " + target.name, gameObject);
			StopMove();

			yield return new WaitForEndOfFrame();

			if(characterAutoAction != null)
			{
				characterAutoAction.SetDirection(target.position);
			}
		}

		public override System.Collections.IEnumerator FadeIn(float duration = 1.5f)
		{
			Debug.Log("FadeIn", gameObject);
			yield return null;

			// Waits one frame, then runs the body's own fade to completion.
			yield return StartCoroutine(characterAutoAction.FadeIn(duration));
            
        }

		public override System.Collections.IEnumerator FadeOut(bool dontDestroy = false, float duration = 1.5f)
		{
			Debug.LogFormat(gameObject, "dontDestroy : {0}, duration : {1}", dontDestroy, duration);

			// A duration of zero or less skips the fade and hides or resets the character at once.
			if(duration > 0.0f)
				yield return StartCoroutine(characterAutoAction.FadeOut(duration));

			// dontDestroy only deactivates the object. Otherwise ResetObject either returns it to
			// the pool or destroys it.
			if(dontDestroy)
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
			Debug.Log("SetVisible : " + visible, gameObject);
			if (visible)
			{
                characterAutoAction.SetVisible();
			}
			else
			{
                characterAutoAction.SetInvisible();
			}
		}

		/// <summary>
		/// 오브젝트 풀링을 사용하는 캐릭터를 위한 초기화 함수
		/// </summary>
		public virtual void SetupCharacter(string statusKey)
		{
			Debug.Log("[SetupCharacter]", gameObject);

            Debug.Log("statusKey : " + statusKey, gameObject);

            // statusKey selects one object-status record. Its body type, direction and default
            // animation drive the three setup steps below.
            GDEGame_ObjectStatusDataData gdeGameObjectStatus = new GDEGame_ObjectStatusDataData(statusKey);

			// Marks this object as pooled so that ResetObject later releases it instead of
			// destroying it.
			_isObjectPoolObj = true;

			// 바디 초기화
			SetupBody(gdeGameObjectStatus);
			// 애니메이션 클립 정보 초기화
			SetupAnimationClip(gdeGameObjectStatus);
            // 캐릭터별 커스텀 세팅을 초기화
            SetupCustomSetting(gdeGameObjectStatus);

            // Unity cannot start a coroutine on an inactive GameObject, so the trigger setup is
            // skipped while the object is hidden.
            if(gameObject.activeSelf)
            {
                StartCoroutine(SetupTriggerIconAndTriggerBoxAndGossipUI());
            }
		}

        public override void SetupObjectExecuted(SetupObjectCommand command)
		{
			base.SetupObjectExecuted(command);
			
            StartCoroutine(SetupTriggerIconAndTriggerBoxAndGossipUI());
		}

        protected virtual void SetupCustomSetting(GDEGame_ObjectStatusDataData gdeGameObjectStatus)
		{
            Debug.Log("[SetupCustomSetting]", gameObject);

            // The prefab path uses the GameObject's name. When no prefab exists for that name,
            // nothing is added.
            var customSetting = Resources.Load<GameObject>("Prefabs/Characters/CustomSettings/" + name);

            if(customSetting == null)
                return;

            var settingGameObj = Instantiate(customSetting) as GameObject;

            settingGameObj.transform.SetParent(transform, false);
            settingGameObj.name = "CustomSetting";
		}

		protected virtual void SetupBody(GDEGame_ObjectStatusDataData gdeGameObjectStatus)
		{
			Debug.Log("SetupBody. bodyType : " + gdeGameObjectStatus.bodyType, gameObject);
			// 바디 정보가 있어야만 캐릭터 초기화하게 하기
			if (string.IsNullOrEmpty(gdeGameObjectStatus.bodyType))
			{
                Debug.LogWarningFormat("bodyType is empty or null. please input bodyType. ObjectName : {0}, Key : {1}", name, gdeGameObjectStatus.Key);
				return;
			}

            Debug.LogFormat(gameObject, "curBody : {0}, nextBody : {1}", bodyType, gdeGameObjectStatus.bodyType);

            if (body != null)
            {
                // Same body type: for example current "A" and requested "A". The existing body is
                // reused, and only its auto action is reset and given the new direction settings.
                if (string.Equals(bodyType, gdeGameObjectStatus.bodyType))
                {
                    characterAutoAction.Reset();
                    characterAutoAction.characterDirectionType = MMTools.ConvertStringToEnum<CharacterDirectionType>(gdeGameObjectStatus.directionType);
                    characterAutoAction.isDirectionChangeAvailable = gdeGameObjectStatus.isDirectionChangeAvailable;
                    return;
                }

                // Different body type: the old body is destroyed and a new one is built below.
                // Unity's Destroy removes the object at the end of the frame, so both can exist
                // briefly.
                Destroy(body.gameObject);
            }

			Debug.Log("Instantiate Body : " + gdeGameObjectStatus.bodyType, gameObject);

			// CacheLifeTime.World is passed to ResourceManager along with the loaded body prefab.
			var prefab = ResourceManager.Load<GameObject>("Prefabs/Characters/Bodies/", gdeGameObjectStatus.bodyType, ResourceManager.CacheLifeTime.World);
			var bodyGameObject = Instantiate(prefab) as GameObject;

            body = bodyGameObject.transform;
			body.SetParent(transform, false);

			_boneAni = body.GetComponent<SmoothMoves.BoneAnimation>();

			// From here on, every call to characterAutoAction acts on this new body.
			characterAutoAction = body.GetComponent<CharacterAutoAction>();

            characterAutoAction.Reset();

            characterAutoAction.characterDirectionType = MMTools.ConvertStringToEnum<CharacterDirectionType>(gdeGameObjectStatus.directionType);
            characterAutoAction.isDirectionChangeAvailable = gdeGameObjectStatus.isDirectionChangeAvailable;

			// Stored only after a successful build, so the same-type check above compares against
			// the body that actually exists.
			bodyType = gdeGameObjectStatus.bodyType;

			// .Collider가 없는 오브젝트들이 있으니 null 체크하기
			_polygonCollider2D = body.GetComponent<PolygonCollider2D>();

			body.name = "Body";

			Debug.Log("InstantiateBody Succuess", gameObject);
		}

		/// <summary>
		/// 애니메이션 클립 정보를 초기화 함수
		/// </summary>
		protected virtual void SetupAnimationClip(GDEGame_ObjectStatusDataData gdeGameObjectStatus)
		{
            Debug.Log("[SetupAnimationClip] " + gdeGameObjectStatus.defaultAnimationName, gameObject);
			// Without a default animation name, the body keeps whatever idle animation it already
			// has.
			if (string.IsNullOrEmpty(gdeGameObjectStatus.defaultAnimationName))
			{
				Debug.Log("default animation is empty : " + gdeGameObjectStatus.Key, gameObject);
				return;
			}

            characterAutoAction.SetIdleAnimation(gdeGameObjectStatus.defaultAnimationName);

			Debug.Log("characterAutoAction.IdleAnimClipName : " + gdeGameObjectStatus.defaultAnimationName, gameObject);
		}

		protected virtual System.Collections.IEnumerator SetupTriggerIconAndTriggerBoxAndGossipUI()
		{
			// Does nothing here. SetupCharacter and SetupObjectExecuted start it as a coroutine,
			// so a subclass can place trigger UI over several frames.
			yield break;
		}

		public virtual void OnBarkStart(Transform actor) { }
		public virtual void OnBarkEnd(Transform actor) { }
		public virtual void OnBarkLine(Subtitle subtitle)
		{

		}

		public void OnReached(bool isReached)
		{
			StopMove();
		}

		public void OnDestinationReached()
		{
		}

		public void OnDestinationInvalid()
		{
		}

		// bark ui의 숨김 여부도 처리
		public override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
		{
			base.OnGameStatusNormalChanged(data);

			// Only a bark still playing is shown again; when the game status returns to normal,
			// finished barks stay hidden.
			if (_barkUI != null && _barkUI.IsPlaying)
			{
				_barkUI.Show();
			}
		}

		public override void OnGameStatusEventChanged(GameStatusChangedEvent data)
		{
			base.OnGameStatusEventChanged(data);

			if (_barkUI != null)
			{
				_barkUI.Hide();
			}
		}

		public override void ResetObject()
		{
			base.ResetObject();

            Debug.Log("ResetObjectForPooling", gameObject);
            Debug.LogFormat(gameObject, "isObjectPoolObj : {0}, isObjectInUse : {1}", _isObjectPoolObj, isObjectInUse);

			// The character is removed from the game manager's character collection whether it is
			// pooled or destroyed.
			this.Publish(new RemoveItemInGameManagerCollectionCommand
			{
				CollectionType = CollectionType.Character,
				Item = gameObject
			});

			// 오브젝트 풀링을 사용하는데, 생성된 오브젝트인 경우에는 실제 삭제하지 않음
            if(_isObjectPoolObj)
            {
                StopMove();
               
                // A pooled character stays in the scene: its movement stops and it is marked free
                // for reuse.
                isObjectInUse = false;
            }
			else
			{
                Destroy(gameObject);
			}
		}
	}
}

/*
 * Drives an orthographic camera in a 2D field: after a level-start event supplies the field's
 * boundary collider, Update makes the camera trail the player-tagged transform with per-axis dead
 * zones and lerp smoothing, then clamps it so the view stays inside the boundary. Scripted effects
 * such as shakes, focus moves and zooms run either as coroutines that clear and then set
 * completion flags, or as DOTween sequences that take an optional end callback. Several of them
 * clear isFollowing while they move the transform, so FollowTarget does not fight them. Zooms
 * scale from the size captured in OnFieldLoaded, so a field must load before zooming.
 */
using System.Collections;
using uFrame.Kernel;
using UnityEngine;
using Welravia;
using UniRx;
using DG.Tweening;

public class CameraMoveController : uFrame.Kernel.uFrameComponent
{
    /// <summary>
    /// Cached follow target. While it is null, the getter looks up the object tagged Player on
    /// every read, so assigning null makes the next read search again.
    /// </summary>
    Transform _target;
    public Transform target {
        get {
            if (_target == null) {
                var g = GameObject.FindWithTag ("Player");
                if (g != null) {
                    _target = g.transform;
                }
            }
            return _target;
        }
        set {
            _target = value;
        }
    }

    public Vector2 targetOffset = Vector2.zero;
    /// <summary>
    /// Pixels per world unit, used to turn the UI reference resolution into an orthographic size;
    /// e.g. a 1080-pixel-high reference gives 1080 / 2 / 100 = 5.4.
    /// </summary>
    const float _PIXEL_PER_UNIT = 100f;
    
    Transform _background;

    /// <summary>
    /// FollowTarget moves an axis only when the gap between the camera and the offset target on
    /// that axis exceeds this value, so y has its own dead zone as well.
    /// </summary>
    public Vector2 margin; // Distance in the x axis the player can move before the camera follows.
    /// <summary>
    /// Per-axis lerp rate, multiplied by Time.deltaTime; e.g. 5 at 60 fps closes about 8% of the
    /// remaining gap each frame, and 0 stops movement on that axis.
    /// </summary>
    public Vector2 smoothing; // How smooth the camera movement is.
    public bool isFollowing;
    bool _oldFollowFlag;

    BoxCollider2D _cameraBoundary;                       // The collider2d component attached to the cameraBoundary.
    Vector3 _min;                                      // The minimum x and y coordinates the camera can have.
    Vector3 _max;                                      // The maximum x and y coordinates the camera can have.

    /// <summary>
    /// Orthographic size recorded at the start of OnFieldLoaded, before SetOrthographicSize changes
    /// it; zoom ratios divide this value.
    /// </summary>
    float _defaultCameraSize;
    Camera _cam;

    const bool _camFadeIn = true;
    const bool _camFadeOut = false;

    /// <summary>
    /// Each of these flags is cleared when its coroutine-based effect starts and set when that
    /// effect finishes; the DOTween methods do not touch them.
    /// </summary>
    [HideInInspector]
    public bool shakeEnd = true;
    [HideInInspector]
    public bool focusMoveEnd = true;
    [HideInInspector]
    public bool zoomEnd = true;


    void Awake()
    {
        _cam = GetComponent<Camera>();
    }

    /// <summary>
    /// When set, OnGUI draws buttons that trigger the tween effects with fixed values.
    /// </summary>
    public bool tweenCamTest;
    protected override void Start()
    {
        base.Start();
        // A level-start event locates the boundary and sizes the camera, and a level-end event
        // drops the boundary, which stops following in Update. DisposeWith ends both subscriptions
        // along with this component.
        this.OnEvent<LevelStartReadyEvent>().Where(a => a.State == LevelStartReadyEventState.Start).Subscribe(_ =>
        {
            OnFieldLoaded();
        }).DisposeWith(this);

        this.OnEvent<LevelEndReadyEvent>().Where(a => a.State == LevelEndReadyEventState.End).Subscribe(_ =>
        {
            OnFieldUnloaded();
        }).DisposeWith(this);
    }

    private void OnGUI()
    {
        if (!tweenCamTest) return;

        if (GUI.Button(new Rect(0, 0, 50, 20), "Shake"))
        {
            TweenCameraShake(new Vector2(1, 1), 5, 1);
        }
        if (GUI.Button(new Rect(50, 0, 50, 20), "MoveAround"))
        {
            TweenCameraMoveRound(transform.position + Vector3.left * 3.0f, 2.0f, 1);
        }
        if (GUI.Button(new Rect(100, 0, 50, 20), "Move"))
        {
            TweenCameraMove(transform.position + Vector3.left*3.0f, 1.0f);
        }
        if (GUI.Button(new Rect(150, 0, 50, 20), "MoveRelease"))
        {
            TweenCameraMoveReturn();
        }
        if ( GUI.Button(new Rect(0, 50, 50, 20), "ZoomIn"))
        {
            TweenCameraZoom(3.0f, 1.0f);
        }
        if (GUI.Button(new Rect(50, 50, 50, 20), "ZoomOut"))
        {
            TweenCameraZoom(5.4f, 1.0f);
        }
    }

    // PixelPerfect
    void SetOrthographicSize()
    {
        // Sets the size so one world unit spans _PIXEL_PER_UNIT pixels of the canvas reference
        // height, then shrinks it on screens wider than the reference when the view would be wider
        // than the boundary. It reads _cameraBoundary, which OnFieldLoaded sets before calling it.
        var cameraUI = GameObject.FindWithTag("GameUICanvas");
        if (cameraUI == null)
        {
            Debug.LogError("should not ouccr!!. Could not find GameUICanvas.");
            return;
        }

        var canvasScale = cameraUI.GetComponent<UnityEngine.UI.CanvasScaler>();

        Debug.Log("Screen Width, Height : " + Screen.width + ", " + Screen.height);

        float currentAspectRatio = (float)Screen.width / Screen.height;
        float refAspectRatio = canvasScale.referenceResolution.x / canvasScale.referenceResolution.y;

        Debug.LogFormat("refAspectRatio : {0}, currenctAspectRatio : {1}", refAspectRatio, currentAspectRatio);

        _cam.orthographicSize = canvasScale.referenceResolution.y / 2 / _PIXEL_PER_UNIT;

        // Screen width in reference pixels at the unshrunk size, compared with the boundary width
        // converted at the same pixels per unit.
        var actualCamWidth = currentAspectRatio * canvasScale.referenceResolution.y;
        var camBoundarySizeInPixel = _cameraBoundary.size.x * _PIXEL_PER_UNIT;

        Debug.Log("Cam Boundary Size in pixel : " + camBoundarySizeInPixel);
        Debug.Log("actualCamWidth : " + actualCamWidth);

        // 보다 옆면이 넓을 수 있는 상황일 경우, 옆면이 비치지 않도록 카메라를 작게,,,,
        if( currentAspectRatio > refAspectRatio && actualCamWidth > camBoundarySizeInPixel )
        {
            // E.g. a 1920x1080 reference (ratio 1.78) on a 2560x1080 screen (ratio 2.37) with a
            // 20-unit boundary (2000 pixels): actualCamWidth is about 2560, so the size becomes
            // 5.4 * 1.78 / 2.37 ≈ 4.05, and the visible width returns to 19.2 units.
            _cam.orthographicSize = _cam.orthographicSize * (refAspectRatio / currentAspectRatio);
        }

        Debug.Log("_cam.orthographicSize : " + _cam.orthographicSize);
    }
    public void OnFieldLoaded()
    {
        _defaultCameraSize = _cam.orthographicSize;

        // Find a reference to the Field's BoxCollider2D component up at the hierarchy
        var boundaryObject = GameObject.Find ("_GameSceneRoot/Field/CameraBoundary");
        // If the boundary object or its collider is missing, _cameraBoundary stays null, sizing is
        // skipped and Update never follows.
        _cameraBoundary = boundaryObject != null ? boundaryObject.GetComponent<BoxCollider2D>() : null;
        if (_cameraBoundary != null)
        {
            SetOrthographicSize();
        }
    }
    public void OnFieldUnloaded()
    {
        // Clearing the boundary is what halts FollowTarget between levels.
        _cameraBoundary = null;
    }

    void Update()
    {
        // FollowTarget dereferences both target and _cameraBoundary, so every check here is
        // needed. Reading target repeats the tag lookup each frame while no player exists.
        if (target != null && target.gameObject.activeSelf && isFollowing && _cameraBoundary != null)
        {
            FollowTarget();
        }
    }

    void FollowTarget()
    {
        float x = transform.position.x;
        float y = transform.position.y;

        var targetPos = target.position;
        float target_x = targetPos.x + targetOffset.x;
        float target_y = targetPos.y + targetOffset.y;

        // If the player has moved beyond the x margin...
        if (Mathf.Abs(x - target_x) > margin.x)
        {
            // ... the target x coordinate should be a Lerp between the camera's current x position and the players current x position.
            x = Mathf.Lerp(x, target_x, smoothing.x * Time.deltaTime);
        }

        // If the player has moved beyond the y margin...
        if (Mathf.Abs(y - target_y) > margin.y)
        {
            y = Mathf.Lerp(y, target_y, smoothing.y * Time.deltaTime);
        }

        // half of the camera width
        var camHorzExtent = _cam.orthographicSize * ((float)Screen.width / Screen.height);

        // When the boundary is narrower than the view, min exceeds max and the camera centres on
        // the boundary instead of clamping; e.g. bounds 0..10 with a half-width of 6 give min 6
        // and max 4, so x becomes 5.
        float boundsMinX = _cameraBoundary.bounds.min.x + camHorzExtent;
        float boundsMaxX = _cameraBoundary.bounds.max.x - camHorzExtent;
        if( boundsMinX > boundsMaxX )
        {
            x = _cameraBoundary.bounds.center.x;
        }
        else
        {
            x = Mathf.Clamp(x, boundsMinX, boundsMaxX);
        }

        // The vertical half-extent is the orthographic size itself, and the same centring rule
        // applies when the boundary is shorter than the view.
        float boundsMinY = _cameraBoundary.bounds.min.y + _cam.orthographicSize;
        float boundsMaxY = _cameraBoundary.bounds.max.y - _cam.orthographicSize;

        if( boundsMinY > boundsMaxY )
        {
            y = _cameraBoundary.bounds.center.y;
        }
        else
        {
            // The target x and y coordinates should not be larger than the maximum or smaller than the minimum.
            y = Mathf.Clamp(y, boundsMinY, boundsMaxY);
        }

        // Set the camera's position to the target position with the same z component.
        transform.position = new Vector3(x, y, transform.position.z);
    }


    // Camera Target Set
    public void SwapTarget(Transform target, bool isDirect, bool isSmoothSpeedChange, Vector2 smoothSpeed = new Vector2())
    {
        // Assigns through the property. isDirect snaps x and y to the new target at once and keeps
        // z. smoothSpeed replaces smoothing only when isSmoothSpeedChange is true, so the default
        // zero vector, which would freeze following, is not applied unless asked for.
        this.target = target;
        if (isDirect)
        {
            transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
        }
        if (isSmoothSpeedChange)
        {
            smoothing = smoothSpeed;
        }
    }


    public void CameraShaking(float x, float y,float speed, float duration)
    {
        shakeEnd = false;
        StartCoroutine(Shake(x, y, speed, duration));
    }

    /// <summary>
    /// Each pass offsets the camera by a random amount within ±x and ±y, then moves it back by the
    /// same amount. A negative speed makes both steps instant, with one frame per pass. Otherwise
    /// each step is a MoveTransformToDirection at twice the speed, with following paused meanwhile.
    /// Elapsed time is sampled at the top of each pass, so the last pass can end after duration.
    /// </summary>
    IEnumerator Shake(float x, float y, float speed, float duration)
    {
        float elapsedTime = 0;
        float timeStamp = 0;
        bool followState = isFollowing;
        timeStamp = Time.time;

        while (elapsedTime < duration)
        {
            elapsedTime = Time.time - timeStamp;
            float dx = Random.Range(-x, x);
            float dy = Random.Range(-y, y);

            var pos = transform.position;
            pos.x += dx;
            pos.y += dy;

            if (speed < 0)
            {
                transform.position = pos;
                yield return null;
            }
            else
            {
                // followState remembers that following was on before this step cleared it, so the
                // return step can turn it back on.
                if (isFollowing)
                {
                    followState = isFollowing;
                    isFollowing = false;
                }
                yield return StartCoroutine(MoveTransformToDirection(transform, new Vector2(dx, dy), speed*2));
            }

            pos = transform.position;
            pos.x -= dx;
            pos.y -= dy;

            if (speed < 0)
            {
                transform.position = pos;
            }
            else
            {
                yield return StartCoroutine(MoveTransformToDirection(transform, new Vector2(-dx, -dy), speed*2));
                if (followState)
                {
                    isFollowing = true;
                }
            }            
        }
        shakeEnd = true;
    }


    public void CameraFix(float x, float y, float speed)
    {
        focusMoveEnd = false;
        StartCoroutine(CamFocusFix(x, y, speed));
    }

    /// <summary>
    /// Glides by the offset from the current position to (x, y) at speed units per second and
    /// leaves following off; CameraFixRelease turns it back on.
    /// </summary>
    public IEnumerator CamFocusFix(float x, float y, float speed)
    {
        var direction = new Vector2(x - transform.position.x, y - transform.position.y);
        isFollowing = false;
        yield return StartCoroutine(MoveTransformToDirection(transform, direction, speed));
        focusMoveEnd = true;
    }
    public void CameraFixRelease()
    {
        isFollowing = true;
    }


    public void CameraFocusMove(float x, float y, float speed, float waitTime)
    {
        focusMoveEnd = false;
        StartCoroutine(CamFocusMove(x, y, speed, waitTime));  // how many seconds to wait between moves
    }

    /// <summary>
    /// Moves by the offset to (x, y), waits, then moves by the negated offset, so it returns to its
    /// start only if nothing else moved the camera meanwhile. It then restores the isFollowing
    /// value it found at the start.
    /// </summary>
    public IEnumerator CamFocusMove(float x, float y, float speed, float waitTime)
    {
        var direction = new Vector2(x - transform.position.x, y - transform.position.y);
        var followingStatus = isFollowing;

        if (isFollowing)  // turn off following to work
        {
            isFollowing = false;
        }

        yield return StartCoroutine(MoveTransformToDirection(transform, direction, speed));
        
        yield return new WaitForSeconds(waitTime);
        
        yield return StartCoroutine(MoveTransformToDirection(transform, -direction, speed));

        // restore to the former following state
        isFollowing = followingStatus;
        focusMoveEnd = true;
    }
    /// <summary>
    /// Interpolates t from its start to pos over distance / speed seconds, adding only the
    /// difference from the current position so z is untouched; e.g. 4 units at speed 2 take 2
    /// seconds. Lerp clamps its factor, so the last frame lands on pos.
    /// </summary>
    public IEnumerator CameraMove(Transform t, Vector2 pos, float speed)
    {
        var distance = Vector2.Distance(t.position, pos);
        var duration = distance / speed;
        var elapsedTime = 0.0f;

        Vector2 from = (Vector2)t.position;
        Vector2 to = pos;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            var newPos = Vector2.Lerp(from, to, elapsedTime / duration);
            newPos -= new Vector2(t.position.x, t.position.y);
            t.position += new Vector3(newPos.x, newPos.y, 0);
            yield return null;
        }
    }


    public void CameraZoom(float sizeRatio, float duration)
    {
        zoomEnd = false;
        // sizeRatio divides the field-load size: 2 halves it and zooms in, 0.5 doubles it and
        // zooms out.
        StartCoroutine(CamZoom(_defaultCameraSize/sizeRatio, duration));
    }

    /// <summary>
    /// Lerps from the current size to size over duration, then assigns size exactly so the end
    /// value does not depend on frame timing. A duration of zero or less skips the loop.
    /// </summary>
    public IEnumerator CamZoom(float size, float duration)
    {
        var currentSize = _cam.orthographicSize;
        var elapsedTime = 0.0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            _cam.orthographicSize = Mathf.Lerp(currentSize, size, elapsedTime / duration);
            yield return null;
        }
        _cam.orthographicSize = size;
        zoomEnd = true;
    }

    /// <summary>
    /// Waits one frame, then moves t by the offset pos at a constant speed in units per second. On
    /// the frame that passes duration, the overshoot is subtracted, so the total travelled equals
    /// the offset; e.g. an offset of 3 at speed 2 lasts 1.5 seconds. Only x and y change.
    /// </summary>
    public IEnumerator MoveTransformToDirection(Transform t, Vector2 pos, float speed)
    {
        var elapsedTime = 0.0f;

        Vector2 from = (Vector2)t.position;
        Vector2 to = from + pos;

        var distance = Vector2.Distance(from, to);
        var duration = distance / speed;
        var direction = (to - from).normalized;
        yield return null;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            Vector2 delta = direction * speed * Time.deltaTime;
            if (elapsedTime > duration)
            {
                delta -= direction * speed * (elapsedTime - duration);
            }
            t.position += new Vector3(delta.x, delta.y, 0);
            yield return null;
        }
    }

    // Only Use TWEEN for New cameraMoveController
    public void TweenCameraZoom(float ratio, float duration, UnityEngine.Events.UnityAction endAction = null)
    {
        Sequence s = DOTween.Sequence();
        // Tweens to the field-load size divided by ratio; endAction, if given, runs once the tween
        // has finished.
        s.Append(_cam.DOOrthoSize(_defaultCameraSize / ratio, duration));
        if( endAction != null)
        {
            s.AppendCallback(() => { endAction(); });
        }
        s.Play();
    }

    public void TweenCameraShake(Vector2 strength, float speed, float duration, UnityEngine.Events.UnityAction endAction = null)
    {
        Sequence s = DOTween.Sequence();
        // Vibrato is speed * 1.5 truncated to an int, with randomness 90 and no snapping; e.g.
        // speed 5 gives 7.
        s.Append(_cam.DOShakePosition(duration, strength, (int)(speed * 1.5f), 90, false));
        if (endAction != null)
        {
            s.AppendCallback(() => { endAction(); });
        }
        s.Play();
    }

    public void TweenCameraMoveRound(Vector3 targetPos, float speed, float waitDuration, UnityEngine.Events.UnityAction endAction = null)
    {
        // Moves out by the offset to targetPos, waits, then moves back by the opposite offset,
        // each leg lasting planar distance / speed. Following is switched off as the sequence
        // starts and on when it ends, whatever its earlier state. The blendable relative moves can
        // combine with other blendable tweens on the transform.
        Vector3 position = _cam.transform.position;
        var distance = Vector2.Distance(position, targetPos);
        var duration = distance / speed;

        Sequence s = DOTween.Sequence();
        s.AppendCallback(() => { isFollowing = false; });
        s.Append(_cam.transform.DOBlendableLocalMoveBy(targetPos - position, duration));
        s.AppendInterval(waitDuration);
        s.Append(_cam.transform.DOBlendableLocalMoveBy(position - targetPos, duration));
        s.AppendCallback(() => { isFollowing = true; });
        if (endAction != null)
        {
            s.AppendCallback(() => { endAction(); });
        }
        s.Play();
    }

    public void TweenCameraMove(Vector3 targetPos, float moveDuration, UnityEngine.Events.UnityAction endAction = null)
    {
        // Following is turned off immediately. TweenCameraMoveReturn only re-enables it and does
        // not move the camera back, leaving the return to FollowTarget's smoothing.
        isFollowing = false;
        Vector3 position = _cam.transform.position;
        Sequence s = DOTween.Sequence();
        s.Append(_cam.transform.DOBlendableLocalMoveBy(targetPos - position, moveDuration));
        if (endAction != null)
        {
            s.AppendCallback(() => { endAction(); });
        }
        s.Play();
    }

    public void TweenCameraMoveReturn()
    {
        isFollowing = true;
    }
}

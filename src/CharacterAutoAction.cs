/*
 * Drives a SmoothMoves BoneAnimation character: each frame it tints the mesh, works out a facing
 * from how far the object moved since the previous frame, and keeps a walk or idle clip named
 * base_index playing. Update runs color, then direction, then animation, and only afterwards
 * stores the position, so the direction step always compares against last frame's position. The
 * direction step raises _animIndexChanged, and the animation step consumes it in the same frame to
 * rebuild the clip name. PlayAnimation runs one-off clips by clearing updateAnimation, which
 * pauses the automatic walk/idle switching until the clip finishes or StopAnimation or
 * SetDirection(int) turns it back on. Mirroring is done by setting local x scale to -1.
 */
using Welravia;
using PolyNav;
using SmoothMoves;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

[RequireComponent(typeof(BoneAnimation))]
public class CharacterAutoAction : MonoBehaviour
{
    #region private, protecte fields
    /// <summary>
    /// Base names that Reset restores; a full clip name is the base plus an underscore and the
    /// direction index, for example Stand_1.
    /// </summary>
    private const string _DEFAULT_IDLE_ANIMATION_NAME_WITHOUT_INDEX = "Stand";
    private const string _DEFAULT_WALK_ANIMATION_NAME_WITHOUT_INDEX = "Walk";

    private Vector3 _prevPos;
    private Vector3 _posDiff;
    /// <summary>
    /// Compared with a squared distance, so 0.0001 means a move of more than 0.01 units between
    /// frames counts as walking.
    /// </summary>
    private float _diffThreshold;
    private BoneAnimation _boneAnim;
    private Coroutine _fadeCoroutine;
    /// <summary>
    /// Only Reset sets this, and Awake calls Reset, so after Awake CheckAndUpdateDirection takes
    /// its second branch.
    /// </summary>
    private bool _isInstantiate;
    private Transform _transform;

    private string _idleAnimNameWithoutIndex;
    private string _walkAnimNameWithoutIndex;

    private string _prevDefaultAnimationNameWithIndex;
    private string _curDefaultAnimNameWithIndex;

    private string _prevDefaultAnimationNameWithoutIndex;
    private string _curDefaultAnimNameWithoutIndex;
    /// <summary>
    /// Raised by the direction methods and SetIdleAnimation, then used and cleared by
    /// CheckAndUpdateAnimation. While it is set, CheckAndUpdateDirection skips its movement check,
    /// so a facing set from outside reaches the animation step.
    /// </summary>
    private bool _animIndexChanged;

    private Coroutine _playAnimationCoroutine;
    private Renderer _renderer;
    #endregion

    #region public fields
    public CharacterDirectionType characterDirectionType;
    public bool updateDirection = true;
    public bool updateAnimation = true;
    public bool updateColor = false;
    [System.NonSerialized]
    public int animIndex;
    [System.NonSerialized]
    public bool flipToRight;
    [System.NonSerialized]
    public bool isDirectionChangeAvailable;
    [System.NonSerialized]
    public PolyNavObstacle polyNavObstacle;
    [System.NonSerialized]
    public bool animEnd;
    [System.NonSerialized]
    public bool fadeEnd;
    #endregion

    /// <summary>
    /// Tint pushed to the bone mesh while updateColor is set; Fade interpolates its alpha.
    /// </summary>
    private Color wrappingColor = Color.white;
    /// <summary>
    /// Reused buffer for building default clip names so no new builder is made each frame.
    /// </summary>
    private StringBuilder _animClipName = new StringBuilder();

    /// <summary>
    /// Update reads _renderer every frame, so the object needs a Renderer as well as the required
    /// BoneAnimation; Reset at the end sets index, flags and base names before the first Update.
    /// </summary>
    private void Awake()
    {
        _boneAnim = GetComponent<BoneAnimation>();
        _renderer = GetComponent<Renderer>();
        polyNavObstacle = GetComponent<PolyNavObstacle>();
        _transform = transform;
        _diffThreshold = 0.0001f;
        Reset();
    }

    private void Update()
    {
        // Off-screen objects skip all per-frame work unless a color change is pending, so _prevPos
        // also stops updating and the first visible frame measures movement from the last visible
        // position.
        if( !_renderer.isVisible && !updateColor )
        {
            return;
        }
        CheckAndUpdateColor();
        CheckAndUpdateDirection();
        CheckAndUpdateAnimation();
        // Stored last so the next frame's direction step measures this frame's movement.
        _prevPos = _transform.position;
    }

    private void CheckAndUpdateColor()
    {
        if( updateColor )
        {
            _boneAnim.updateColors = true;
            _boneAnim.SetMeshColor(wrappingColor);
        }
        else
        {
            _boneAnim.updateColors = false;
        }
        // After a fade or instant color change has finished, the color has just been pushed once
        // more and further updates stop.
        if( fadeEnd )
        {
            updateColor = false;
        }
    }

    private void CheckAndUpdateDirection()
    {
        if( !_isInstantiate )
        {
            _prevPos = _transform.position;
        }
        else
        {
            // Skipped while an index change is still pending, so a facing from SetDirection or
            // SetIdleAnimation is not overwritten before the animation step uses it.
            if( !_animIndexChanged && updateDirection )
            {
                CalculateCharacterDirection(_transform.position);
            }
        }
        // Runs on every visible Update, so any change to flipToRight shows on the next frame.
        ApplyFlipToRight();
    }

    private void CheckAndUpdateAnimation()
    {
        // Cleared while a PlayAnimation clip runs, so the default clip is left alone meanwhile.
        if( updateAnimation )
        {
            _prevDefaultAnimationNameWithoutIndex = _curDefaultAnimNameWithoutIndex;
            _prevDefaultAnimationNameWithIndex = _curDefaultAnimNameWithIndex;

            // _posDiff is the last movement computed by CalculateCharacterDirection; above the
            // threshold the walk base is used, otherwise the idle base.
            if( _posDiff.sqrMagnitude > _diffThreshold )
            {

                // The name is rebuilt only on the first pass, when switching between walk and
                // idle, or after an index change. Example: previously idle, now moving with
                // animIndex 3, gives Walk_3.
                if( _prevDefaultAnimationNameWithIndex == null ||
                    !string.Equals(_prevDefaultAnimationNameWithoutIndex, _walkAnimNameWithoutIndex) ||
                    _animIndexChanged )
                {
                    _animClipName.Clear();
                    _animClipName.Append(_walkAnimNameWithoutIndex);
                    _animClipName.Append("_");
                    _animClipName.Digits(animIndex);
                    _curDefaultAnimNameWithIndex = _animClipName.ToString();
                    _curDefaultAnimNameWithoutIndex = _walkAnimNameWithoutIndex;
                }
            }
            else
            {
                if( _prevDefaultAnimationNameWithIndex == null ||
                    !string.Equals(_prevDefaultAnimationNameWithoutIndex, _idleAnimNameWithoutIndex) ||
                    _animIndexChanged )
                {
                    _animClipName.Clear();
                    _animClipName.Append(_idleAnimNameWithoutIndex);
                    _animClipName.Append("_");
                    _animClipName.Digits(animIndex);
                    _curDefaultAnimNameWithIndex = _animClipName.ToString();
                    _curDefaultAnimNameWithoutIndex = _idleAnimNameWithoutIndex;
                }
            }

            // Restarts the default clip whenever it is not playing, which also covers returning
            // from a one-off clip; the start is deferred to end of frame.
            if( !_boneAnim.IsPlaying(_curDefaultAnimNameWithIndex) )
            {
                StartCoroutine(PlayDefaultAnimation(_curDefaultAnimNameWithIndex));
            }

            _animIndexChanged = false;
        }
    }

    private IEnumerator PlayDefaultAnimation(string clipName)
    {
        // Stop before Play makes the clip restart from its beginning.
        yield return new WaitForEndOfFrame();
        _boneAnim.Stop();
        _boneAnim.Play(clipName);
    }

    private WrapMode GetAnimationWrapMode(string animNameIncludeIndex)
    {
        // Assumes the clip exists; PlayAnimation checks AnimationClipExists before calling this.
        int clipIndex = _boneAnim.GetAnimationClipIndex(animNameIncludeIndex);
        return _boneAnim.mAnimationClips[clipIndex].wrapMode;
    }

    #region public methods
    public void PlayAnimation(string animName, int numberOfAnimationPlay = 1, bool loop = false)
    {
        // Off-screen characters skip the clip but still report it as finished through animEnd.
        if( !_renderer.isVisible )
        {
            animEnd = true;
            return;
        }

        // Flip is taken from the raw name before adjustment, because adjustment folds an index
        // such as 6 onto 2 and the mirrored side would be lost. Example in eight-direction mode:
        // Attack_6 with no Attack_6 clip sets flipToRight, becomes Attack_2, and animIndex becomes
        // 2.
        SetFlipToRight(animName);
        animName = GetAdjustedAnimNameIncludedIndex(animName);

        if( !_boneAnim.AnimationClipExists(animName) )
        {
            Debug.Log("no animation clip : " + animName);
            return;
        }

        // Only clips that end on their own (Once) or hold their last frame (ClampForever) are
        // accepted; looping modes are refused.
        if( GetAnimationWrapMode(animName) != WrapMode.Once && GetAnimationWrapMode(animName) != WrapMode.ClampForever )
        {
            Debug.LogErrorFormat("{0}'s WrapMode is {1}. CharacterAnimation play only WrapMode.Once or ClampForever", animName, GetAnimationWrapMode(animName));
            return;
        }

        // Only one one-off clip runs at a time; a new call cancels the previous coroutine, and
        // updateAnimation stays off until the new one ends.
        if( _playAnimationCoroutine != null )
        {
            StopCoroutine(_playAnimationCoroutine);
        }
        _playAnimationCoroutine = StartCoroutine(PlayAnimationCoroutine(animName, numberOfAnimationPlay));

    }

    private IEnumerator PlayAnimationCoroutine(string animName, int numberOfAnimationPlay)
    {

        animEnd = false;
        // Pauses the default walk/idle switching in CheckAndUpdateAnimation until this clip is
        // done.
        updateAnimation = false;
        yield return new WaitForEndOfFrame();
        _boneAnim.Stop();
        _boneAnim.Play(animName);
        ApplyFlipToRight();

        // Counts plays: each time the clip stops, the count rises and the clip is replayed until
        // the count reaches numberOfAnimationPlay. Example with 2: first stop gives count 1 and a
        // replay, second stop gives 2 and the loop ends. With 0 the loop is skipped.
        if( GetAnimationWrapMode(animName) == WrapMode.Once )
        {
            int count = 0;
            while( count != numberOfAnimationPlay )
            {
                if( !_boneAnim.IsPlaying(animName) )
                {
                    if( ++count == numberOfAnimationPlay )
                    {
                        break;
                    }
                    else
                    {
                        _boneAnim.Play(animName);
                    }
                }
                yield return null;
            }

            yield return new WaitForEndOfFrame();

            // Pointing the current default name at the idle clip and re-enabling updateAnimation
            // lets the next Update, when standing still, find idle not playing and start it.
            string idleAnimName = _idleAnimNameWithoutIndex;
            idleAnimName = idleAnimName + "_" + animIndex;
            _curDefaultAnimNameWithIndex = idleAnimName;

            updateAnimation = true;
            Debug.Log("idleAnimName : " + idleAnimName);
        }

        // ClampForever clips reach this right after Play, so updateAnimation stays off and the
        // clip holds until StopAnimation or SetDirection(int) turns default animation back on.
        animEnd = true;
    }

    /// <summary>
    /// Only an enumerator, so callers must run it as a coroutine; it does not stop the bone
    /// animation itself but lets the next CheckAndUpdateAnimation replace the held clip with the
    /// default one.
    /// </summary>
    public IEnumerator StopAnimation()
    {
        yield return new WaitForEndOfFrame();
        updateAnimation = true;
        animEnd = true;
    }

    /// <summary>
    /// A name that exists as a clip is treated as unmirrored; otherwise a trailing _digit above 4
    /// turns mirroring on. Names without that suffix, and digits 0 to 4, leave flipToRight
    /// unchanged.
    /// </summary>
    public void SetFlipToRight(string animName)
    {
        if( _boneAnim.AnimationClipExists(animName) )
        {
            flipToRight = false;
        }
        else
        {
            if( IsAnimNameIncludedIndex(animName) )
            {
                int animIndex = int.Parse(animName.Substring(animName.Length - 1, 1));
                SetFlipToRight(animIndex);
            }
        }
    }

    public void SetFlipToRight(int animIndex)
    {
        // Only ever sets flipToRight to true; callers that need it cleared do so themselves.
        if( animIndex > 4 )
        {
            flipToRight = true;
        }
    }

    private void ApplyFlipToRight()
    {
        // Replaces the whole local scale with 1 or -1 on x and 1 on y and z, so any other scale on
        // this transform is overwritten.
        Vector3 localScale = Vector3.one;
        localScale.x = flipToRight == false ? 1 : -1;
        _transform.localScale = localScale;
    }

    public void CalculateCharacterDirection(Vector3 targetPos)
    {
        // When direction changes are disabled, _posDiff keeps its last value and the walk/idle
        // choice follows it.
        if( !isDirectionChangeAvailable )
        {
            return;
        }
        _animIndexChanged = false;

        // Measured from the position stored at the end of the previous Update.
        _posDiff = targetPos - _prevPos;

        if( _posDiff.sqrMagnitude > _diffThreshold )
        {
            // Atan2 with x first gives the angle from straight up: 0 moving up, 90 right, -90
            // left, 180 down, so a positive angle means the object moved right.
            float angle = Mathf.Atan2(_posDiff.x, _posDiff.y) * Mathf.Rad2Deg;
            if( angle > 0f )
            {
                flipToRight = true;
            }
            else
            {
                flipToRight = false;
            }

            if( characterDirectionType == CharacterDirectionType.Eight )
            {
                // Example: up-right is 45 degrees, 4 - 1 = 3; right is 90, giving 2; down-right is
                // 135, giving 1. Straight up (4) and straight down (0) have no mirrored form, so
                // flip is cleared.
                animIndex = 4 - Mathf.RoundToInt(Mathf.Abs(angle) / 45f);
                if( animIndex == 0 || animIndex == 4 )
                {
                    flipToRight = false;
                }
            }
            else if( characterDirectionType == CharacterDirectionType.Four )
            {
                //4 방향 캐릭터인 경우에는 애니메이션 방향이 상하만 존재하기때문에 좌우는 그냥 flip 처리한다.
                if( Mathf.Abs(angle) > 89f )
                {
                    // Angles more than 89 degrees from straight up, which includes exactly
                    // sideways, use index 1; the rest use 3.
                    animIndex = 1;
                }
                else
                {
                    animIndex = 3;
                }
            }
            // Flagged on every frame with movement above the threshold, even if the index did not
            // change, so the clip name is rebuilt each moving frame.
            _animIndexChanged = true;
        }
    }

    public void SetIdleAnimation(string animName)
    {
        Debug.Log("animName : " + animName);

        //인덱스가 포함된 패턴으로 들어온 경우
        if( IsAnimNameIncludedIndex(animName) )
        {
            // The base name must not contain an underscore, since only the first two split parts
            // are used; Stand_6 gives base Stand and raw index 6.
            string[] animationNames = animName.Split('_');
            string animNameWithoutIndex = animationNames[0];
            int animIndex = GetAdjustedAnimIndex(int.Parse(animationNames[1])); //인덱스
            string checkAnimationClip = animNameWithoutIndex + "_" + animIndex;

            if( !_boneAnim.AnimationClipExists(checkAnimationClip) )
            {
                Debug.LogError("animationclips doesn't exist : " + checkAnimationClip);
                return;
            }

            // Flip uses the raw index, so Stand_6 turns mirroring on while the stored index
            // becomes the folded one.
            SetFlipToRight(int.Parse(animationNames[1]));
            _idleAnimNameWithoutIndex = animationNames[0];

            // A changed index is flagged so the next animation pass rebuilds the clip name.
            if( animIndex != this.animIndex )
            {
                this.animIndex = animIndex;
                _animIndexChanged = true;
            }
        }
        //인덱스가 미 포함된 패턴으로 들어온 경우
        else
        {
            // Without an index the current animIndex is used to check that the clip exists.
            string checkAnimationClip = animName + "_" + animIndex;
            if( !_boneAnim.AnimationClipExists(checkAnimationClip) )
            {
                // Log calls here pass transform.parent.gameObject as context, which needs this
                // object to have a parent.
                Debug.LogError("animationclips doesn't exist : " + checkAnimationClip, transform.parent.gameObject);
                return;
            }

            _idleAnimNameWithoutIndex = animName;
        }
        Debug.LogFormat(transform.parent.gameObject, "idleAnimation : {0}, AnimIndex : {1}", _idleAnimNameWithoutIndex, animIndex);
    }

    public void SetWalkAnimation(string animNameWithoutIndex)
    {
        // Only the clip for the current animIndex is checked; other directions of the new base are
        // not.
        string checkAnimationClip = animNameWithoutIndex + "_" + animIndex;
        if( !_boneAnim.AnimationClipExists(checkAnimationClip) )
        {
            Debug.LogError("animationclips doesn't exist : " + checkAnimationClip);
            return;
        }
        _walkAnimNameWithoutIndex = animNameWithoutIndex;
    }

    public void SetDirection(Vector3 targetPos)
    {
        Debug.Log("[SetDirectionTo : " + targetPos, transform.parent.gameObject);
        if( !isDirectionChangeAvailable )
        {
            return;
        }

        // Same angle mapping as CalculateCharacterDirection, but measured from the current
        // position toward a target and without touching _posDiff, so the walk/idle choice is
        // unaffected.
        Vector3 distance = targetPos - transform.position;
        float angle = Mathf.Atan2(distance.x, distance.y) * Mathf.Rad2Deg;
        if( angle > 0f )
        {
            flipToRight = true;
        }
        else
        {
            flipToRight = false;
        }

        if( characterDirectionType == CharacterDirectionType.Eight )
        {
            animIndex = 4 - Mathf.RoundToInt(Mathf.Abs(angle) / 45f);
            if( animIndex == 0 || animIndex == 4 )
            {
                flipToRight = false;
            }
        }
        else if( characterDirectionType == CharacterDirectionType.Four )
        {
            //4 방향 캐릭터인 경우에는 애니메이션 방향이 상하만 존재하기때문에 좌우는 그냥 flip 처리한다.
            if( Mathf.Abs(angle) > 89f )
            {
                animIndex = 1;
            }
            else
            {
                animIndex = 3;
            }
        }
        // Makes the next CheckAndUpdateDirection skip its movement check, so this facing reaches
        // the animation step; when standing still it then stays, since CalculateCharacterDirection
        // only changes the index on movement.
        _animIndexChanged = true;
    }

    public void SetDirection(int directionIndex)
    {
        // A running one-off clip is cancelled and default animation restored before the new facing
        // is applied.
        if( _playAnimationCoroutine != null )
        {
            StopCoroutine(_playAnimationCoroutine);
            _boneAnim.Stop();
            animEnd = true;
            updateAnimation = true;
        }

        // Indices 5 to 8 face the mirrored side and are then folded onto 3 to 0. Example: 6 sets
        // flipToRight and, in eight-direction mode, animIndex 2.
        if( directionIndex > 4 )
        {
            flipToRight = true;
        }
        else
        {
            flipToRight = false;
        }

        this.animIndex = GetAdjustedAnimIndex(directionIndex);

        Debug.Log("animIndex : " + this.animIndex, transform.parent.gameObject);
        _animIndexChanged = true;
    }
    #endregion private methods

    /// <summary>
    /// Folds 5 to 8 onto 3 to 0 as 8 minus the index, then collapses by direction type: None always
    /// gives 1, Four gives 1 for 0 or 1 and 3 for anything higher, Eight keeps the folded value.
    /// Example in Four mode: 6 becomes 2, then 3.
    /// </summary>
    private int GetAdjustedAnimIndex(int animIndex)
    {
        if( animIndex > 4 )
        {
            animIndex = 8 - animIndex;
        }

        //방향성이 없는 캐릭터인 경우
        if( characterDirectionType == CharacterDirectionType.None )
        {
            animIndex = 1;
        }
        else if( characterDirectionType == CharacterDirectionType.Four )
        {
            if( animIndex > 1 )
            {//4 방향 캐릭터인 경우에는 애니메이션 방향이 상하만 존재하기때문에 좌우는 그냥 flip 처리한다.
                animIndex = 3;
            }
            else
            {
                animIndex = 1;
            }
        }

        return animIndex;
    }

    /// <summary>
    /// Returns a clip name carrying the adjusted index and stores that index in animIndex as a side
    /// effect. Example in eight-direction mode: Attack_7 becomes Attack_1; Attack becomes Attack_
    /// plus the current animIndex.
    /// </summary>
    public string GetAdjustedAnimNameIncludedIndex(string animName)
    {
        //인덱스가 포함된 패턴으로 들어온 경우
        if( IsAnimNameIncludedIndex(animName) )
        {
            int animIndex = int.Parse(animName.Substring(animName.Length - 1, 1));
            int adjustedAnimIndex = GetAdjustedAnimIndex(animIndex);

            //인덱스를 바꾸어야 하는 경우
            if( animIndex != adjustedAnimIndex )
            {
                // Replace swaps every occurrence of that digit, so the name is expected to contain
                // it only in the suffix.
                animName = animName.Replace(animIndex.ToString(), adjustedAnimIndex.ToString());
            }
            this.animIndex = adjustedAnimIndex;
        }
        //인덱스가 미 포함된 패턴으로 들어온 경우
        else
        {
            animName = animName + "_" + this.animIndex;
        }

        return animName;
    }

    private bool IsAnimNameIncludedIndex(string animName)
    {
        // Matches an underscore and one digit at the very end: Walk_3 matches, Walk_12 and Walk do
        // not.
        var match = Regex.Match(animName, @"_\d{1}$");
        return match.Success;
    }

    public void SetInvisible()
    {
        // Applies full transparency at once instead of fading; fadeEnd makes the next
        // CheckAndUpdateColor push the color once more and clear updateColor.
        Debug.Log("SetInvisible", transform.parent.gameObject);
        if( _fadeCoroutine != null )
        {
            StopCoroutine(_fadeCoroutine);
            _fadeCoroutine = null;
        }
        updateColor = true;
        wrappingColor = new Color(1f, 1f, 1f, 0f);
        _boneAnim.updateColors = true;
        _boneAnim.SetMeshColor(wrappingColor);
        fadeEnd = true;
    }

    public void SetVisible()
    {
        // Unlike SetInvisible the color is not pushed here; the next Update applies white, running
        // even off-screen because updateColor is set, and then clears updateColor.
        if( _fadeCoroutine != null )
        {
            StopCoroutine(_fadeCoroutine);
            _fadeCoroutine = null;
        }
        updateColor = true;
        wrappingColor = Color.white;
        fadeEnd = true;
    }

    private IEnumerator Fade(bool fadeIn, float duration = 1.5f)
    {
        // Keeps the current RGB and interpolates only alpha toward 1 or 0; CheckAndUpdateColor
        // pushes each step because fadeEnd stays false until the end. A duration of 0 or less
        // skips the loop and leaves the color unchanged.
        var elapsed = 0f;

        var from = wrappingColor;
        var to = from;
        to.a = fadeIn == true ? 1f : 0f;

        updateColor = true;
        _boneAnim.updateColors = true;
        while( elapsed < duration )
        {
            elapsed += Time.deltaTime;
            var step = Mathf.Clamp((elapsed / duration), 0f, 1f);
            wrappingColor = Color.Lerp(from, to, step);
            yield return null;
        }

        // After a fade-in color updates stop at once; after a fade-out updateColor stays set until
        // CheckAndUpdateColor sees fadeEnd and clears it.
        if( fadeIn )
        {
            updateColor = false;
        }
        _fadeCoroutine = null;
        fadeEnd = true;
    }

    public IEnumerator FadeIn(float duration = 1.5f)
    {
        // Callers yield on this to wait for the fade; if one is already running it only logs and
        // ends at once, leaving fadeEnd as it was.
        if( _fadeCoroutine == null )
        {
            fadeEnd = false;
            yield return _fadeCoroutine = StartCoroutine(Fade(true, duration));
        }
        else
        {
            Debug.Log("another fade coroutine running. try later", transform.parent.gameObject);
        }
    }

    public IEnumerator FadeOut(float duration = 1.5f)
    {
        // Same single-fade guard as FadeIn, fading alpha to 0.
        if( _fadeCoroutine == null )
        {
            fadeEnd = false;
            yield return _fadeCoroutine = StartCoroutine(Fade(false, duration));
        }
        else
        {
            Debug.Log("another fade coroutine running. try later", transform.parent.gameObject);
        }
    }

    public void Reset()
    {
        // Restores default index, flags, color and base names, and takes the current position as
        // the previous one so no movement is seen on the next frame; the fade handle is cleared
        // without stopping the fade, and flipToRight, updateAnimation and updateColor are left as
        // they are.
        _fadeCoroutine = null;
        _prevPos = transform.position;
        _posDiff = Vector3.zero;
        animIndex = 1;
        animEnd = true;
        fadeEnd = true;
        wrappingColor = Color.white;
        _isInstantiate = true;
        _animIndexChanged = false;
        _idleAnimNameWithoutIndex = _DEFAULT_IDLE_ANIMATION_NAME_WITHOUT_INDEX;
        _walkAnimNameWithoutIndex = _DEFAULT_WALK_ANIMATION_NAME_WITHOUT_INDEX;
    }
}

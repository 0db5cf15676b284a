/*
 * Eases three values on this camera's object, the screen colour, the corner colour and the focus
 * size, toward a target over a duration, each with its own coroutine. Each setter first stops any
 * running change of the same value, so a new call replaces the old one and the next ease starts
 * from wherever the value had reached. The matching end flag is false while an ease runs and true
 * once it finishes or is skipped, so callers can poll it. Only the screen colour is driven by the
 * kernel event.
 */
using UnityEngine;
using System.Collections;
using uFrame.Kernel;

using UniRx;

/// <summary>
/// The field camera's filter: the screen colour (gray is the plain picture, black a faded-out one), a coloured
/// corner frame and a focus circle, each changed over a duration; filterEnd, cornerEnd and fadeEnd tell when the
/// change is done. It carries out the CameraFilterCommand.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraFilter : uFrame.Kernel.uFrameComponent
{
	public Color screenColor = Color.gray;

	public Color cornerColor = Color.clear;

	public float focusSize;

	[HideInInspector]
	public bool filterEnd = true;

	[HideInInspector]
	public bool cornerEnd = true;

	[HideInInspector]
	public bool fadeEnd = true;

	private Coroutine _screenFilterCoroutine;
	private Coroutine _cornerCoroutine;
	private Coroutine _focusCoroutine;

	public override void KernelLoaded()
	{
		base.KernelLoaded();

		// Subscribed once the kernel has loaded and disposed with this component; the command's
		// colour and duration go straight to SetScreenFilter.
		this.OnEvent<Welravia.CameraFilterCommand>().Subscribe(a =>
		{
			SetScreenFilter(a.Color, a.Duration);
		}).DisposeWith(this);
	}

	public void SetScreenFilter(Color c, float duration = 0f)
	{
		if (_screenFilterCoroutine != null)
		{
			StopCoroutine(_screenFilterCoroutine);
			_screenFilterCoroutine = null;
		}

		// A zero or negative duration snaps the value and marks the change done, which also keeps
		// the coroutine from dividing by zero.
		if (duration <= 0f)
		{
			screenColor = c;
			filterEnd = true;
			return;
		}

		filterEnd = false;
		_screenFilterCoroutine = StartCoroutine(ChangeScreenFilter(c, duration));
	}

	public void SetCorner(Color c, float duration)
	{
		if (_cornerCoroutine != null)
		{
			StopCoroutine(_cornerCoroutine);
			_cornerCoroutine = null;
		}

		if (duration <= 0f)
		{
			cornerColor = c;
			cornerEnd = true;
			return;
		}

		cornerEnd = false;
		_cornerCoroutine = StartCoroutine(ChangeCorner(c, duration));
	}

	public void FocusFade(float targetSize, float duration)
	{
		if (_focusCoroutine != null)
		{
			StopCoroutine(_focusCoroutine);
			_focusCoroutine = null;
		}

		if (duration <= 0f)
		{
			focusSize = targetSize;
			fadeEnd = true;
			return;
		}

		fadeEnd = false;
		_focusCoroutine = StartCoroutine(ChangeFocus(targetSize, duration));
	}

	private IEnumerator ChangeScreenFilter(Color c, float duration)
	{
		Color from = screenColor;
		float elapsedTime = 0.0f;
		do
		{
			// Time is added before the lerp, so the first frame already moves; with duration 2,
			// after 1 second the colour is halfway from the start colour, and Clamp01 holds the
			// last frame's overshoot at the target.
			elapsedTime += Time.deltaTime;
			screenColor = Color.Lerp(from, c, Mathf.Clamp01(elapsedTime / duration));
			yield return null;
		} while (elapsedTime < duration);
		_screenFilterCoroutine = null;
		filterEnd = true;
	}

	private IEnumerator ChangeCorner(Color c, float duration)
	{
		Color from = cornerColor;
		float elapsedTime = 0.0f;
		do
		{
			elapsedTime += Time.deltaTime;
			cornerColor = Color.Lerp(from, c, Mathf.Clamp01(elapsedTime / duration));
			yield return null;
		} while (elapsedTime < duration);
		_cornerCoroutine = null;
		cornerEnd = true;
	}

	private IEnumerator ChangeFocus(float targetSize, float duration)
	{
		float from = focusSize;
		float elapsedTime = 0.0f;
		do
		{
			elapsedTime += Time.deltaTime;
			focusSize = Mathf.Lerp(from, targetSize, Mathf.Clamp01(elapsedTime / duration));
			yield return null;
		} while (elapsedTime < duration);
		_focusCoroutine = null;
		fadeEnd = true;
	}
}

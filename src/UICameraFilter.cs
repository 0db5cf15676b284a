/*
 * Renders the camera image through a material built from the assigned shader, which receives a
 * small solid-colour texture as _ScreenTex. The colour starts gray on enable and on reset. It
 * fades to a new colour when a level starts, when a scene whose root name contains
 * ExperimentJournal loads, or when a UICameraFilterCommand arrives. A return to the main menu
 * resets it, and filterEnd stays false while a fade runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using uFrame.Kernel;

using UniRx;
using System.Linq;
using DG.Tweening;
using System;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UICameraFilter : uFrame.Kernel.uFrameComponent
{

	public Shader shader;
	private Material m_Material;

	Texture2D _filterTexture;

	public Color screenColor = Color.gray;

	[HideInInspector]
	public bool filterEnd = true;

	protected Material material
	{
		get
		{
			// Created on first use and flagged HideAndDontSave, so it is neither shown in the
			// hierarchy nor saved with the scene.
			if (m_Material == null)
			{
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}

			return m_Material;
		}
	}

	protected override void Start()
	{
		this.OnEvent<uFrame.Kernel.SceneLoaderEvent>().Where(a => a.State == SceneState.Loaded)
			.Where(a => a.SceneRoot.Name.Contains("ExperimentJournal")).Subscribe(_ =>
			{
				SetFilter(Color.gray, 2);
				return;
			}).DisposeWith(this);

		this.OnEvent<UICameraFilterCommand>().Subscribe(a =>
		{
			SetFilter(a.Color, a.Duration);
			return;
		}).DisposeWith(this);

		this.OnEvent<Welravia.GameStatusChangedEvent>().Where(a => a.Status == Welravia.GameStatus.GameToMainMenu)
			.Subscribe(_ =>
			{
				CameraFxReset();
				return;
			}).DisposeWith(this);

		this.OnEvent<Welravia.LevelStartReadyEvent>().Where(a =>
		a.State == Welravia.LevelStartReadyEventState.Start).
		Subscribe(_ =>
		{
			SetFilter(Color.gray, 2);
		}).DisposeWith(this);
	}

	void OnEnable()
	{
		// Disabling the component when image effects or the shader are unsupported stops
		// OnRenderImage from running.
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}

		if (!shader || !shader.isSupported)
		{
			enabled = false;
			return;
		}
		screenColor = Color.gray;

		if (_filterTexture == null)
        {
			SetScreenTexture(screenColor);
		}
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (material)
		{
			Graphics.Blit(source, destination, material);
		}
		else
		{
			Graphics.Blit(source, destination);
		}
	}

	public void CameraFxReset()
	{
		Debug.Log("UICameraFilter.CameraFxReset()");
		screenColor = Color.gray;
		SetScreenTexture(screenColor);
	}

	public void SetFilter(Color c, float duration)
	{
		filterEnd = false;
		StartCoroutine(ChangeFilter(c, duration));
	}

	public IEnumerator ChangeFilter(Color c, float duration)
	{
		Color from = screenColor;
		Color to = c;

		float elapsedTime = 0.0f;
		// The do-while always applies at least one colour, and the clamp makes the last frame land
		// exactly on c. With a zero duration the division gives infinity, which Clamp01 turns into
		// 1.
		do
		{
			elapsedTime += Time.deltaTime;
			screenColor = Color.Lerp(from, to, Mathf.Clamp01(elapsedTime / duration));
			SetScreenTexture(screenColor);
			yield return null;
		} while (elapsedTime < duration);
		filterEnd = true;
	}

	private void SetScreenTexture(Color color)
	{
		// A 2x2 texture is created once, refilled in place on every call and rebound to the
		// material.
		var s = 2;

		if (_filterTexture == null)
		{
			_filterTexture = new Texture2D(s, s);
		}

		var pix = _filterTexture.GetPixels();
		for (int i = 0; i < pix.Length; ++i)
		{
			pix[i] = color;
		}
		_filterTexture.SetPixels(pix);
		_filterTexture.Apply();

		material.SetTexture("_ScreenTex", _filterTexture);
	}
}

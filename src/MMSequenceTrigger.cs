/*
 * Loads Lua-conditioned Dialogue System sequences for the current level and plays the first one
 * whose condition holds. Start wires three uFrame events: level setup start fills sequenceAction
 * from GDE data, and either RunSequenceTriggerCommand or InGameStartReadyEvent in its Start state
 * runs TryActions over that array. Loading therefore has to happen before either trigger event, or
 * the inspector-set array is used as is.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uFrame.Kernel;
using GameDataEditor;
using Welravia;

public class MMSequenceTrigger : uFrameComponent {
	/// <summary>
	/// One candidate: condition is a Lua expression checked by TryActions, and sequence is the
	/// Dialogue System sequence text DoAction plays.
	/// </summary>
	[System.Serializable]
	public struct SequenceAction{
		public string condition;
		public string sequence;
	}

	public SequenceAction[] sequenceAction;

	protected override void Start(){
		base.Start();
		OnEvent<Welravia.LevelSceneSetupEvent>()
			.Where(a => a.State == LevelSceneSetupEventState.SetupStart)
			.Subscribe(_ => {
				LoadGDESequenceTriggerData();
			});

		OnEvent<RunSequenceTriggerCommand>()
			.Subscribe(_=>{
                TryActions(sequenceAction);
			});

		OnEvent<Welravia.InGameStartReadyEvent>()
			.Where(a => a.State == InGameStartReadyEventState.Start)
			.Subscribe(_ => {
				TryActions(sequenceAction);
			});
	}

	void LoadGDESequenceTriggerData(){
		Debug.Log("LoadGDESequenceTriggerData");
		LevelScene currentLevelScene = GameObject.FindGameObjectWithTag("LevelScene").GetComponent<LevelScene>();
		string levelName = currentLevelScene.levelName;

		List<string> key;
		// If the schema lookup fails, this returns before ResetSequenceAction, so the previous
		// entries stay live.
		if (!GDEDataManager.GetAllDataKeysBySchema("Game_SequenceTrigger", out key)) {
			Debug.Log("Could not found sequenceTrigger in this scene");
			return;
		}

		// Keeps keys whose second underscore-separated segment is the level name or "All". For
		// example, with levelName "Forest", "ST_Forest_01" splits to ["ST","Forest","01"] and is
		// kept.
		key = key.FindAll((string obj) => string.Equals(obj.Split('_') [1], levelName) || string.Equals (obj.Split ('_') [1], "All"));

		// Blanking the old entries matters when no key matches: the old array stays, but every
		// condition is empty, so TryActions runs nothing.
		ResetSequenceAction ();

		if (key.Count > 0) { // 이 시퀀서 트리거가 속한 레벨의 시퀀서 트리거 목록 존재한다면

			sequenceAction = new SequenceAction[key.Count];

			for (int i = 0; i < key.Count; i++) {
				Debug.Log ("key : " + key[i]);
				GameDataEditor.GDEGame_SequenceTriggerData gdeGame_SequenceTriggerData = new GameDataEditor.GDEGame_SequenceTriggerData (key[i]);
				sequenceAction [i].condition = gdeGame_SequenceTriggerData.luaCondition;
				sequenceAction [i].sequence = gdeGame_SequenceTriggerData.sequence;
			}
		}
	}

	/// <summary>
	/// Entries are tried in array order, which is the key order returned above. Entries after the
	/// first match are never evaluated by Lua.
	/// </summary>
	public void TryActions(SequenceAction[] actions) {
		Debug.Log("[TryAction]");
		if (actions == null) return;

		foreach (var action in actions) {
			if (!string.IsNullOrEmpty (action.condition) && PixelCrushers.DialogueSystem.Lua.IsTrue (action.condition)) {
				DoAction (action);
				break; //통과되는 조건이 나타나면 하나만 실행
			}
		}
	}

	void DoAction(SequenceAction action) {
		Debug.Log("[DoAction]");
		Debug.LogFormat ("condition : {0}, sequence : {1}", action.condition, action.sequence);

		// A matching entry with an empty sequence still ends the search in TryActions but plays
		// nothing.
		if (!string.IsNullOrEmpty (action.sequence))
			PixelCrushers.DialogueSystem.DialogueManager.PlaySequence (action.sequence);
	}

	void ResetSequenceAction(){
		for (int i = 0; i < sequenceAction.Length; i++) {
			sequenceAction [i].condition = string.Empty;
			sequenceAction [i].sequence = string.Empty;
		}
	}
}

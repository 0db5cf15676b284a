/*
 * Adds the player layer on top of the character view. It targets BasePlayerViewModel, lazily
 * resolves three player components on the same GameObject, copies the character type and both
 * control-block flags into the model, and subscribes to CharacterType changes. The Execute methods
 * forward player commands to the model's SetPlayerCharacterType and SetObjectStatusWithEffect
 * signals, setting Sender to the player model first.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using System;
using System.Security.Cryptography;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Attributes;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UniRx;
using TMPro;
using Welravia;

namespace Welravia
{
	public class BasePlayerViewBase : BaseCharacterView {
		public override string DefaultIdentifier {
			get {
				return base.DefaultIdentifier;
			}
		}
		
		public override System.Type ViewModelType {
			get {
				return typeof(BasePlayerViewModel);
			}
		}
		
		public BasePlayerViewModel BasePlayer {
			get {
				// Casts ViewModelObject, so it is null before a model is attached and throws
				// InvalidCastException if the attached model is not a BasePlayerViewModel.
				return ((BasePlayerViewModel)(this.ViewModelObject));
			}
		}
		
		[UnityEngine.SerializeField()]
		private BasePlayerTriggerBoxVC _BasePlayerTriggerBoxVC;
		
		public virtual BasePlayerTriggerBoxVC BasePlayerTriggerBoxVC {
			get {
				return this._BasePlayerTriggerBoxVC ?? (this._BasePlayerTriggerBoxVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<Welravia.BasePlayerTriggerBoxVC>(this.gameObject));
			}
		}
		
		[UnityEngine.SerializeField()]
		private BasePlayerTouchControllerVC _BasePlayerTouchControllerVC;
		
		public virtual BasePlayerTouchControllerVC BasePlayerTouchControllerVC {
			get {
				// Each component field is resolved independently on first read and then reused; an
				// Inspector assignment skips the EnsureComponent call.
				return this._BasePlayerTouchControllerVC ?? (this._BasePlayerTouchControllerVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<Welravia.BasePlayerTouchControllerVC>(this.gameObject));
			}
		}
		
		[UnityEngine.SerializeField()]
		private BasePlayerGossipVC _BasePlayerGossipVC;
		
		public virtual BasePlayerGossipVC BasePlayerGossipVC {
			get {
				return this._BasePlayerGossipVC ?? (this._BasePlayerGossipVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<Welravia.BasePlayerGossipVC>(this.gameObject));
			}
		}
		
		[UFGroup("View Model Properties")]
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		public FellowName _CharacterType;
		
		/// <summary>
		/// BlockControl and ForceBlockControl are copied into the model but not bound here; the
		/// model combines them into its computed IsControllable.
		/// </summary>
		[UFGroup("View Model Properties")]
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		public bool _BlockControl;
		
		[UFGroup("View Model Properties")]
		[UnityEngine.SerializeField()]
		[UnityEngine.HideInInspector()]
		public bool _ForceBlockControl;
		
        [UFGroup("CharacterType")]
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAs("_CharacterTypeonlyWhenChanged")]
        protected bool _CharacterTypeOnlyWhenChanged;
		
		[UFToggleGroup("CharacterType")]
		[UnityEngine.HideInInspector()]
		public bool _BindCharacterType = true;
		
		protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
			// Base initialization runs first. The three player values are then written through the
			// model's setters, and two of them are the inputs IsControllable is computed from.
			base.InitializeViewModel(model);
			((BasePlayerViewModel)(model)).CharacterType = this._CharacterType;
			((BasePlayerViewModel)(model)).BlockControl = this._BlockControl;
			((BasePlayerViewModel)(model)).ForceBlockControl = this._ForceBlockControl;
		}
		
		public override void Bind() {
			base.Bind();
			if (this._BindCharacterType) {
				uFrame.MVVM.Bindings.ViewBindings.BindProperty<FellowName>(this, this.BasePlayer.CharacterTypeProperty, this.CharacterTypeChanged, _CharacterTypeOnlyWhenChanged);
			}
		}
		
		public virtual void CharacterTypeChanged(FellowName arg1) {
		}
		
		public virtual void ExecuteSetPlayerCharacterType(SetPlayerCharacterTypeCommand command) {
			command.Sender = this.BasePlayer;
			// Sender is replaced with the player model before the command is pushed onto the
			// signal.
			this.BasePlayer.SetPlayerCharacterType.OnNext(command);
		}
		
		public virtual void ExecuteSetObjectStatusWithEffect(SetObjectStatusWithEffectCommand command) {
			command.Sender = this.BasePlayer;
			this.BasePlayer.SetObjectStatusWithEffect.OnNext(command);
		}
		
		public virtual void ExecuteSetObjectStatusWithEffect(Welravia.ObjectStatus arg) {
			// Builds the command from a bare status, e.g. passing a status s sends a command with
			// Sender = BasePlayer and Argument = s through SetObjectStatusWithEffect.
			this.BasePlayer.SetObjectStatusWithEffect.OnNext(new SetObjectStatusWithEffectCommand() {Sender = this.BasePlayer, Argument = arg});
		}
	}
}

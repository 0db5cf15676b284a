/*
 * Carries character-specific Inspector values into a BaseCharacterViewModel and subscribes the
 * view to the model's Speed property. InitializeViewModel copies four serialized values after the
 * BaseObjectView step has run. Bind adds the Speed subscription after the base bindings, so a
 * derived view reacts to speed by overriding SpeedChanged.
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
	public class BaseCharacterViewBase : BaseObjectView {
		public override string DefaultIdentifier {
			get {
				return base.DefaultIdentifier;
			}
		}
		
		public override System.Type ViewModelType {
			get {
				return typeof(BaseCharacterViewModel);
			}
		}
		
		public BaseCharacterViewModel BaseCharacter {
			get {
				// Casts the attached model, so it yields null while ViewModelObject is null and
				// throws InvalidCastException if a model of another type is attached.
				return ((BaseCharacterViewModel)(this.ViewModelObject));
			}
		}
		
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		[UFGroup("View Model Properties")]
		public float _Speed;
		
		[UnityEngine.SerializeField()]
		[UnityEngine.HideInInspector()]
		[UFGroup("View Model Properties")]
		public bool _IsFellow;
		
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		[UFGroup("View Model Properties")]
		public float _MinMoveDistance;
		
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		[UFGroup("View Model Properties")]
		public string _NameInDB;
		
        [UFGroup("Speed")]
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAs("_SpeedonlyWhenChanged")]
        protected bool _SpeedOnlyWhenChanged;
		
		/// <summary>
		/// When false, Bind skips the Speed subscription entirely, so SpeedChanged is never called
		/// through it whatever _SpeedOnlyWhenChanged holds.
		/// </summary>
		[UFToggleGroup("Speed")]
		[UnityEngine.HideInInspector()]
		public bool _BindSpeed = true;
		
		protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            ((BaseCharacterViewModel)(model)).Speed = this._Speed;
            ((BaseCharacterViewModel)(model)).IsFellow = this._IsFellow;
            ((BaseCharacterViewModel)(model)).MinMoveDistance = this._MinMoveDistance;
            ((BaseCharacterViewModel)(model)).NameInDB = this._NameInDB;
        }
		
		public override void Bind() {
			base.Bind();
			if (this._BindSpeed) {
				uFrame.MVVM.Bindings.ViewBindings.BindProperty<float>(this, this.BaseCharacter.SpeedProperty, this.SpeedChanged, _SpeedOnlyWhenChanged);
			}
		}
		
		/// <summary>
		/// Empty hook that the Speed binding calls with the new value; override it in a derived
		/// view to respond to speed changes.
		/// </summary>
		public virtual void SpeedChanged(float arg1) {
		}
	}
}

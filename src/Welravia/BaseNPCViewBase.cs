/*
 * Extends the character view for NPCs. It targets BaseNPCViewModel, lazily resolves two
 * trigger-box components on the same GameObject, and hands the serialized name label to the view
 * model during initialization. All other initialization and binding comes from the inherited
 * layers through the base calls.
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
	public class BaseNPCViewBase : BaseCharacterView {
		public override string DefaultIdentifier {
			get {
				return base.DefaultIdentifier;
			}
		}
		
		public override System.Type ViewModelType {
			get {
				return typeof(BaseNPCViewModel);
			}
		}
		
		public BaseNPCViewModel BaseNPC {
			get {
				return ((BaseNPCViewModel)(this.ViewModelObject));
			}
		}
		
		[UnityEngine.SerializeField()]
		private BaseNPCAutoGossipTriggerBoxVC _BaseNPCAutoGossipTriggerBoxVC;
		
		public virtual BaseNPCAutoGossipTriggerBoxVC BaseNPCAutoGossipTriggerBoxVC {
			get {
				// Each of the two components is cached in its own field, so resolving one never
				// touches the other.
				return this._BaseNPCAutoGossipTriggerBoxVC ?? (this._BaseNPCAutoGossipTriggerBoxVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<Welravia.BaseNPCAutoGossipTriggerBoxVC>(this.gameObject));
			}
		}
		
		[UnityEngine.SerializeField()]
		private BaseNPCTriggerBoxVC _BaseNPCTriggerBoxVC;
		
		public virtual BaseNPCTriggerBoxVC BaseNPCTriggerBoxVC {
			get {
				return this._BaseNPCTriggerBoxVC ?? (this._BaseNPCTriggerBoxVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<Welravia.BaseNPCTriggerBoxVC>(this.gameObject));
			}
		}
		
		[UnityEngine.HideInInspector()]
		[UFGroup("View Model Properties")]
		[UnityEngine.SerializeField()]
		public TMPro.TextMeshProUGUI _TextName;
		
		/// <summary>
		/// Base initialization runs first, then the TextMeshPro label reference is passed to the
		/// model. The model ends up holding the same component instance the view serializes, or
		/// null if none was assigned.
		/// </summary>
		protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
			base.InitializeViewModel(model);
			((BaseNPCViewModel)(model)).TextName = this._TextName;
		}
		
		public override void Bind() {
			base.Bind();
		}
	}
}

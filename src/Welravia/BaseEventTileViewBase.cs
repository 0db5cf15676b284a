/*
 * Ties an event-tile view to BaseEventTileViewModel and gives it lazy access to its trigger-box
 * component; it adds no fields or bindings beyond what BaseObjectView provides.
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
	public class BaseEventTileViewBase : BaseObjectView {
		public override string DefaultIdentifier {
			get {
				return base.DefaultIdentifier;
			}
		}
		
		public override System.Type ViewModelType {
			get {
				return typeof(BaseEventTileViewModel);
			}
		}
		
		public BaseEventTileViewModel BaseEventTile {
			get {
				return ((BaseEventTileViewModel)(this.ViewModelObject));
			}
		}
		
		[UnityEngine.SerializeField()]
		private BaseEventTileTriggerBoxVC _BaseEventTileTriggerBoxVC;
		
		public virtual BaseEventTileTriggerBoxVC BaseEventTileTriggerBoxVC {
			get {
				// Returns the Inspector-assigned component if one is set; otherwise it stores the
				// result of EnsureComponent on this GameObject, so later reads reuse the cached
				// reference instead of repeating the lookup.
				return this._BaseEventTileTriggerBoxVC ?? (this._BaseEventTileTriggerBoxVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<Welravia.BaseEventTileTriggerBoxVC>(this.gameObject));
			}
		}
		
		protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
			base.InitializeViewModel(model);
		}
		
		public override void Bind() {
			base.Bind();
		}
	}
}

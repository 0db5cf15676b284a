/*
 * Ties an item view to BaseItemViewModel and exposes its trigger-box component through a lazily
 * filled property; initialization and binding pass straight through to BaseObjectView.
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
	public class BaseItemViewBase : BaseObjectView {
		public override string DefaultIdentifier {
			get {
				return base.DefaultIdentifier;
			}
		}
		
		public override System.Type ViewModelType {
			get {
				return typeof(BaseItemViewModel);
			}
		}
		
		public BaseItemViewModel BaseItem {
			get {
				return ((BaseItemViewModel)(this.ViewModelObject));
			}
		}
		
		[UnityEngine.SerializeField()]
		private BaseItemTriggerBoxVC _BaseItemTriggerBoxVC;
		
		public virtual BaseItemTriggerBoxVC BaseItemTriggerBoxVC {
			get {
				// An Inspector-set reference wins; otherwise EnsureComponent is called once on
				// this GameObject and its result is kept in the field for every later access.
				return this._BaseItemTriggerBoxVC ?? (this._BaseItemTriggerBoxVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<Welravia.BaseItemTriggerBoxVC>(this.gameObject));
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

/*
 * Forms the root view layer for world objects: it moves Inspector values into a
 * BaseObjectViewModel, subscribes to its status, name and setup signals, and offers Execute
 * helpers that push commands back into the model. InitializeViewModel copies five serialized
 * values. Bind then adds up to three subscriptions, each gated by its own _Bind flag. The Execute
 * overloads come in pairs: one takes a prepared command and stamps its Sender, the other builds
 * the command from a bare argument, and both end in OnNext on the matching model signal.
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
	public class BaseObjectViewBase : uFrame.MVVM.Views.ViewBase {
		public override string DefaultIdentifier {
			get {
				return base.DefaultIdentifier;
			}
		}
		
		public override System.Type ViewModelType {
			get {
				return typeof(BaseObjectViewModel);
			}
		}
		
		public BaseObjectViewModel BaseObject {
			get {
				return ((BaseObjectViewModel)(this.ViewModelObject));
			}
		}
		
		[UnityEngine.SerializeField()]
		private TriggerIconNewVC _TriggerIconNewVC;
		
		public virtual TriggerIconNewVC TriggerIconNewVC {
			get {
				// Cached lazily: an Inspector-set reference is kept, otherwise EnsureComponent
				// runs once and its result is stored.
				return this._TriggerIconNewVC ?? (this._TriggerIconNewVC = uFrame.MVVM.Bindings.ViewBindings.EnsureComponent<Welravia.TriggerIconNewVC>(this.gameObject));
			}
		}
		
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		[UFGroup("View Model Properties")]
		public string _Name;
		
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		[UFGroup("View Model Properties")]
		public string _LocalizedName;
		
		[UFGroup("View Model Properties")]
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		public bool _IsUFrameBindingFinished;
		
		[UFGroup("View Model Properties")]
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		public ObjectStatus _ObjectStatus;
		
		[UFGroup("View Model Properties")]
		[UnityEngine.HideInInspector()]
		[UnityEngine.SerializeField()]
		public ObjectType _ObjectType;
		
        /// <summary>
        /// Passed as the last argument of the ObjectStatus BindProperty call in Bind; it has no
        /// effect when _BindObjectStatus is false.
        /// </summary>
        [UFGroup("ObjectStatus")]
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAs("_ObjectStatusonlyWhenChanged")]
        protected bool _ObjectStatusOnlyWhenChanged;
		
        [UFGroup("Name")]
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAs("_NameonlyWhenChanged")]
        protected bool _NameOnlyWhenChanged;
		
		[UFToggleGroup("ObjectStatus")]
		[UnityEngine.HideInInspector()]
		public bool _BindObjectStatus = true;
		
		[UFToggleGroup("Name")]
		[UnityEngine.HideInInspector()]
		public bool _BindName = true;

		/// <summary>
		/// SetupObject is a command, not a property, so it has a toggle but no OnlyWhenChanged
		/// flag. When true, Bind routes SetupObject commands to SetupObjectExecuted.
		/// </summary>
		[UFToggleGroup("SetupObject")]
		[UnityEngine.HideInInspector()]
		public bool _BindSetupObject = true;
		
		protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
			base.InitializeViewModel(model);
			((BaseObjectViewModel)(model)).Name = this._Name;
			((BaseObjectViewModel)(model)).LocalizedName = this._LocalizedName;
			((BaseObjectViewModel)(model)).IsUFrameBindingFinished = this._IsUFrameBindingFinished;
			((BaseObjectViewModel)(model)).ObjectStatus = this._ObjectStatus;
			((BaseObjectViewModel)(model)).ObjectType = this._ObjectType;
		}
		
		/// <summary>
		/// Base bindings are made first. The three optional bindings are independent, so clearing
		/// one toggle leaves the others working.
		/// </summary>
		public override void Bind() {
			base.Bind();
			if (this._BindObjectStatus) {
				uFrame.MVVM.Bindings.ViewBindings.BindProperty<ObjectStatus>(this, this.BaseObject.ObjectStatusProperty, this.ObjectStatusChanged, _ObjectStatusOnlyWhenChanged);
			}
			if (this._BindName) {
				uFrame.MVVM.Bindings.ViewBindings.BindProperty<string>(this, this.BaseObject.NameProperty, this.NameChanged, _NameOnlyWhenChanged);
			}
			if (this._BindSetupObject) {
				uFrame.MVVM.Bindings.ViewBindings.BindCommandExecuted<SetupObjectCommand>(this, this.BaseObject.SetupObject, this.SetupObjectExecuted);
			}
		}
		
		public virtual void ObjectStatusChanged(ObjectStatus arg1) {
		}
		
		public virtual void NameChanged(string arg1) {
		}
		
		/// <summary>
		/// Empty hook that Bind attaches to the SetupObject signal; override it to react to the
		/// command, whose Argument is a GameObject.
		/// </summary>
		public virtual void SetupObjectExecuted(SetupObjectCommand command) {
		}
		
		public virtual void ExecuteRefresh() {
			this.BaseObject.Refresh.OnNext(new RefreshCommand() {Sender = this.BaseObject});
		}
		
		public virtual void ExecuteSetObjectStatus(SetObjectStatusCommand command) {
			// The incoming command's Sender is overwritten with this view's model, so any Sender
			// the caller set is replaced.
			command.Sender = this.BaseObject;
			this.BaseObject.SetObjectStatus.OnNext(command);
		}
		
		public virtual void ExecuteSetupObject(SetupObjectCommand command) {
			command.Sender = this.BaseObject;
			this.BaseObject.SetupObject.OnNext(command);
		}

		public virtual void ExecuteRefresh(RefreshCommand command) {
			command.Sender = this.BaseObject;
			this.BaseObject.Refresh.OnNext(command);
		}
		
		public virtual void ExecuteSetObjectStatus(Welravia.ObjectStatus arg) {
			// Wraps the status in a new command with Sender already set, e.g.
			// ExecuteSetObjectStatus(s) sends a command with Sender = BaseObject and Argument = s.
			this.BaseObject.SetObjectStatus.OnNext(new SetObjectStatusCommand() {Sender = this.BaseObject, Argument = arg});
		}
		
		public virtual void ExecuteSetupObject(UnityEngine.GameObject arg) {
			this.BaseObject.SetupObject.OnNext(new SetupObjectCommand() {Sender = this.BaseObject, Argument = arg});
		}
	}
}

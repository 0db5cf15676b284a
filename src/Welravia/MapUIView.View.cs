/*
 * Base popup view for a map screen that builds one child view for each entry of the
 * MapUIViewModel's MapPieceCollection. Bind hands the collection to uFrame's view-collection
 * binding together with a factory, add and remove callbacks, a parent transform and a view-first
 * flag. The factory creates a view for each MapPieceViewModel. The Execute methods push
 * SetupMapPiece and CheckAndUnlockLevelGroup commands into the model, and the latter can carry a
 * bool Argument.
 */
using System;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class MapUIViewBase : BasePopupUIView
    {
        
        /// <summary>
        /// Parent transform passed to the collection binding in Bind for the piece views it
        /// creates. FormerlySerializedAs keeps data saved under the older name.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_MapPieceCollectionparent")]
        [uFrame.MVVM.Attributes.UFGroup("MapPieceCollection")]
        [UnityEngine.SerializeField()]
        protected UnityEngine.Transform _MapPieceCollectionParent;
        
        /// <summary>
        /// Passed unchanged as the final BindToViewCollection argument.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_MapPieceCollectionviewFirst")]
        [uFrame.MVVM.Attributes.UFGroup("MapPieceCollection")]
        protected bool _MapPieceCollectionViewFirst;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("MapPieceCollection")]
        public bool _BindMapPieceCollection = true;
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType
        {
            get
            {
                return typeof(MapUIViewModel);
            }
        }
        
        public MapUIViewModel MapUI
        {
            get
            {
                return ((MapUIViewModel)(this.ViewModelObject));
            }
        }
        
        /// <summary>
        /// This view has no serialized model values, so only base initialization runs.
        /// </summary>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        
        public override void Bind()
        {
            base.Bind();
            if ((this._BindMapPieceCollection == true))
            {
                uFrame.MVVM.Bindings.ViewBindings.BindToViewCollection<MapPieceViewModel>(this, this.MapUI.MapPieceCollection, new System.Func<uFrame.MVVM.ViewModels.ViewModel, uFrame.MVVM.Views.ViewBase>(this.MapPieceCollectionCreateView), new System.Action<uFrame.MVVM.Views.ViewBase>(this.MapPieceCollectionAdded), new System.Action<uFrame.MVVM.Views.ViewBase>(this.MapPieceCollectionRemoved), this._MapPieceCollectionParent, this._MapPieceCollectionViewFirst);
            }
        }
        
        /// <summary>
        /// Factory used by the collection binding. It hands the given model to InstantiateView;
        /// override it to change how each piece view is created.
        /// </summary>
        public virtual uFrame.MVVM.Views.ViewBase MapPieceCollectionCreateView(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            return this.InstantiateView(viewModel);
        }
        
        public virtual void MapPieceCollectionAdded(uFrame.MVVM.Views.ViewBase view)
        {
        }
        
        public virtual void MapPieceCollectionRemoved(uFrame.MVVM.Views.ViewBase view)
        {
        }
        
        public virtual void ExecuteSetupMapPiece()
        {
            this.MapUI.SetupMapPiece.OnNext(new SetupMapPieceCommand() {
                        Sender = this.MapUI});
        }
        
        public virtual void ExecuteSetupMapPiece(SetupMapPieceCommand command)
        {
            command.Sender = this.MapUI;
            this.MapUI.SetupMapPiece.OnNext(command);
        }
        
        public virtual void ExecuteCheckAndUnlockLevelGroup(CheckAndUnlockLevelGroupCommand command)
        {
            command.Sender = this.MapUI;
            this.MapUI.CheckAndUnlockLevelGroup.OnNext(command);
        }
        
        /// <summary>
        /// Builds a new command with the model as Sender and the bool as its Argument. For example,
        /// ExecuteCheckAndUnlockLevelGroup(true) pushes a command whose Argument is true.
        /// </summary>
        public virtual void ExecuteCheckAndUnlockLevelGroup(bool arg)
        {
            this.MapUI.CheckAndUnlockLevelGroup.OnNext(new CheckAndUnlockLevelGroupCommand() {
                        Sender = this.MapUI,
                        Argument = arg});
        }
    }
}

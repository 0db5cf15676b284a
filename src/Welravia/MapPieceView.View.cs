/*
 * Base view for one map piece bound to a MapPieceViewModel. InitializeViewModel writes five
 * serialized values into the model, including the level and world groups. Bind then wires
 * IsUnlocked and IsPlayerHere changes to their handlers and registers SelectMapPieceExecuted on
 * the SelectMapPiece command, each behind its own toggle. ExecuteSelectMapPiece pushes a command
 * into that same SelectMapPiece stream with the model as Sender.
 */
using System;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class MapPieceViewBase : uFrame.MVVM.Views.ViewBase
    {
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public bool _IsPlayerHere;
        
        /// <summary>
        /// LevelGroup and WorldGroup values are copied to the model unchanged in
        /// InitializeViewModel. Nothing else in this class reads them.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public LevelGroup _LevelGroup;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public WorldGroup _WorldGroup;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public bool _IsUFrameBindingFinished;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public bool _IsUnlocked;
        
        /// <summary>
        /// Passed as the last BindProperty argument for IsUnlocked. FormerlySerializedAs keeps data
        /// saved under the previous field name loading into this field.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_IsUnlockedonlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("IsUnlocked")]
        [UnityEngine.SerializeField()]
        protected bool _IsUnlockedOnlyWhenChanged;
        
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_IsPlayerHereonlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("IsPlayerHere")]
        [UnityEngine.SerializeField()]
        protected bool _IsPlayerHereOnlyWhenChanged;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("IsUnlocked")]
        public bool _BindIsUnlocked = true;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("IsPlayerHere")]
        public bool _BindIsPlayerHere = true;
        
        /// <summary>
        /// Controls only the SelectMapPiece command binding in Bind. Sending the command through
        /// ExecuteSelectMapPiece does not check this toggle.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectMapPiece")]
        public bool _BindSelectMapPiece = true;
        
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
                return typeof(MapPieceViewModel);
            }
        }
        
        public MapPieceViewModel MapPiece
        {
            get
            {
                return ((MapPieceViewModel)(this.ViewModelObject));
            }
        }
        
        /// <summary>
        /// Runs base setup, then casts the model, which throws if it is another type. It then
        /// assigns all five properties from the serialized fields.
        /// </summary>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
            MapPieceViewModel _modelCasted = ((MapPieceViewModel)(model));
            _modelCasted.IsPlayerHere = this._IsPlayerHere;
            _modelCasted.LevelGroup = this._LevelGroup;
            _modelCasted.WorldGroup = this._WorldGroup;
            _modelCasted.IsUFrameBindingFinished = this._IsUFrameBindingFinished;
            _modelCasted.IsUnlocked = this._IsUnlocked;
        }
        
        /// <summary>
        /// Each subscription reads MapPiece, so a model must be attached before Bind runs. The
        /// three toggles are independent, so any subset of the bindings can be active.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            if ((this._BindIsUnlocked == true))
            {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<bool>(this, this.MapPiece.IsUnlockedProperty, new System.Action<System.Boolean>(this.IsUnlockedChanged), this._IsUnlockedOnlyWhenChanged);
            }
            if ((this._BindIsPlayerHere == true))
            {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<bool>(this, this.MapPiece.IsPlayerHereProperty, new System.Action<System.Boolean>(this.IsPlayerHereChanged), this._IsPlayerHereOnlyWhenChanged);
            }
            if ((this._BindSelectMapPiece == true))
            {
                uFrame.MVVM.Bindings.ViewBindings.BindCommandExecuted<SelectMapPieceCommand>(this, this.MapPiece.SelectMapPiece, new System.Action<SelectMapPieceCommand>(this.SelectMapPieceExecuted));
            }
        }
        
        public virtual void IsUnlockedChanged(bool arg1)
        {
        }
        
        public virtual void IsPlayerHereChanged(bool arg1)
        {
        }
        
        /// <summary>
        /// Empty hook that receives the SelectMapPieceCommand registered in Bind. Override it to
        /// respond to selection.
        /// </summary>
        public virtual void SelectMapPieceExecuted(SelectMapPieceCommand command)
        {
        }

        public virtual void ExecuteSelectMapPiece()
        {
            this.MapPiece.SelectMapPiece.OnNext(new SelectMapPieceCommand() {
                        Sender = this.MapPiece});
        }
        
        /// <summary>
        /// Replaces any Sender the caller set with this view's model before pushing the command.
        /// </summary>
        public virtual void ExecuteSelectMapPiece(SelectMapPieceCommand command)
        {
            command.Sender = this.MapPiece;
            this.MapPiece.SelectMapPiece.OnNext(command);
        }
    }
}

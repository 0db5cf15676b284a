namespace Welravia {
    using System;
    using UnityEngine;
    using UnityEngine.Serialization;
    using UnityEngine.UI;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    using uFrame.IOC;
    using Welravia;
    using uFrame.Kernel;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;
    using UnityEngine.SceneManagement;
    using uFrame.MVVM.Bindings;
  
    
    /// <summary>
    /// View for DebugUIRootViewModel. It binds each Select button to its command signal, and the
    /// Collections list to child views.
    /// </summary>
    public class DebugUIRootViewBase : ViewBase {
        
        /// <summary>
        /// FormerlySerializedAs keeps values that scenes and prefabs saved under the older
        /// lowercase field names. Removing it would drop those button references when the asset
        /// loads.
        /// </summary>
        [SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("SelectConvenience")]
        [UnityEngine.HideInInspector()]
        [FormerlySerializedAsAttribute("_SelectConveniencebutton")]
        protected UnityEngine.UI.Button _SelectConvenienceButton;

        /// <summary>
        /// Passed to BindToViewCollection as the parent for views created for Collections entries.
        /// </summary>
        [FormerlySerializedAsAttribute("_Collectionsparent")]
        [UnityEngine.HideInInspector()]
        [SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("Collections")]
        protected UnityEngine.Transform _CollectionsParent;
        
        /// <summary>
        /// Passed unchanged as the last argument of BindToViewCollection.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("Collections")]
        [FormerlySerializedAsAttribute("_CollectionsviewFirst")]
        protected bool _CollectionsViewFirst;

        [SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("SelectSequenceConsole")]
        [UnityEngine.HideInInspector()]
        [FormerlySerializedAsAttribute("_SelectSequenceConsolebutton")]
        protected UnityEngine.UI.Button _SelectSequenceConsoleButton;
        
        [SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("SelectDialogue")]
        [UnityEngine.HideInInspector()]
        [FormerlySerializedAsAttribute("_SelectDialoguebutton")]
        protected UnityEngine.UI.Button _SelectDialogueButton;
        
        [uFrame.MVVM.Attributes.UFGroup("SelectData")]
        [SerializeField()]
        [FormerlySerializedAsAttribute("_SelectDatabutton")]
        [UnityEngine.HideInInspector()]
        protected UnityEngine.UI.Button _SelectDataButton;

        [SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("SelectDashBoard")]
        [UnityEngine.HideInInspector()]
        [FormerlySerializedAsAttribute("_SelectDashBoardbutton")]
        protected UnityEngine.UI.Button _SelectDashBoardButton;
        
        [UnityEngine.HideInInspector()]
        [SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("SelectLuaConsole")]
        [FormerlySerializedAsAttribute("_SelectLuaConsolebutton")]
        protected UnityEngine.UI.Button _SelectLuaConsoleButton;

        [FormerlySerializedAsAttribute("_SelectLevelSelectionbutton")]
        [SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("SelectLevelSelection")]
        protected UnityEngine.UI.Button _SelectLevelSelectionButton;
        
        /// <summary>
        /// The _Bind flags default to true. Clearing one makes Bind skip that binding, so its
        /// button or the collection stays unbound.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectConvenience")]
        public bool _BindSelectConvenience = true;
        
        [uFrame.MVVM.Attributes.UFToggleGroup("Collections")]
        [UnityEngine.HideInInspector()]
        public bool _BindCollections = true;
        
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectSequenceConsole")]
        [UnityEngine.HideInInspector()]
        public bool _BindSelectSequenceConsole = true;
        
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectDialogue")]
        [UnityEngine.HideInInspector()]
        public bool _BindSelectDialogue = true;

        [uFrame.MVVM.Attributes.UFToggleGroup("SelectData")]
        [UnityEngine.HideInInspector()]
        public bool _BindSelectData = true;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectDashBoard")]
        public bool _BindSelectDashBoard = true;
        
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectLuaConsole")]
        [UnityEngine.HideInInspector()]
        public bool _BindSelectLuaConsole = true;
        
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectLevelSelection")]
        [UnityEngine.HideInInspector()]
        public bool _BindSelectLevelSelection = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(DebugUIRootViewModel);
            }
        }

        public DebugUIRootViewModel DebugUIRoot {
            get {
                // The cast throws if ViewModelObject is not a DebugUIRootViewModel; ViewModelType
                // declares that type.
                return ((DebugUIRootViewModel)(ViewModelObject));
            }
        }
        
        /// <summary>
        /// Called whenever the ViewModel has been resolved.
        /// </summary>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        
        /// <summary>
        /// Automatically called by ViewBase.  Only call this if your AutoBindOnRefresh property is false.  Should subscribe to observables within a view and establish one way bindings to view model.
        /// </summary>
        public override void Bind() {
            // The base Bind runs first. Every binding below reads DebugUIRoot, whose signals and
            // Collections are created in the view model's Bind.
            base.Bind();
            if (_BindSelectConvenience) {
                // A click sends SelectConvenienceCommand through the view model's signal, which
                // the controller routes to SelectConvenienceHandler.
                this.BindButtonToCommand<SelectConvenienceCommand>(_SelectConvenienceButton, DebugUIRoot.SelectConvenience);
            }
            if (_BindCollections) {
                // Child views are created through CollectionsCreateView for each entry, and
                // CollectionsAdded and CollectionsRemoved are called as entries come and go.
                this.BindToViewCollection(DebugUIRoot.Collections, CollectionsCreateView, CollectionsAdded, CollectionsRemoved, _CollectionsParent, _CollectionsViewFirst);
            }
            if (_BindSelectSequenceConsole) {
                this.BindButtonToCommand<SelectSequenceConsoleCommand>(_SelectSequenceConsoleButton, DebugUIRoot.SelectSequenceConsole);
            }
            if (_BindSelectDialogue) {
                this.BindButtonToCommand<SelectDialogueCommand>(_SelectDialogueButton, DebugUIRoot.SelectDialogue);
            }
            if (_BindSelectData) {
                this.BindButtonToCommand<SelectDataCommand>(_SelectDataButton, DebugUIRoot.SelectData);
            }
            if (_BindSelectDashBoard) {
                this.BindButtonToCommand<SelectDashBoardCommand>(_SelectDashBoardButton, DebugUIRoot.SelectDashBoard);
            }
            if (_BindSelectLuaConsole) {
                this.BindButtonToCommand<SelectLuaConsoleCommand>(_SelectLuaConsoleButton, DebugUIRoot.SelectLuaConsole);
            }
            if (_BindSelectLevelSelection) {
                this.BindButtonToCommand<SelectLevelSelectionCommand>(_SelectLevelSelectionButton, DebugUIRoot.SelectLevelSelection);
            }
        }
        
        /// <returns>
        /// A view to be used inside the collection.
        /// </returns>
        public virtual uFrame.MVVM.Views.ViewBase CollectionsCreateView(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            // Called once for each view model added to Collections. An override can return a
            // different view for some panel types.
            return InstantiateView(viewModel);
        }
        
        /// <summary>
        /// Called when a view has been added to the collection.
        /// </summary>
        public virtual void CollectionsAdded(uFrame.MVVM.Views.ViewBase view) {
        }
        
        /// <summary>
        /// Called when a view is removed from a collection.
        /// </summary>
        public virtual void CollectionsRemoved(uFrame.MVVM.Views.ViewBase view) {
        }
        
        /// <summary>
        /// Executes the SelectLuaConsoleCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectLuaConsole() {
            // A new command is built each time, with DebugUIRoot as Sender. The controller handler
            // casts Sender back to DebugUIRootViewModel, so without it the hook receives null.
            DebugUIRoot.SelectLuaConsole.OnNext(new SelectLuaConsoleCommand() {Sender = DebugUIRoot,});
        }
        
        /// <summary>
        /// Executes the SelectSequenceConsoleCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectSequenceConsole() {
            DebugUIRoot.SelectSequenceConsole.OnNext(new SelectSequenceConsoleCommand() {Sender = DebugUIRoot,});
        }
        
        /// <summary>
        /// Executes the SelectConvenienceCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectConvenience() {
            DebugUIRoot.SelectConvenience.OnNext(new SelectConvenienceCommand() {Sender = DebugUIRoot,});
        }
        
        /// <summary>
        /// Executes the SelectDashBoardCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectDashBoard() {
            DebugUIRoot.SelectDashBoard.OnNext(new SelectDashBoardCommand() {Sender = DebugUIRoot,});
        }
        
        /// <summary>
        /// Executes the SelectDataCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectData() {
            DebugUIRoot.SelectData.OnNext(new SelectDataCommand() {Sender = DebugUIRoot,});
        }
        
        /// <summary>
        /// Executes the SelectDialogueCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectDialogue() {
            DebugUIRoot.SelectDialogue.OnNext(new SelectDialogueCommand() {Sender = DebugUIRoot,});
        }
        
        /// <summary>
        /// Executes the SelectLevelSelectionCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectLevelSelection() {
            DebugUIRoot.SelectLevelSelection.OnNext(new SelectLevelSelectionCommand() {Sender = DebugUIRoot,});
        }
        
        /// <summary>
        /// Executes the SelectLuaConsoleCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectLuaConsole(SelectLuaConsoleCommand command) {
            // Overwrites Sender on the caller's command. The same object is then passed to the
            // signal, so the caller sees the change.
            command.Sender = DebugUIRoot;
            DebugUIRoot.SelectLuaConsole.OnNext(command);
        }
        
        /// <summary>
        /// Executes the SelectSequenceConsoleCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectSequenceConsole(SelectSequenceConsoleCommand command) {
            // As in the other overloads, any existing Sender is replaced with this view's view
            // model.
            command.Sender = DebugUIRoot;
            DebugUIRoot.SelectSequenceConsole.OnNext(command);
        }
        
        /// <summary>
        /// Executes the SelectConvenienceCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectConvenience(SelectConvenienceCommand command) {
            command.Sender = DebugUIRoot;
            DebugUIRoot.SelectConvenience.OnNext(command);
        }
        
        /// <summary>
        /// Executes the SelectDashBoardCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectDashBoard(SelectDashBoardCommand command) {
            command.Sender = DebugUIRoot;
            DebugUIRoot.SelectDashBoard.OnNext(command);
        }
        
        /// <summary>
        /// Executes the SelectDataCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectData(SelectDataCommand command) {
            command.Sender = DebugUIRoot;
            DebugUIRoot.SelectData.OnNext(command);
        }
        
        /// <summary>
        /// Executes the SelectDialogueCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectDialogue(SelectDialogueCommand command) {
            command.Sender = DebugUIRoot;
            DebugUIRoot.SelectDialogue.OnNext(command);
        }
        
        /// <summary>
        /// Executes the SelectLevelSelectionCommand in the view model by passing itself as the sender.
        /// Can be overridden to change the command execution behavior, such as waiting for transitions, etc.
        /// </summary>
        public virtual void ExecuteSelectLevelSelection(SelectLevelSelectionCommand command) {
            command.Sender = DebugUIRoot;
            DebugUIRoot.SelectLevelSelection.OnNext(command);
        }
    }
}

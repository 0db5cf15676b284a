/*
 * Declares the bindable UI view model and the view bases behind the game's screens, popups and
 * messages. BaseUIViewModelBase holds an IsActive flag, a flag that marks binding as finished, and
 * four commands that take no parameter (Hide, Show, Hidden and Close) as signals. Its Bind creates
 * all six, and Read and Write save both flags by key. Each view base copies its inspector fields
 * into its view model in InitializeViewModel. Its Bind then subscribes virtual hooks to the view
 * model's signals and properties, unless the matching _Bind toggle is off. Execute methods on a
 * view stamp the view model as the command's Sender and publish it on the view model's signal.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Xml.Serialization;
    using UnityEngine;
    using UnityEngine.Serialization;
    using uFrame.IOC;
    using uFrame.MVVM;
    using uFrame.MVVM.Attributes;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.Views;
    
    
    public class BaseUIViewModelBase : ViewModel
    {
        
        /// <summary>
        /// Backing store for IsActive. It stays null until Bind runs, so reading or writing
        /// IsActive before then throws a NullReferenceException.
        /// </summary>
        private P<bool> _IsActiveProperty;
        
        /// <summary>
        /// BaseUIView.AfterBind sets this to true, and BaseUIView ignores IsActive changes until it
        /// is true.
        /// </summary>
        private P<bool> _IsUFrameBindingFinishedProperty;
        
        /// <summary>
        /// The command signals are also null until Bind runs, so an Execute call made before Bind
        /// fails.
        /// </summary>
        private Signal<HideCommand> _Hide;
        
        private Signal<ShowCommand> _Show;
        
        private Signal<HiddenCommand> _Hidden;
        
        private Signal<CloseCommand> _Close;
        
        public BaseUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        /// <summary>
        /// The setter replaces the property object itself. IsActive reads through whichever
        /// instance is stored, while Bind and FillProperties use the backing field directly.
        /// </summary>
        public virtual P<bool> IsActiveProperty
        {
            get
            {
                return this._IsActiveProperty;
            }
            set
            {
                this._IsActiveProperty = value;
            }
        }
        
        public virtual P<bool> IsUFrameBindingFinishedProperty
        {
            get
            {
                return this._IsUFrameBindingFinishedProperty;
            }
            set
            {
                this._IsUFrameBindingFinishedProperty = value;
            }
        }
        
        /// <summary>
        /// Unwraps the property's Value. Assigning it goes through P&lt;bool&gt;, which is the
        /// object the view's IsActive binding observes.
        /// </summary>
        public virtual bool IsActive
        {
            get
            {
                return this.IsActiveProperty.Value;
            }
            set
            {
                this.IsActiveProperty.Value = value;
            }
        }
        
        public virtual bool IsUFrameBindingFinished
        {
            get
            {
                return this.IsUFrameBindingFinishedProperty.Value;
            }
            set
            {
                this.IsUFrameBindingFinishedProperty.Value = value;
            }
        }
        
        public virtual Signal<HideCommand> Hide
        {
            get
            {
                return this._Hide;
            }
            set
            {
                this._Hide = value;
            }
        }
        
        public virtual Signal<ShowCommand> Show
        {
            get
            {
                return this._Show;
            }
            set
            {
                this._Show = value;
            }
        }
        
        public virtual Signal<HiddenCommand> Hidden
        {
            get
            {
                return this._Hidden;
            }
            set
            {
                this._Hidden = value;
            }
        }
        
        public virtual Signal<CloseCommand> Close
        {
            get
            {
                return this._Close;
            }
            set
            {
                this._Close = value;
            }
        }
        
        /// <summary>
        /// Runs base.Bind first, then creates the four signals and two properties. Every accessor
        /// and Execute method depends on these objects. Calling Bind again replaces them with fresh
        /// instances that have no subscribers.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.Hide = new Signal<HideCommand>(this);
            this.Show = new Signal<ShowCommand>(this);
            this.Hidden = new Signal<HiddenCommand>(this);
            this.Close = new Signal<CloseCommand>(this);
            // These string names match the keys that Read and Write use.
            this._IsActiveProperty = new P<bool>(this, "IsActive");
            this._IsUFrameBindingFinishedProperty = new P<bool>(this, "IsUFrameBindingFinished");
        }
        
        /// <summary>
        /// Publishes a fresh command with no Sender set. BaseUIViewBase.ExecuteHide, by contrast,
        /// stamps the view model as the Sender.
        /// </summary>
        public virtual void ExecuteHide()
        {
            this.Hide.OnNext(new HideCommand());
        }
        
        public virtual void ExecuteShow()
        {
            this.Show.OnNext(new ShowCommand());
        }
        
        public virtual void ExecuteHidden()
        {
            this.Hidden.OnNext(new HiddenCommand());
        }
        
        public virtual void ExecuteClose()
        {
            this.Close.OnNext(new CloseCommand());
        }
        
        /// <summary>
        /// Restores both flags by key, after the base state has been read. The values are assigned
        /// through the same P&lt;bool&gt; properties that the views bind to.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            this.IsActive = stream.DeserializeBool("IsActive");
            this.IsUFrameBindingFinished = stream.DeserializeBool("IsUFrameBindingFinished");
        }
        
        /// <summary>
        /// Writes the same two keys that Read looks up. Renaming either key means data written
        /// earlier no longer loads into that flag.
        /// </summary>
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("IsActive", this.IsActive);
            stream.SerializeBool("IsUFrameBindingFinished", this.IsUFrameBindingFinished);
        }
        
        /// <summary>
        /// Lists each command under its name and marks it as taking no parameter, which matches the
        /// parameterless Execute methods above.
        /// </summary>
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("Hide", this.Hide) {
                        ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("Show", this.Show) {
                        ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("Hidden", this.Hidden) {
                        ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("Close", this.Close) {
                        ParameterType = typeof(void)});
        }
        
        /// <summary>
        /// Passes the backing fields, so this only lists real property objects once Bind has
        /// created them.
        /// </summary>
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._IsActiveProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._IsUFrameBindingFinishedProperty, false, false, false, false));
        }
    }
    
    /// <summary>
    /// The concrete view model that BaseUIViewBase casts to; it adds nothing over its base.
    /// </summary>
    public class BaseUIViewModel : BaseUIViewModelBase
    {
        
        public BaseUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
    
    /// <summary>
    /// View base for one message piece. Its Bind hooks IsActive to IsActiveChanged, which
    /// BaseGameMessagePieceView overrides to show the piece and bring it to the front.
    /// </summary>
    public class BaseGameMessagePieceViewBase : ViewBase
    {
        
        /// <summary>
        /// These are inspector values that InitializeViewModel copies into the view model.
        /// HideInInspector keeps them out of the default inspector, while SerializeField still
        /// saves them.
        /// </summary>
        [HideInInspector()]
        [SerializeField()]
        [UFGroup("View Model Properties")]
        public bool _IsActive;
        
        [UFGroup("View Model Properties")]
        [HideInInspector()]
        [SerializeField()]
        public TMPro.TextMeshProUGUI _TextMessage;
        
        [UFGroup("View Model Properties")]
        [HideInInspector()]
        [SerializeField()]
        public UnityEngine.CanvasGroup _MessageCanvasGroup;
        
        /// <summary>
        /// Passed as BindProperty's third argument. FormerlySerializedAs keeps values that were
        /// saved under the older field name.
        /// </summary>
        [SerializeField()]
        [HideInInspector()]
        [FormerlySerializedAs("_IsActiveonlyWhenChanged")]
        [UFGroup("IsActive")]
        protected bool _IsActiveOnlyWhenChanged;
        
        /// <summary>
        /// When this is false, Bind skips the IsActive binding, and the view model never calls
        /// IsActiveChanged.
        /// </summary>
        [UFToggleGroup("IsActive")]
        [HideInInspector()]
        public bool _BindIsActive = true;
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        
        /// <summary>
        /// Tells the framework which view model this view expects. The cast in BaseGameMessagePiece
        /// relies on the two agreeing.
        /// </summary>
        public override System.Type ViewModelType
        {
            get
            {
                return typeof(BaseGameMessagePieceViewModel);
            }
        }
        
        /// <summary>
        /// Casts the bound object, and throws an InvalidCastException if it is not a
        /// BaseGameMessagePieceViewModel.
        /// </summary>
        public BaseGameMessagePieceViewModel BaseGameMessagePiece
        {
            get
            {
                return ((BaseGameMessagePieceViewModel)(ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            // TextMessage and MessageCanvasGroup receive references to the components assigned in
            // the inspector, not copies of them.
            BaseGameMessagePieceViewModel vm = ((BaseGameMessagePieceViewModel)(model));
            vm.IsActive = this._IsActive;
            vm.TextMessage = this._TextMessage;
            vm.MessageCanvasGroup = this._MessageCanvasGroup;
        }
        
        public override void Bind()
        {
            base.Bind();
            if (this._BindIsActive) {
                this.BindProperty(this.BaseGameMessagePiece.IsActiveProperty, this.IsActiveChanged, this._IsActiveOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// An empty hook for IsActive changes, overridden by BaseGameMessagePieceView.
        /// </summary>
        public virtual void IsActiveChanged(bool arg1)
        {
        }
        
        /// <summary>
        /// Builds a new command with the view model as its Sender and publishes it on
        /// ResetGameMessagePiece. The overload below does the same with a command supplied by the
        /// caller and overwrites any Sender it already had.
        /// </summary>
        public virtual void ExecuteResetGameMessagePiece()
        {
            var command = new ResetGameMessagePieceCommand();
            command.Sender = this.BaseGameMessagePiece;
            this.BaseGameMessagePiece.ResetGameMessagePiece.OnNext(command);
        }
        
        public virtual void ExecuteResetGameMessagePiece(ResetGameMessagePieceCommand command)
        {
            command.Sender = this.BaseGameMessagePiece;
            this.BaseGameMessagePiece.ResetGameMessagePiece.OnNext(command);
        }
    }
    
    /// <summary>
    /// View base for the message list. It derives from BaseUIView, so the show, hide and IsActive
    /// handling comes with it.
    /// </summary>
    public class BaseGameMessageUIViewBase : BaseUIView
    {
        
        [SerializeField()]
        [HideInInspector()]
        [FormerlySerializedAs("_GameMessagePieceCollectionparent")]
        [UFGroup("GameMessagePieceCollection")]
        protected UnityEngine.Transform _GameMessagePieceCollectionParent;
        
        /// <summary>
        /// Passed to BindToViewCollection together with the parent transform under which the
        /// created piece views are placed.
        /// </summary>
        [HideInInspector()]
        [SerializeField()]
        [UFGroup("GameMessagePieceCollection")]
        [FormerlySerializedAs("_GameMessagePieceCollectionviewFirst")]
        protected bool _GameMessagePieceCollectionViewFirst;
        
        [HideInInspector()]
        [UFToggleGroup("GameMessagePieceCollection")]
        public bool _BindGameMessagePieceCollection = true;
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        
        public override Type ViewModelType
        {
            get
            {
                return typeof(BaseGameMessageUIViewModel);
            }
        }
        
        public BaseGameMessageUIViewModel BaseGameMessageUI
        {
            get
            {
                return ((BaseGameMessageUIViewModel)(ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        
        public override void Bind()
        {
            base.Bind();
            // base.Bind runs first, so BaseUIViewBase's command and IsActive bindings are in place
            // before the collection binding starts. Each item in GameMessagePieceCollection then
            // gets a view through the three callbacks.
            if (this._BindGameMessagePieceCollection) {
                this.BindToViewCollection(this.BaseGameMessageUI.GameMessagePieceCollection, this.GameMessagePieceCollectionCreateView, this.GameMessagePieceCollectionAdded, this.GameMessagePieceCollectionRemoved, this._GameMessagePieceCollectionParent, this._GameMessagePieceCollectionViewFirst);
            }
        }
        
        /// <summary>
        /// The collection binding calls this for each item and gets back the view that
        /// InstantiateView builds for that item's view model.
        /// </summary>
        public virtual ViewBase GameMessagePieceCollectionCreateView(ViewModel viewModel)
        {
            return this.InstantiateView(viewModel);
        }
        
        /// <summary>
        /// Empty hooks that the collection binding receives after it adds or removes an item's
        /// view.
        /// </summary>
        public virtual void GameMessagePieceCollectionAdded(ViewBase view)
        {
        }
        
        public virtual void GameMessagePieceCollectionRemoved(ViewBase view)
        {
        }
    }
    
    /// <summary>
    /// Popup view base for the gallery. Its Execute methods publish the load, reset and unlock
    /// commands on its view model.
    /// </summary>
    public class BaseIllustGalleryUIViewBase : BasePopupUIView
    {
        
        [SerializeField()]
        [HideInInspector()]
        [UFGroup("View Model Properties")]
        public bool _ShouldUseCaption;
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        
        public override Type ViewModelType
        {
            get
            {
                return typeof(BaseIllustGalleryUIViewModel);
            }
        }
        
        public BaseIllustGalleryUIViewModel BaseIllustGalleryUI
        {
            get
            {
                return ((BaseIllustGalleryUIViewModel)(ViewModelObject));
            }
        }
        
        /// <summary>
        /// Copies _ShouldUseCaption after BasePopupUIViewBase has copied the popup type.
        /// </summary>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            BaseIllustGalleryUIViewModel vm = ((BaseIllustGalleryUIViewModel)(model));
            vm.ShouldUseCaption = this._ShouldUseCaption;
        }
        
        public override void Bind()
        {
            base.Bind();
        }
        
        public virtual void ExecuteLoadIllustItems()
        {
            var command = new LoadIllustItemsCommand();
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.LoadIllustItems.OnNext(command);
        }
        
        public virtual void ExecuteResetIllustItems()
        {
            var command = new ResetIllustItemsCommand();
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.ResetIllustItems.OnNext(command);
        }
        
        public virtual void ExecuteUnlockAllPurchasedIllusts()
        {
            var command = new UnlockAllPurchasedIllustsCommand();
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.UnlockAllPurchasedIllusts.OnNext(command);
        }
        
        public virtual void ExecuteLoadIllustItems(LoadIllustItemsCommand command)
        {
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.LoadIllustItems.OnNext(command);
        }
        
        public virtual void ExecuteResetIllustItems(ResetIllustItemsCommand command)
        {
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.ResetIllustItems.OnNext(command);
        }
        
        /// <summary>
        /// UnlockIllust has only the overload that takes a command, so the caller must build it.
        /// Sender is overwritten here in every case.
        /// </summary>
        public virtual void ExecuteUnlockIllust(UnlockIllustCommand command)
        {
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.UnlockIllust.OnNext(command);
        }
        
        public virtual void ExecuteUnlockAllPurchasedIllusts(UnlockAllPurchasedIllustsCommand command)
        {
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.UnlockAllPurchasedIllusts.OnNext(command);
        }
    }
    
    /// <summary>
    /// Popup view base. It copies the inspector's popup type into the view model and binds nothing
    /// beyond BaseUIView.
    /// </summary>
    public class BasePopupUIViewBase : BaseUIView
    {
        
        [HideInInspector()]
        [UFGroup("View Model Properties")]
        [SerializeField()]
        public Welravia.PopupType _PopupType;
        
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
                return typeof(BasePopupUIViewModel);
            }
        }
        
        public BasePopupUIViewModel BasePopupUI
        {
            get
            {
                return ((BasePopupUIViewModel)(ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            BasePopupUIViewModel vm = ((BasePopupUIViewModel)(model));
            vm.PopupType = this._PopupType;
        }
        
        public override void Bind()
        {
            base.Bind();
        }
    }
    
    /// <summary>
    /// System message view base. It copies _Duration into the view model, and its Bind adds nothing
    /// to BaseUIView's bindings.
    /// </summary>
    public class BaseSystemMessageUIViewBase : BaseUIView
    {
        
        [SerializeField()]
        [UFGroup("View Model Properties")]
        [HideInInspector()]
        public float _Duration;
        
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
                return typeof(BaseSystemMessageUIViewModel);
            }
        }
        
        public BaseSystemMessageUIViewModel BaseSystemMessageUI
        {
            get
            {
                return ((BaseSystemMessageUIViewModel)(ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            BaseSystemMessageUIViewModel vm = ((BaseSystemMessageUIViewModel)(model));
            vm.Duration = this._Duration;
        }
        
        public override void Bind()
        {
            base.Bind();
        }
    }
    
    /// <summary>
    /// View base behind BaseUIView. Bind connects the view model's Hidden, Hide, Show and Close
    /// signals and its IsActive property to the virtual hooks below, each guarded by its own _Bind
    /// toggle.
    /// </summary>
    public class BaseUIViewBase : ViewBase
    {
        
        [HideInInspector()]
        [SerializeField()]
        [UFGroup("View Model Properties")]
        public bool _IsActive;
        
        /// <summary>
        /// The inspector value becomes the view model's starting flag, and BaseUIView.AfterBind
        /// sets the flag to true once binding ends.
        /// </summary>
        [SerializeField()]
        [UFGroup("View Model Properties")]
        [HideInInspector()]
        public bool _IsUFrameBindingFinished;
        
        [HideInInspector()]
        [UFGroup("IsActive")]
        [SerializeField()]
        [FormerlySerializedAs("_IsActiveonlyWhenChanged")]
        protected bool _IsActiveOnlyWhenChanged;
        
        /// <summary>
        /// Turning a toggle off leaves its hook unsubscribed. For example, with _BindShow false a
        /// ShowCommand is still published, but BaseUIView never sets IsActive or plays the Show
        /// trigger.
        /// </summary>
        [UFToggleGroup("Hidden")]
        [HideInInspector()]
        public bool _BindHidden = true;
        
        [HideInInspector()]
        [UFToggleGroup("Hide")]
        public bool _BindHide = true;
        
        [HideInInspector()]
        [UFToggleGroup("Show")]
        public bool _BindShow = true;
        
        [HideInInspector()]
        [UFToggleGroup("Close")]
        public bool _BindClose = true;
        
        [UFToggleGroup("IsActive")]
        [HideInInspector()]
        public bool _BindIsActive = true;
        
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
                return typeof(BaseUIViewModel);
            }
        }
        
        public BaseUIViewModel BaseUI
        {
            get
            {
                return ((BaseUIViewModel)(ViewModelObject));
            }
        }
        
        /// <summary>
        /// Assigns through the IsActive setters, which need the view model's Bind to have created
        /// the properties already.
        /// </summary>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            BaseUIViewModel vm = ((BaseUIViewModel)(model));
            vm.IsActive = this._IsActive;
            vm.IsUFrameBindingFinished = this._IsUFrameBindingFinished;
        }
        
        /// <summary>
        /// A Show, for example, flows like this: ExecuteShow stamps the Sender and publishes on
        /// BaseUI.Show. The subscription made here calls ShowExecuted. BaseUIView's override sets
        /// IsActive to true, and the IsActive binding then calls IsActiveChanged.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            if (this._BindHidden) {
                this.BindCommandExecuted(this.BaseUI.Hidden, this.HiddenExecuted);
            }
            if (this._BindHide) {
                this.BindCommandExecuted(this.BaseUI.Hide, this.HideExecuted);
            }
            if (this._BindShow) {
                this.BindCommandExecuted(this.BaseUI.Show, this.ShowExecuted);
            }
            if (this._BindClose) {
                this.BindCommandExecuted(this.BaseUI.Close, this.CloseExecuted);
            }
            if (this._BindIsActive) {
                this.BindProperty(this.BaseUI.IsActiveProperty, this.IsActiveChanged, this._IsActiveOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// Empty hooks that BaseUIView overrides. There, HiddenExecuted and CloseExecuted both set
        /// IsActive to false and differ only in the animator trigger they set.
        /// </summary>
        public virtual void HiddenExecuted(HiddenCommand command)
        {
        }
        
        public virtual void HideExecuted(HideCommand command)
        {
        }
        
        public virtual void ShowExecuted(ShowCommand command)
        {
        }
        
        public virtual void CloseExecuted(CloseCommand command)
        {
        }
        
        public virtual void IsActiveChanged(bool arg1)
        {
        }
        
        /// <summary>
        /// The parameterless Execute methods build a new command, while the overloads below reuse
        /// the caller's command and overwrite its Sender. Both go through the view model's signal
        /// rather than straight to the hook, so every subscriber sees the command.
        /// </summary>
        public virtual void ExecuteHide()
        {
            var command = new HideCommand();
            command.Sender = this.BaseUI;
            this.BaseUI.Hide.OnNext(command);
        }
        
        public virtual void ExecuteShow()
        {
            var command = new ShowCommand();
            command.Sender = this.BaseUI;
            this.BaseUI.Show.OnNext(command);
        }
        
        public virtual void ExecuteHidden()
        {
            var command = new HiddenCommand();
            command.Sender = this.BaseUI;
            this.BaseUI.Hidden.OnNext(command);
        }
        
        public virtual void ExecuteClose()
        {
            var command = new CloseCommand();
            command.Sender = this.BaseUI;
            this.BaseUI.Close.OnNext(command);
        }
        
        public virtual void ExecuteHide(HideCommand command)
        {
            command.Sender = this.BaseUI;
            this.BaseUI.Hide.OnNext(command);
        }
        
        public virtual void ExecuteShow(ShowCommand command)
        {
            command.Sender = this.BaseUI;
            this.BaseUI.Show.OnNext(command);
        }
        
        public virtual void ExecuteHidden(HiddenCommand command)
        {
            command.Sender = this.BaseUI;
            this.BaseUI.Hidden.OnNext(command);
        }
        
        public virtual void ExecuteClose(CloseCommand command)
        {
            command.Sender = this.BaseUI;
            this.BaseUI.Close.OnNext(command);
        }
    }
}

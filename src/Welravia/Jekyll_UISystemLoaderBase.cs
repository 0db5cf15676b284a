/*
 * Creates one instance of each of a set of controller types on first use and, when the kernel
 * calls Load, registers each instance with the dependency container alongside a new view model
 * manager for the matching view model type. It then registers one view model under a fixed name.
 * Each controller sits in a private field behind a virtual property. The getter asks
 * Container.CreateInstance for an instance only while the field is null, and the setter lets
 * injection or a subclass supply one instead. Load reads those properties, so any controller not
 * supplied beforehand is created during Load, in the order of its calls. The CloudServiceUI view
 * model follows the same lazy pattern, but it is built through CreateViewModel and has no setter.
 */
using uFrame.MVVM;

namespace Welravia
{
    /// <summary>
    /// Extends the kernel's SystemLoader, which provides the Container used by every getter and by
    /// Load. Every property is virtual, so a derived loader can return its own object for any slot.
    /// Load still registers that object under the controller type written as the generic argument
    /// of its RegisterController call, not under the object's runtime type.
    /// </summary>
    public class Jekyll_UISystemLoaderBase : uFrame.Kernel.SystemLoader
    {
    
        /// <summary>
        /// Cache for the named CloudServiceUI view model. Only its property getter writes it, so it
        /// stays null until that getter is first read, and nothing in this class ever clears it.
        /// </summary>
        private CloudServiceUIViewModel _CloudServiceUI;
    
        /// <summary>
        /// Backing field for the CurrencyUI controller. Like every controller field below, it is
        /// null until its getter creates an instance or its setter stores one, and it is the only
        /// place this loader keeps the chosen instance.
        /// </summary>
        private CurrencyUIController _CurrencyUIController;
    
        private MinigameUIController _MinigameUIController;
    
        private OperaPromotionUIController _OperaPromotionUIController;
    
        private PromotionPopupUIController _PromotionPopupUIController;
    
        private PauseUIController _PauseUIController;
    
        /// <summary>
        /// Kept apart from the PromotionPopupUI and CrownEventPopupUI controller fields. Each
        /// popup-related controller type has its own field and so gets its own instance, registered
        /// under its own type.
        /// </summary>
        private BasePopupUIController _BasePopupUIController;
    
        private BaseStoryReviewUIController _BaseStoryReviewUIController;
    
        private MapPieceController _MapPieceController;
    
        /// <summary>
        /// GameMessageUI and BaseGameMessageUI each have a field here, so the loader holds two
        /// independent controller objects rather than sharing one between the two types.
        /// </summary>
        private GameMessageUIController _GameMessageUIController;
    
        private BaseIllustGalleryUIController _BaseIllustGalleryUIController;
    
        private CloudServiceUIController _CloudServiceUIController;
    
        private QuestJournalItemInfoController _QuestJournalItemInfoController;
    
        /// <summary>
        /// Separate from the GameMessageUI controller field above, with its own lazy creation and
        /// its own registration in Load.
        /// </summary>
        private BaseGameMessageUIController _BaseGameMessageUIController;
    
        private GameMessagePieceController _GameMessagePieceController;
    
        private AchievementUIController _AchievementUIController;
    
        private QuestJournalItemController _QuestJournalItemController;
    
        /// <summary>
        /// Minigame controllers each have their own field next to the shared MinigameUI one, so
        /// none of them reuses another's instance.
        /// </summary>
        private FindPasswordMinigameUIController _FindPasswordMinigameUIController;
    
        private LetterCursorController _LetterCursorController;
    
        private KeywordBarController _KeywordBarController;
    
        private CharacterJournalItemController _CharacterJournalItemController;
    
        private CharacterJournalController _CharacterJournalController;
    
        private GameHUDUIController _GameHUDUIController;
    
        private MakeDrugMinigameUIController _MakeDrugMinigameUIController;
    
        private IllustGalleryUIController _IllustGalleryUIController;
    
        private StoryReviewUIController _StoryReviewUIController;
    
        private PuzzleMinigameUIController _PuzzleMinigameUIController;
    
        private SharingUIController _SharingUIController;
    
        private BaseUIController _BaseUIController;
    
        private QuestJournalController _QuestJournalController;
    
        private LondonJournalController _LondonJournalController;
    
        private TutorialUIController _TutorialUIController;
    
        private OptionUIController _OptionUIController;
    
        private TouchMinigameUIController _TouchMinigameUIController;
    
        private SearchItemMinigameUIController _SearchItemMinigameUIController;
    
        private LondonJournalItemController _LondonJournalItemController;
    
        private TimelineUIController _TimelineUIController;
    
        private MapUIController _MapUIController;
    
        private BaseGameMessagePieceController _BaseGameMessagePieceController;
    
        private JournalUIController _JournalUIController;
    
        private CrownEventPopupUIController _CrownEventPopupUIController;
    
        private ReadLetterMinigameUIController _ReadLetterMinigameUIController;
    
        private AchievementItemController _AchievementItemController;
    
        private IAPShopUIController _IAPShopUIController;
    
        #region Factory Properties
        /// <summary>
        /// The name in this attribute matches the name given to CreateViewModel in the getter and
        /// to RegisterViewModel at the end of Load. If one of the three strings changes without the
        /// others, the injected name no longer matches the registered one.
        /// </summary>
        [uFrame.IOC.Inject("CloudServiceUI")]
        public virtual CloudServiceUIViewModel CloudServiceUI
        {
            // There is no setter, so only this getter can fill the field. Injection cannot replace
            // the value by assignment; a subclass has to override the property instead.
            get {
                // On the first read the field is null, so CreateViewModel builds the view model,
                // with this loader as the extension target and "CloudServiceUI" as the name. Later
                // reads skip this branch and return the same object. If CreateViewModel returned
                // null, the field would stay null and the next read would call it again.
                if (_CloudServiceUI == null)
                {
                    _CloudServiceUI = uFrame.MVVM.MVVMKernelExtensions.CreateViewModel<CloudServiceUIViewModel>(this, "CloudServiceUI");
                }
                return _CloudServiceUI;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// The unnamed Inject attribute marks the property to be filled by type. Any value supplied
        /// that way arrives through the setter below and replaces whatever the field held.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual CurrencyUIController CurrencyUIController
        {
            // First get with a null field: CreateInstance(typeof(CurrencyUIController), null)
            // returns an object, the cast turns it into the controller type, and the assignment
            // stores it in the field and is also the result of the ?? expression. Second get: the
            // field is not null, so ?? returns it without calling the container. The cast throws
            // InvalidCastException if the container returns an unrelated type. A null result
            // leaves the field null, so the next read calls the container again.
            get { return _CurrencyUIController ?? (_CurrencyUIController = (CurrencyUIController) Container.CreateInstance(typeof(CurrencyUIController), null)); }
            // Stores the value as given, null included. Assigning null makes the next get build a
            // new instance. A value assigned after Load has run changes only what this property
            // returns, not the object Load already passed to RegisterController.
            set
            {
                _CurrencyUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// The shared MinigameUI controller is one slot. FindPassword, MakeDrug, Puzzle, Touch,
        /// SearchItem and ReadLetter each have their own property further down, each creating and
        /// caching a separate instance.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual MinigameUIController MinigameUIController
        {
            get { return _MinigameUIController ?? (_MinigameUIController = (MinigameUIController) Container.CreateInstance(typeof(MinigameUIController), null)); }
            set
            {
                _MinigameUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// Each promotion-related type has its own slot: this one, PromotionPopupUI,
        /// CrownEventPopupUI and BasePopupUI. Load registers all four side by side.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual OperaPromotionUIController OperaPromotionUIController
        {
            get { return _OperaPromotionUIController ?? (_OperaPromotionUIController = (OperaPromotionUIController) Container.CreateInstance(typeof(OperaPromotionUIController), null)); }
            set
            {
                _OperaPromotionUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// Independent of the BasePopupUI controller two properties down. Overriding one of these
        /// properties in a subclass does not change what the other returns.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual PromotionPopupUIController PromotionPopupUIController
        {
            get { return _PromotionPopupUIController ?? (_PromotionPopupUIController = (PromotionPopupUIController) Container.CreateInstance(typeof(PromotionPopupUIController), null)); }
            set
            {
                _PromotionPopupUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual PauseUIController PauseUIController
        {
            get { return _PauseUIController ?? (_PauseUIController = (PauseUIController) Container.CreateInstance(typeof(PauseUIController), null)); }
            set
            {
                _PauseUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// Load registers this under BasePopupUIController with its own BasePopupUIViewModel
        /// manager. Whatever this property returns is the object the container receives for that
        /// type, separate from the derived-named popup controllers.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BasePopupUIController BasePopupUIController
        {
            get { return _BasePopupUIController ?? (_BasePopupUIController = (BasePopupUIController) Container.CreateInstance(typeof(BasePopupUIController), null)); }
            set
            {
                _BasePopupUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// BaseStoryReviewUI and StoryReviewUI are separate slots, each with its own field and its
        /// own manager and controller pair in Load. Replacing one through its setter leaves the
        /// other untouched.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseStoryReviewUIController BaseStoryReviewUIController
        {
            get { return _BaseStoryReviewUIController ?? (_BaseStoryReviewUIController = (BaseStoryReviewUIController) Container.CreateInstance(typeof(BaseStoryReviewUIController), null)); }
            set
            {
                _BaseStoryReviewUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// MapPiece has its own slot apart from the MapUI controller near the end. Load registers
        /// it with a MapPieceViewModel manager rather than the MapUI one.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual MapPieceController MapPieceController
        {
            get { return _MapPieceController ?? (_MapPieceController = (MapPieceController) Container.CreateInstance(typeof(MapPieceController), null)); }
            set
            {
                _MapPieceController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual GameMessageUIController GameMessageUIController
        {
            // Same lazy pattern as the CurrencyUI getter. This slot and BaseGameMessageUI each
            // call CreateInstance with their own type, so the first read of each makes a distinct
            // object.
            get { return _GameMessageUIController ?? (_GameMessageUIController = (GameMessageUIController) Container.CreateInstance(typeof(GameMessageUIController), null)); }
            set
            {
                _GameMessageUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual BaseIllustGalleryUIController BaseIllustGalleryUIController
        {
            get { return _BaseIllustGalleryUIController ?? (_BaseIllustGalleryUIController = (BaseIllustGalleryUIController) Container.CreateInstance(typeof(BaseIllustGalleryUIController), null)); }
            set
            {
                _BaseIllustGalleryUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// This controller is registered in Load long before the named CloudServiceUI view model,
        /// which is registered last. Unless CloudServiceUI is read earlier, the controller
        /// registration for that view model's type already exists when the view model is built.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual CloudServiceUIController CloudServiceUIController
        {
            get { return _CloudServiceUIController ?? (_CloudServiceUIController = (CloudServiceUIController) Container.CreateInstance(typeof(CloudServiceUIController), null)); }
            set
            {
                _CloudServiceUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// Quest journal types occupy three slots: the item info here, QuestJournalItem and
        /// QuestJournal. Each is created lazily on its own and registered with its own view model
        /// manager.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual QuestJournalItemInfoController QuestJournalItemInfoController
        {
            get { return _QuestJournalItemInfoController ?? (_QuestJournalItemInfoController = (QuestJournalItemInfoController) Container.CreateInstance(typeof(QuestJournalItemInfoController), null)); }
            set
            {
                _QuestJournalItemInfoController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// Separate from the GameMessageUI slot above. Both are registered, each under its own
        /// controller type and with its own view model manager.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseGameMessageUIController BaseGameMessageUIController
        {
            get { return _BaseGameMessageUIController ?? (_BaseGameMessageUIController = (BaseGameMessageUIController) Container.CreateInstance(typeof(BaseGameMessageUIController), null)); }
            set
            {
                _BaseGameMessageUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// The piece-level message controller. BaseGameMessagePiece further down is a separate
        /// slot, read and registered on its own in Load.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual GameMessagePieceController GameMessagePieceController
        {
            get { return _GameMessagePieceController ?? (_GameMessagePieceController = (GameMessagePieceController) Container.CreateInstance(typeof(GameMessagePieceController), null)); }
            set
            {
                _GameMessagePieceController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// AchievementUI and AchievementItem are two slots. Load registers this one early and
        /// AchievementItem near the end, each with its own manager.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual AchievementUIController AchievementUIController
        {
            get { return _AchievementUIController ?? (_AchievementUIController = (AchievementUIController) Container.CreateInstance(typeof(AchievementUIController), null)); }
            set
            {
                _AchievementUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual QuestJournalItemController QuestJournalItemController
        {
            get { return _QuestJournalItemController ?? (_QuestJournalItemController = (QuestJournalItemController) Container.CreateInstance(typeof(QuestJournalItemController), null)); }
            set
            {
                _QuestJournalItemController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual FindPasswordMinigameUIController FindPasswordMinigameUIController
        {
            get { return _FindPasswordMinigameUIController ?? (_FindPasswordMinigameUIController = (FindPasswordMinigameUIController) Container.CreateInstance(typeof(FindPasswordMinigameUIController), null)); }
            set
            {
                _FindPasswordMinigameUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual LetterCursorController LetterCursorController
        {
            get { return _LetterCursorController ?? (_LetterCursorController = (LetterCursorController) Container.CreateInstance(typeof(LetterCursorController), null)); }
            set
            {
                _LetterCursorController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual KeywordBarController KeywordBarController
        {
            get { return _KeywordBarController ?? (_KeywordBarController = (KeywordBarController) Container.CreateInstance(typeof(KeywordBarController), null)); }
            set
            {
                _KeywordBarController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// Item-level slot for the character journal. CharacterJournal, the next property, is
        /// created and registered independently, directly after this one in Load.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual CharacterJournalItemController CharacterJournalItemController
        {
            get { return _CharacterJournalItemController ?? (_CharacterJournalItemController = (CharacterJournalItemController) Container.CreateInstance(typeof(CharacterJournalItemController), null)); }
            set
            {
                _CharacterJournalItemController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual CharacterJournalController CharacterJournalController
        {
            get { return _CharacterJournalController ?? (_CharacterJournalController = (CharacterJournalController) Container.CreateInstance(typeof(CharacterJournalController), null)); }
            set
            {
                _CharacterJournalController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual GameHUDUIController GameHUDUIController
        {
            // Created during Load at its RegisterController call, unless injection or a subclass
            // supplied an instance before Load ran.
            get { return _GameHUDUIController ?? (_GameHUDUIController = (GameHUDUIController) Container.CreateInstance(typeof(GameHUDUIController), null)); }
            set
            {
                _GameHUDUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual MakeDrugMinigameUIController MakeDrugMinigameUIController
        {
            get { return _MakeDrugMinigameUIController ?? (_MakeDrugMinigameUIController = (MakeDrugMinigameUIController) Container.CreateInstance(typeof(MakeDrugMinigameUIController), null)); }
            set
            {
                _MakeDrugMinigameUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual IllustGalleryUIController IllustGalleryUIController
        {
            get { return _IllustGalleryUIController ?? (_IllustGalleryUIController = (IllustGalleryUIController) Container.CreateInstance(typeof(IllustGalleryUIController), null)); }
            set
            {
                _IllustGalleryUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual StoryReviewUIController StoryReviewUIController
        {
            get { return _StoryReviewUIController ?? (_StoryReviewUIController = (StoryReviewUIController) Container.CreateInstance(typeof(StoryReviewUIController), null)); }
            set
            {
                _StoryReviewUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual PuzzleMinigameUIController PuzzleMinigameUIController
        {
            get { return _PuzzleMinigameUIController ?? (_PuzzleMinigameUIController = (PuzzleMinigameUIController) Container.CreateInstance(typeof(PuzzleMinigameUIController), null)); }
            set
            {
                _PuzzleMinigameUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual SharingUIController SharingUIController
        {
            get { return _SharingUIController ?? (_SharingUIController = (SharingUIController) Container.CreateInstance(typeof(SharingUIController), null)); }
            set
            {
                _SharingUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// The BaseUI slot is registered in the middle of Load. It gets its own BaseUIViewModel
        /// manager, and its instance is shared with no other property.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseUIController BaseUIController
        {
            get { return _BaseUIController ?? (_BaseUIController = (BaseUIController) Container.CreateInstance(typeof(BaseUIController), null)); }
            set
            {
                _BaseUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual QuestJournalController QuestJournalController
        {
            get { return _QuestJournalController ?? (_QuestJournalController = (QuestJournalController) Container.CreateInstance(typeof(QuestJournalController), null)); }
            set
            {
                _QuestJournalController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// LondonJournal and LondonJournalItem are separate slots. This one is registered well
        /// before the item slot, with several other pairs in between.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual LondonJournalController LondonJournalController
        {
            get { return _LondonJournalController ?? (_LondonJournalController = (LondonJournalController) Container.CreateInstance(typeof(LondonJournalController), null)); }
            set
            {
                _LondonJournalController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual TutorialUIController TutorialUIController
        {
            get { return _TutorialUIController ?? (_TutorialUIController = (TutorialUIController) Container.CreateInstance(typeof(TutorialUIController), null)); }
            set
            {
                _TutorialUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual OptionUIController OptionUIController
        {
            get { return _OptionUIController ?? (_OptionUIController = (OptionUIController) Container.CreateInstance(typeof(OptionUIController), null)); }
            set
            {
                _OptionUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual TouchMinigameUIController TouchMinigameUIController
        {
            get { return _TouchMinigameUIController ?? (_TouchMinigameUIController = (TouchMinigameUIController) Container.CreateInstance(typeof(TouchMinigameUIController), null)); }
            set
            {
                _TouchMinigameUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual SearchItemMinigameUIController SearchItemMinigameUIController
        {
            get { return _SearchItemMinigameUIController ?? (_SearchItemMinigameUIController = (SearchItemMinigameUIController) Container.CreateInstance(typeof(SearchItemMinigameUIController), null)); }
            set
            {
                _SearchItemMinigameUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual LondonJournalItemController LondonJournalItemController
        {
            get { return _LondonJournalItemController ?? (_LondonJournalItemController = (LondonJournalItemController) Container.CreateInstance(typeof(LondonJournalItemController), null)); }
            set
            {
                _LondonJournalItemController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual TimelineUIController TimelineUIController
        {
            get { return _TimelineUIController ?? (_TimelineUIController = (TimelineUIController) Container.CreateInstance(typeof(TimelineUIController), null)); }
            set
            {
                _TimelineUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual MapUIController MapUIController
        {
            get { return _MapUIController ?? (_MapUIController = (MapUIController) Container.CreateInstance(typeof(MapUIController), null)); }
            set
            {
                _MapUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual BaseGameMessagePieceController BaseGameMessagePieceController
        {
            get { return _BaseGameMessagePieceController ?? (_BaseGameMessagePieceController = (BaseGameMessagePieceController) Container.CreateInstance(typeof(BaseGameMessagePieceController), null)); }
            set
            {
                _BaseGameMessagePieceController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// JournalUI is a slot of its own, separate from the quest, character and London journal
        /// controllers. It is registered near the end of Load.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual JournalUIController JournalUIController
        {
            get { return _JournalUIController ?? (_JournalUIController = (JournalUIController) Container.CreateInstance(typeof(JournalUIController), null)); }
            set
            {
                _JournalUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual CrownEventPopupUIController CrownEventPopupUIController
        {
            get { return _CrownEventPopupUIController ?? (_CrownEventPopupUIController = (CrownEventPopupUIController) Container.CreateInstance(typeof(CrownEventPopupUIController), null)); }
            set
            {
                _CrownEventPopupUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual ReadLetterMinigameUIController ReadLetterMinigameUIController
        {
            get { return _ReadLetterMinigameUIController ?? (_ReadLetterMinigameUIController = (ReadLetterMinigameUIController) Container.CreateInstance(typeof(ReadLetterMinigameUIController), null)); }
            set
            {
                _ReadLetterMinigameUIController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        [uFrame.IOC.Inject]
        public virtual AchievementItemController AchievementItemController
        {
            get { return _AchievementItemController ?? (_AchievementItemController = (AchievementItemController) Container.CreateInstance(typeof(AchievementItemController), null)); }
            set
            {
                _AchievementItemController = value;
            }
        }
        #endregion
    
        #region Factory Properties
        /// <summary>
        /// Last controller slot. Load reads it just before registering the named CloudServiceUI
        /// view model, so unless it was supplied earlier it is the final controller created here.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual IAPShopUIController IAPShopUIController
        {
            get { return _IAPShopUIController ?? (_IAPShopUIController = (IAPShopUIController) Container.CreateInstance(typeof(IAPShopUIController), null)); }
            set
            {
                _IAPShopUIController = value;
            }
        }
        #endregion
        /// <summary>
        /// Registers a new view model manager and then the controller from the matching property
        /// for every slot, and finally the named view model. To add a controller, add a field, a
        /// property and a manager and controller pair of calls here. If the calls are left out,
        /// this class never reads the property, so the controller is neither created nor registered
        /// here.
        /// </summary>
        public override void Load()
        {
            // Each manager is constructed fresh inside this call, while each controller comes from
            // its cached property. If Load ran twice, it would pass new managers but the same
            // controller instances.
            Container.RegisterViewModelManager<CurrencyUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<CurrencyUIViewModel>());
            // Reading the property here triggers lazy creation when the field is still null.
            // Controllers not supplied earlier are therefore created in the order of these calls,
            // CurrencyUI first and IAPShopUI last.
            Container.RegisterController<CurrencyUIController>(this.CurrencyUIController);
            Container.RegisterViewModelManager<MinigameUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<MinigameUIViewModel>());
            Container.RegisterController<MinigameUIController>(this.MinigameUIController);
            Container.RegisterViewModelManager<OperaPromotionUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<OperaPromotionUIViewModel>());
            Container.RegisterController<OperaPromotionUIController>(this.OperaPromotionUIController);
            Container.RegisterViewModelManager<PromotionPopupUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<PromotionPopupUIViewModel>());
            Container.RegisterController<PromotionPopupUIController>(this.PromotionPopupUIController);
            Container.RegisterViewModelManager<PauseUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<PauseUIViewModel>());
            Container.RegisterController<PauseUIController>(this.PauseUIController);
            Container.RegisterViewModelManager<BasePopupUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BasePopupUIViewModel>());
            Container.RegisterController<BasePopupUIController>(this.BasePopupUIController);
            Container.RegisterViewModelManager<BaseStoryReviewUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseStoryReviewUIViewModel>());
            Container.RegisterController<BaseStoryReviewUIController>(this.BaseStoryReviewUIController);
            Container.RegisterViewModelManager<MapPieceViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<MapPieceViewModel>());
            Container.RegisterController<MapPieceController>(this.MapPieceController);
            Container.RegisterViewModelManager<GameMessageUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<GameMessageUIViewModel>());
            Container.RegisterController<GameMessageUIController>(this.GameMessageUIController);
            Container.RegisterViewModelManager<BaseIllustGalleryUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseIllustGalleryUIViewModel>());
            Container.RegisterController<BaseIllustGalleryUIController>(this.BaseIllustGalleryUIController);
            // The CloudServiceUI view model type gets an ordinary manager and controller pair
            // here, like the other slots. Its named instance is registered separately at the end.
            Container.RegisterViewModelManager<CloudServiceUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<CloudServiceUIViewModel>());
            Container.RegisterController<CloudServiceUIController>(this.CloudServiceUIController);
            Container.RegisterViewModelManager<QuestJournalItemInfoViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<QuestJournalItemInfoViewModel>());
            Container.RegisterController<QuestJournalItemInfoController>(this.QuestJournalItemInfoController);
            Container.RegisterViewModelManager<BaseGameMessageUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseGameMessageUIViewModel>());
            Container.RegisterController<BaseGameMessageUIController>(this.BaseGameMessageUIController);
            Container.RegisterViewModelManager<GameMessagePieceViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<GameMessagePieceViewModel>());
            Container.RegisterController<GameMessagePieceController>(this.GameMessagePieceController);
            Container.RegisterViewModelManager<AchievementUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<AchievementUIViewModel>());
            Container.RegisterController<AchievementUIController>(this.AchievementUIController);
            Container.RegisterViewModelManager<QuestJournalItemViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<QuestJournalItemViewModel>());
            Container.RegisterController<QuestJournalItemController>(this.QuestJournalItemController);
            Container.RegisterViewModelManager<FindPasswordMinigameUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<FindPasswordMinigameUIViewModel>());
            Container.RegisterController<FindPasswordMinigameUIController>(this.FindPasswordMinigameUIController);
            Container.RegisterViewModelManager<LetterCursorViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<LetterCursorViewModel>());
            Container.RegisterController<LetterCursorController>(this.LetterCursorController);
            Container.RegisterViewModelManager<KeywordBarViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<KeywordBarViewModel>());
            Container.RegisterController<KeywordBarController>(this.KeywordBarController);
            Container.RegisterViewModelManager<CharacterJournalItemViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<CharacterJournalItemViewModel>());
            Container.RegisterController<CharacterJournalItemController>(this.CharacterJournalItemController);
            Container.RegisterViewModelManager<CharacterJournalViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<CharacterJournalViewModel>());
            Container.RegisterController<CharacterJournalController>(this.CharacterJournalController);
            Container.RegisterViewModelManager<GameHUDUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<GameHUDUIViewModel>());
            Container.RegisterController<GameHUDUIController>(this.GameHUDUIController);
            Container.RegisterViewModelManager<MakeDrugMinigameUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<MakeDrugMinigameUIViewModel>());
            Container.RegisterController<MakeDrugMinigameUIController>(this.MakeDrugMinigameUIController);
            Container.RegisterViewModelManager<IllustGalleryUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<IllustGalleryUIViewModel>());
            Container.RegisterController<IllustGalleryUIController>(this.IllustGalleryUIController);
            Container.RegisterViewModelManager<StoryReviewUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<StoryReviewUIViewModel>());
            Container.RegisterController<StoryReviewUIController>(this.StoryReviewUIController);
            Container.RegisterViewModelManager<PuzzleMinigameUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<PuzzleMinigameUIViewModel>());
            Container.RegisterController<PuzzleMinigameUIController>(this.PuzzleMinigameUIController);
            Container.RegisterViewModelManager<SharingUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<SharingUIViewModel>());
            Container.RegisterController<SharingUIController>(this.SharingUIController);
            // BaseUIViewModel gets its manager just before the BaseUI controller is read and
            // registered, following the manager-then-controller order used throughout.
            Container.RegisterViewModelManager<BaseUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseUIViewModel>());
            Container.RegisterController<BaseUIController>(this.BaseUIController);
            Container.RegisterViewModelManager<QuestJournalViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<QuestJournalViewModel>());
            Container.RegisterController<QuestJournalController>(this.QuestJournalController);
            Container.RegisterViewModelManager<LondonJournalViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<LondonJournalViewModel>());
            Container.RegisterController<LondonJournalController>(this.LondonJournalController);
            Container.RegisterViewModelManager<TutorialUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<TutorialUIViewModel>());
            Container.RegisterController<TutorialUIController>(this.TutorialUIController);
            Container.RegisterViewModelManager<OptionUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<OptionUIViewModel>());
            Container.RegisterController<OptionUIController>(this.OptionUIController);
            Container.RegisterViewModelManager<TouchMinigameUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<TouchMinigameUIViewModel>());
            Container.RegisterController<TouchMinigameUIController>(this.TouchMinigameUIController);
            Container.RegisterViewModelManager<SearchItemMinigameUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<SearchItemMinigameUIViewModel>());
            Container.RegisterController<SearchItemMinigameUIController>(this.SearchItemMinigameUIController);
            Container.RegisterViewModelManager<LondonJournalItemViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<LondonJournalItemViewModel>());
            Container.RegisterController<LondonJournalItemController>(this.LondonJournalItemController);
            Container.RegisterViewModelManager<TimelineUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<TimelineUIViewModel>());
            Container.RegisterController<TimelineUIController>(this.TimelineUIController);
            Container.RegisterViewModelManager<MapUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<MapUIViewModel>());
            Container.RegisterController<MapUIController>(this.MapUIController);
            Container.RegisterViewModelManager<BaseGameMessagePieceViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<BaseGameMessagePieceViewModel>());
            Container.RegisterController<BaseGameMessagePieceController>(this.BaseGameMessagePieceController);
            Container.RegisterViewModelManager<JournalUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<JournalUIViewModel>());
            Container.RegisterController<JournalUIController>(this.JournalUIController);
            Container.RegisterViewModelManager<CrownEventPopupUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<CrownEventPopupUIViewModel>());
            Container.RegisterController<CrownEventPopupUIController>(this.CrownEventPopupUIController);
            Container.RegisterViewModelManager<ReadLetterMinigameUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<ReadLetterMinigameUIViewModel>());
            Container.RegisterController<ReadLetterMinigameUIController>(this.ReadLetterMinigameUIController);
            Container.RegisterViewModelManager<AchievementItemViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<AchievementItemViewModel>());
            Container.RegisterController<AchievementItemController>(this.AchievementItemController);
            // Final manager and controller pair, after which only the named view model
            // registration remains.
            Container.RegisterViewModelManager<IAPShopUIViewModel>(new uFrame.MVVM.ViewModels.ViewModelManager<IAPShopUIViewModel>());
            Container.RegisterController<IAPShopUIController>(this.IAPShopUIController);
            // Reading CloudServiceUI builds the view model if no earlier read did, so by default
            // it is created only after every registration above. It is then registered under
            // "CloudServiceUI", the name the Inject attribute on the property expects.
            Container.RegisterViewModel<CloudServiceUIViewModel>(CloudServiceUI, "CloudServiceUI");
        }
    }
}

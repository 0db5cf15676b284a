/*
 * Registers the UI layer's view model managers and controllers with the IOC container. Each of the
 * eleven controllers is exposed through an injectable property. Its getter creates the controller
 * from the container on first read and caches it in a private field, unless a value was already
 * injected or assigned. Load then registers, for each of the eleven UI types, a new
 * ViewModelManager followed by the controller read from the matching property. Any controller not
 * injected beforehand is therefore created at that moment.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using uFrame.MVVM.Services;

namespace Welravia
{
    public class UISystemLoaderBase : SystemLoader
    {
        /// <summary>
        /// Marked for injection so the container can set it; failing that, the getter falls back to
        /// CreateInstance on first read and caches the result, so later reads return the same
        /// controller.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseQuestPopupUIController BaseQuestPopupUIController
        {
            get
            {
                if (_BaseQuestPopupUIController == null) {
                    // The as cast yields null if the created object is not this controller type,
                    // leaving the cache empty so the next read tries again.
                    _BaseQuestPopupUIController = this.Container.CreateInstance(typeof(global::Welravia.BaseQuestPopupUIController)) as global::Welravia.BaseQuestPopupUIController;
                }
                return _BaseQuestPopupUIController;
            }
	        // Assigning replaces the cached instance; assigning null makes the next read create a
	        // fresh one.
	        set
	        {
		        _BaseQuestPopupUIController = value;
	        }
        }

        /// <summary>
        /// Backing cache for the quest popup controller; null until first read, injection or
        /// assignment.
        /// </summary>
        private BaseQuestPopupUIController _BaseQuestPopupUIController;

        /// <summary>
        /// Same lazy pattern for the illustration item controller, the type the gallery controller
        /// uses to create and initialize each gallery item.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseIllustItemController BaseIllustItemController
        {
            get
            {
                if (_BaseIllustItemController == null) {
                    _BaseIllustItemController = this.Container.CreateInstance(typeof(global::Welravia.BaseIllustItemController)) as global::Welravia.BaseIllustItemController;
                }
                return _BaseIllustItemController;
            }
	        set
	        {
		        _BaseIllustItemController = value;
	        }
        }

        /// <summary>
        /// Cache for the item controller; filled by injection, assignment or the first getter call.
        /// </summary>
        private BaseIllustItemController _BaseIllustItemController;

        /// <summary>
        /// Lazily created story review controller, following the same create-once-and-cache rule.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseStoryReviewUIController BaseStoryReviewUIController
        {
            get
            {
                if (_BaseStoryReviewUIController == null) {
                    _BaseStoryReviewUIController = this.Container.CreateInstance(typeof(global::Welravia.BaseStoryReviewUIController)) as global::Welravia.BaseStoryReviewUIController;
                }
                return _BaseStoryReviewUIController;
            }
	        set
	        {
		        _BaseStoryReviewUIController = value;
	        }
        }

        private BaseStoryReviewUIController _BaseStoryReviewUIController;

        /// <summary>
        /// Lazily created modal popup controller; injection or assignment before Load takes
        /// precedence over creation.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseModalPopupUIController BaseModalPopupUIController
        {
            get
            {
                if (_BaseModalPopupUIController == null) {
                    _BaseModalPopupUIController = this.Container.CreateInstance(typeof(global::Welravia.BaseModalPopupUIController)) as global::Welravia.BaseModalPopupUIController;
                }
                return _BaseModalPopupUIController;
            }
	        set
	        {
		        _BaseModalPopupUIController = value;
	        }
        }

        private BaseModalPopupUIController _BaseModalPopupUIController;

        /// <summary>
        /// Lazily created game message piece controller, whose reset empties a piece's text and
        /// restores its full opacity.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseGameMessagePieceController BaseGameMessagePieceController
        {
            get
            {
                if (_BaseGameMessagePieceController == null) {
                    _BaseGameMessagePieceController = this.Container.CreateInstance(typeof(global::Welravia.BaseGameMessagePieceController)) as global::Welravia.BaseGameMessagePieceController;
                }
                return _BaseGameMessagePieceController;
            }
	        set
	        {
		        _BaseGameMessagePieceController = value;
	        }
        }

        private BaseGameMessagePieceController _BaseGameMessagePieceController;

        /// <summary>
        /// Lazily created system message controller under the same create-once rule.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseSystemMessageUIController BaseSystemMessageUIController
        {
            get
            {
                if (_BaseSystemMessageUIController == null) {
                    _BaseSystemMessageUIController = this.Container.CreateInstance(typeof(global::Welravia.BaseSystemMessageUIController)) as global::Welravia.BaseSystemMessageUIController;
                }
                return _BaseSystemMessageUIController;
            }
	        set
	        {
		        _BaseSystemMessageUIController = value;
	        }
        }

        private BaseSystemMessageUIController _BaseSystemMessageUIController;

        /// <summary>
        /// Lazily created popup controller, cached after its first creation.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BasePopupUIController BasePopupUIController
        {
            get
            {
                if (_BasePopupUIController == null) {
                    _BasePopupUIController = this.Container.CreateInstance(typeof(global::Welravia.BasePopupUIController)) as global::Welravia.BasePopupUIController;
                }
                return _BasePopupUIController;
            }
	        set
	        {
		        _BasePopupUIController = value;
	        }
        }

        private BasePopupUIController _BasePopupUIController;

        /// <summary>
        /// Lazily created game message UI controller, cached like the others.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseGameMessageUIController BaseGameMessageUIController
        {
            get
            {
                if (_BaseGameMessageUIController == null) {
                    _BaseGameMessageUIController = this.Container.CreateInstance(typeof(global::Welravia.BaseGameMessageUIController)) as global::Welravia.BaseGameMessageUIController;
                }
                return _BaseGameMessageUIController;
            }
	        set
	        {
		        _BaseGameMessageUIController = value;
	        }
        }

        private BaseGameMessageUIController _BaseGameMessageUIController;

        /// <summary>
        /// Lazily created root UI controller; a value set beforehand is used as is.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseUIController BaseUIController
        {
            get
            {
                if (_BaseUIController == null) {
                    _BaseUIController = this.Container.CreateInstance(typeof(global::Welravia.BaseUIController)) as global::Welravia.BaseUIController;
                }
                return _BaseUIController;
            }
	        set
	        {
		        _BaseUIController = value;
	        }
        }

        private BaseUIController _BaseUIController;

        /// <summary>
        /// Lazily created language UI controller under the same caching rule.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseLanguageUIController BaseLanguageUIController
        {
            get
            {
                if (_BaseLanguageUIController == null) {
                    _BaseLanguageUIController = this.Container.CreateInstance(typeof(global::Welravia.BaseLanguageUIController)) as global::Welravia.BaseLanguageUIController;
                }
                return _BaseLanguageUIController;
            }
	        set
	        {
		        _BaseLanguageUIController = value;
	        }
        }

        private BaseLanguageUIController _BaseLanguageUIController;

        /// <summary>
        /// Lazily created gallery controller; its own item controller field is marked for injection
        /// separately from this property.
        /// </summary>
        [uFrame.IOC.Inject]
        public virtual BaseIllustGalleryUIController BaseIllustGalleryUIController
        {
            get
            {
                if (_BaseIllustGalleryUIController == null) {
                    _BaseIllustGalleryUIController = this.Container.CreateInstance(typeof(global::Welravia.BaseIllustGalleryUIController)) as global::Welravia.BaseIllustGalleryUIController;
                }
                return _BaseIllustGalleryUIController;
            }
	        set
	        {
		        _BaseIllustGalleryUIController = value;
	        }
        }

        private BaseIllustGalleryUIController _BaseIllustGalleryUIController;

        /// <summary>
        /// Each view model type gets a new ViewModelManager and then its controller, read through
        /// the matching property; that read creates the controller through the container if nothing
        /// was injected or assigned.
        /// </summary>
        public override void Load()
        {
            this.Container.RegisterViewModelManager<global::Welravia.BaseQuestPopupUIViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseQuestPopupUIViewModel>());
            // Reading the property here, rather than the backing field, guarantees a controller
            // instance exists for the registration.
            this.Container.RegisterController<global::Welravia.BaseQuestPopupUIController>(this.BaseQuestPopupUIController);
            this.Container.RegisterViewModelManager<global::Welravia.BaseIllustItemViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseIllustItemViewModel>());
            // The item controller is registered before the gallery controller, which builds its
            // items through a controller of this type.
            this.Container.RegisterController<global::Welravia.BaseIllustItemController>(this.BaseIllustItemController);
            this.Container.RegisterViewModelManager<global::Welravia.BaseStoryReviewUIViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseStoryReviewUIViewModel>());
            this.Container.RegisterController<global::Welravia.BaseStoryReviewUIController>(this.BaseStoryReviewUIController);
            this.Container.RegisterViewModelManager<global::Welravia.BaseModalPopupUIViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseModalPopupUIViewModel>());
            this.Container.RegisterController<global::Welravia.BaseModalPopupUIController>(this.BaseModalPopupUIController);
            this.Container.RegisterViewModelManager<global::Welravia.BaseGameMessagePieceViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseGameMessagePieceViewModel>());
            // The message piece controller is registered so pieces reset by it are managed
            // alongside the other UI view models.
            this.Container.RegisterController<global::Welravia.BaseGameMessagePieceController>(this.BaseGameMessagePieceController);
            this.Container.RegisterViewModelManager<global::Welravia.BaseSystemMessageUIViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseSystemMessageUIViewModel>());
            this.Container.RegisterController<global::Welravia.BaseSystemMessageUIController>(this.BaseSystemMessageUIController);
            this.Container.RegisterViewModelManager<global::Welravia.BasePopupUIViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BasePopupUIViewModel>());
            this.Container.RegisterController<global::Welravia.BasePopupUIController>(this.BasePopupUIController);
            this.Container.RegisterViewModelManager<global::Welravia.BaseGameMessageUIViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseGameMessageUIViewModel>());
            this.Container.RegisterController<global::Welravia.BaseGameMessageUIController>(this.BaseGameMessageUIController);
            this.Container.RegisterViewModelManager<global::Welravia.BaseUIViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseUIViewModel>());
            // The root UI controller takes the same manager-then-controller pairing as every other
            // UI type.
            this.Container.RegisterController<global::Welravia.BaseUIController>(this.BaseUIController);
            this.Container.RegisterViewModelManager<global::Welravia.BaseLanguageUIViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseLanguageUIViewModel>());
            this.Container.RegisterController<global::Welravia.BaseLanguageUIController>(this.BaseLanguageUIController);
            this.Container.RegisterViewModelManager<global::Welravia.BaseIllustGalleryUIViewModel>(new global::uFrame.MVVM.ViewModels.ViewModelManager<global::Welravia.BaseIllustGalleryUIViewModel>());
            // The gallery pair comes last, completing the eleven registrations.
            this.Container.RegisterController<global::Welravia.BaseIllustGalleryUIController>(this.BaseIllustGalleryUIController);
        }
    }
}

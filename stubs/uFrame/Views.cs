// Replacement for uFrame MVVM views: ViewBase binds to its view model once the kernel is loaded (resolved by its
// identifier, or created by the view model's controller), ViewComponent reaches the view beside it.
using System;
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace uFrame.MVVM.Views
{
    public class ViewBase : uFrameComponent
    {
        [SerializeField] private string _Identifier;

        public virtual string DefaultIdentifier => null;

        public string Identifier
        {
            get => string.IsNullOrEmpty(_Identifier) ? DefaultIdentifier : _Identifier;
            set => _Identifier = value;
        }

        public virtual Type ViewModelType => typeof(ViewModel);

        public ViewModel ViewModelObject { get; set; }

        public bool IsBound { get; private set; }

        /// <summary>The scene root component of the scene this view is in.</summary>
        public Scene ParentScene => gameObject.scene.GetRootGameObjects().Select(r => r.GetComponentInChildren<Scene>(true)).FirstOrDefault(s => s != null);

        public virtual void Awake() { }

        public virtual void Update() { }

        public override void KernelLoaded()
        {
            base.KernelLoaded();
            if (!IsBound) SetupBindings();
        }

        /// <summary>Gets or creates the view model (a created one takes the view's inspector values, then its controller's
        /// initialization), then binds.</summary>
        internal void SetupBindings()
        {
            var container = uFrameKernel.Container;
            container.Inject(this);
            if (ViewModelObject == null)
            {
                var id = Identifier;
                if (id != null) ViewModelObject = container.Resolve(ViewModelType, id) as ViewModel;
                if (ViewModelObject == null)
                {
                    // The inspector's values go in first; the controller's initialization comes after them.
                    var controller = container.ControllerFor(ViewModelType);
                    ViewModelObject = controller != null ? controller.CreateEmpty() : (ViewModel)Activator.CreateInstance(ViewModelType, EventAggregator);
                    if (controller != null) ViewModelObject.Identifier = id ?? Guid.NewGuid().ToString();
                    InitializeViewModel(ViewModelObject);
                    if (controller != null) controller.Initialize(ViewModelObject);
                }
            }
            IsBound = true;
            PreBind();
            Bind();
            AfterBind();
        }

        protected virtual void InitializeViewModel(ViewModel model) { }

        protected virtual void PreBind() { }

        public virtual void Bind() { }

        public virtual void AfterBind() { }

        /// <summary>A view for the view model: the view type named after it (FooViewModel -> FooView) on a new
        /// placeholder object, bound at once.</summary>
        public ViewBase InstantiateView(ViewModel viewModel)
        {
            var name = viewModel.GetType().Name;
            name = name.EndsWith("Model") ? name.Substring(0, name.Length - "Model".Length) : name + "View";
            var viewType = viewModel.GetType().Assembly.GetTypes().First(t => t.Name == name && typeof(ViewBase).IsAssignableFrom(t));
            var view = (ViewBase)GameObject.CreatePlaceholder(name).AddComponent(viewType);
            view.ViewModelObject = viewModel;
            view.SetupBindings();
            return view;
        }
    }

    public class ViewComponent : uFrameComponent
    {
        private ViewBase _view;

        public ViewBase View
        {
            get => _view ?? (_view = GetComponent<ViewBase>());
            set => _view = value;
        }

        public virtual void Awake() { }
    }
}

namespace uFrame.MVVM.Services
{
    using uFrame.MVVM.Views;

    public static class ViewService
    {
        /// <summary>The view model of a view, bound first if the view has not bound yet.</summary>
        public static ViewModel FetchViewModel(ViewBase view)
        {
            if (!view.IsBound) view.SetupBindings();
            return view.ViewModelObject;
        }
    }
}

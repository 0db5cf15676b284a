/*
 * Binds the loading scene root view. Unlike the other view bases here, it reports
 * BaseLoadingSceneRootViewModel as its view model type and has no typed accessor. Its identifier,
 * initialization and Bind all defer to BaseLoadingSceneRootView.
 */
using System;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using UnityEngine;
using uFrame.MVVM.Views;
using UniRx;
using uFrame.IOC;

namespace Welravia
{
    public class LoadingSceneRootViewBase : BaseLoadingSceneRootView
    {
        public override string DefaultIdentifier
        {
            get { return base.DefaultIdentifier; }
        }
        public override Type ViewModelType
        {
            get
            {
                return typeof(BaseLoadingSceneRootViewModel);
            }
        }
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        public override void Bind()
        {
            base.Bind();
        }
    }
}

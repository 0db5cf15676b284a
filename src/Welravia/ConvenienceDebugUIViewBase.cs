/*
 * Base view that ties the debug panel to ConvenienceDebugUIViewModel. ViewModelType tells the
 * framework which model type to bind, and ConvenienceDebugUI returns the bound ViewModelObject as
 * that type. The other overrides only call their bases.
 */
using System;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image; 
using UnityEngine.Events;
using UnityEngine.EventSystems;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using uFrame.MVVM.Views;
using UniRx;
using uFrame.Kernel.Serialization;
using uFrame.IOC;

namespace Welravia
{
    public class ConvenienceDebugUIViewBase : BaseConvenienceDebugUIView
    {
        public override string DefaultIdentifier
        {
            get { return base.DefaultIdentifier; }
        }
        public override Type ViewModelType
        {
            get
            {
                return typeof(ConvenienceDebugUIViewModel);
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException if a view model of any other type is bound.
        /// </summary>
        public ConvenienceDebugUIViewModel ConvenienceDebugUI
        {
            get { return (ConvenienceDebugUIViewModel)ViewModelObject; }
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

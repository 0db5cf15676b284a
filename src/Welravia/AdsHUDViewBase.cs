/*
 * Attaches a UI view to a GameHUDUIViewModel and exposes one action, ShowDirectly.
 * ExecuteShowDirectly() sends a newly built ShowDirectlyCommand, and the overload sends a
 * caller-supplied command after setting its Sender to this model. The InitializeViewModel and Bind
 * overrides add nothing beyond their base calls.
 */
using UniRx;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welravia;namespace Welravia
{
    public class AdsHUDViewBase : BaseUIView
    {
        public AdsHUDViewBase()
        {
        }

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
                return typeof(GameHUDUIViewModel);
            }
        }
        
        
        public GameHUDUIViewModel GameHUDUI
        {
            get
            {
                
                // The cast is unconditional. A view model of another type throws
                // InvalidCastException here and in both Execute methods that use it.
                return (GameHUDUIViewModel)this.ViewModelObject;
            }
        }
        
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        
        public override void Bind()
        {
            base.Bind();
        }

        public virtual void ExecuteShowDirectly()
        {
            uFrame.MVVM.ViewModels.Signal<Welravia.ShowDirectlyCommand> signal = GameHUDUI.ShowDirectly;
            Welravia.ShowDirectlyCommand cmd = new Welravia.ShowDirectlyCommand();
            cmd.Sender = GameHUDUI;
            signal.OnNext(cmd);
        }

        public virtual void ExecuteShowDirectly(ShowDirectlyCommand command)
        {
            command.Sender = GameHUDUI;
            GameHUDUI.ShowDirectly.OnNext(command);
        }
    }
}

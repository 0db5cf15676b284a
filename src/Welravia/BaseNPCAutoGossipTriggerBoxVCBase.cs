/*
 * Lets a view component send the refresh, status and setup commands of the NPC view model behind
 * its view. Each method builds a new command, sets the NPC view model as sender, adds the argument
 * if there is one, and publishes it on a signal created in BaseObjectViewModelBase.Bind.
 */
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.IOC;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welravia
{
    /// <summary>
    /// A base class that all implementations of BaseNPCAutoGossipTriggerBoxBase must inherit from.
    /// OBSERVES: BaseNPCViewModel
    /// </summary>
    public class BaseNPCAutoGossipTriggerBoxVCBase : uFrame.MVVM.Views.ViewComponent
    {

        public BaseNPCAutoGossipTriggerBoxVCBase()
        {
        }

        public virtual BaseNPCViewModel BaseNPC
        {
            get
            {
                // The cast runs on each access and throws InvalidCastException when the view's
                // model is not a BaseNPCViewModel.
                return ((BaseNPCViewModel)(this.View.ViewModelObject));
            }
        }
        public virtual void ExecuteRefresh()
        {
            var command = new RefreshCommand();
            command.Sender = BaseNPC;;
            // Refresh is null until the view model's Bind has run, so calling this earlier throws
            // NullReferenceException.
            BaseNPC.Refresh.OnNext(command);

        }

        public virtual void ExecuteSetObjectStatus(ObjectStatus arg)
        {
            var command = new SetObjectStatusCommand();
            command.Sender = BaseNPC;;
            command.Argument = arg;
            BaseNPC.SetObjectStatus.OnNext(command);

        }

        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            var command = new SetupObjectCommand();
            command.Sender = BaseNPC;;
            command.Argument = arg;
            BaseNPC.SetupObject.OnNext(command);

        }
    }
}

/*
 * Lets a view component send the refresh, status and setup commands of the item view model
 * attached to its view. Each method builds a new command, stamps the view model as sender, adds
 * the argument if there is one, and publishes it on the matching signal.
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
    /// A base class that all implementations of BaseItemTriggerBoxBase must inherit from.
    /// OBSERVES: BaseItemViewModel
    /// </summary>
    public class BaseItemTriggerBoxVCBase : uFrame.MVVM.Views.ViewComponent
    {

        public BaseItemTriggerBoxVCBase()
        {
        }

        public virtual BaseItemViewModel BaseItem
        {
            get
            {
                // The cast runs on every access. It throws InvalidCastException if the view holds
                // a different view model type.
                return ((BaseItemViewModel)(this.View.ViewModelObject));
            }
        }
        public virtual void ExecuteRefresh()
        {
            var command = new RefreshCommand();
            // BaseObjectViewModelBase.ExecuteRefresh leaves Sender unset, but this path records
            // the view model as sender.
            command.Sender = BaseItem;;
            // The signal exists only after the view model's Bind has run, so calling this earlier
            // throws.
            BaseItem.Refresh.OnNext(command);

        }

        public virtual void ExecuteSetObjectStatus(ObjectStatus arg)
        {
            var command = new SetObjectStatusCommand();
            command.Sender = BaseItem;;
            command.Argument = arg;
            BaseItem.SetObjectStatus.OnNext(command);

        }

        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            var command = new SetupObjectCommand();
            command.Sender = BaseItem;;
            command.Argument = arg;
            BaseItem.SetupObject.OnNext(command);

        }
    }
}

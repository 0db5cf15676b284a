/*
 * Gives portal trigger-box components typed access to the portal view model and a way to send it
 * commands. BasePortal casts the owning View's ViewModelObject to BasePortalViewModel. Each
 * Execute method creates a command, or takes one already built, sets the view model as Sender, and
 * emits it through the matching command stream with OnNext.
 */
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.IOC;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welravia
{
    /// <summary>
    /// A base class that all implementations of BasePortalTriggerBoxBase must inherit from.
    /// OBSERVES: BasePortalViewModel
    /// </summary>
    public class BasePortalTriggerBoxVCBase : uFrame.MVVM.Views.ViewComponent
    {

        public BasePortalTriggerBoxVCBase()
        {
        }

        /// <summary>
        /// Casts on every access, so it fails if the view's model is not a BasePortalViewModel.
        /// </summary>
        public virtual BasePortalViewModel BasePortal
        {
            get
            {
                return ((BasePortalViewModel)(this.View.ViewModelObject));
            }
        }
        /// <summary>
        /// Sends an empty SetupNextLevelCommand. The overload below lets callers fill the command
        /// first.
        /// </summary>
        public virtual void ExecuteSetupNextLevel()
        {
            var command = new SetupNextLevelCommand();
            command.Sender = BasePortal;;
            BasePortal.SetupNextLevel.OnNext(command);

        }

        public virtual void ExecuteRefresh()
        {
            var command = new RefreshCommand();
            command.Sender = BasePortal;;
            BasePortal.Refresh.OnNext(command);

        }

        public virtual void ExecuteSetObjectStatus(ObjectStatus arg)
        {
            var command = new SetObjectStatusCommand();
            command.Sender = BasePortal;;
            command.Argument = arg;
            BasePortal.SetObjectStatus.OnNext(command);

        }

        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            var command = new SetupObjectCommand();
            command.Sender = BasePortal;;
            command.Argument = arg;
            BasePortal.SetupObject.OnNext(command);

        }

        /// <summary>
        /// The caller's command is sent as given, except that Sender is overwritten with the portal
        /// view model.
        /// </summary>
        public virtual void ExecuteSetupNextLevel(SetupNextLevelCommand command)
        {
            command.Sender = BasePortal;;
            BasePortal.SetupNextLevel.OnNext(command);
        }
    }
}

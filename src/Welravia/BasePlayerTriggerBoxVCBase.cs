/*
 * Routes commands from a view component into the BasePlayerViewModel bound to its view. Every
 * Execute method marks that view model as the command's Sender and then pushes the command with
 * OnNext into the signal of the same name. The view model is not stored; it is read from
 * View.ViewModelObject each time, so nothing here works before the view is bound.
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
    /// A base class that all implementations of BasePlayerTriggerBoxBase must inherit from.
    /// OBSERVES: BasePlayerViewModel
    /// </summary>
    public class BasePlayerTriggerBoxVCBase : uFrame.MVVM.Views.ViewComponent
    {

        public BasePlayerTriggerBoxVCBase()
        {
        }

        /// <summary>
        /// A fresh cast on each read keeps this in step with the view's current binding; a model of
        /// another type makes the cast throw.
        /// </summary>
        public virtual BasePlayerViewModel BasePlayer
        {
            get
            {
                return ((BasePlayerViewModel)(this.View.ViewModelObject));
            }
        }
        /// <summary>
        /// The command arrives already built by the caller; setting Sender here changes the
        /// caller's own object.
        /// </summary>
        public virtual void ExecuteSetPlayerCharacterType(SetPlayerCharacterTypeCommand command)
        {
            command.Sender = BasePlayer;;
            BasePlayer.SetPlayerCharacterType.OnNext(command);
        }

        public virtual void ExecuteSetObjectStatusWithEffect(ObjectStatus arg)
        {
            var command = new SetObjectStatusWithEffectCommand();
            command.Sender = BasePlayer;;
            command.Argument = arg;
            BasePlayer.SetObjectStatusWithEffect.OnNext(command);

        }

        public virtual void ExecuteRefresh()
        {
            var command = new RefreshCommand();
            command.Sender = BasePlayer;;
            BasePlayer.Refresh.OnNext(command);

        }

        public virtual void ExecuteSetObjectStatus(ObjectStatus arg)
        {
            var command = new SetObjectStatusCommand();
            command.Sender = BasePlayer;;
            command.Argument = arg;
            BasePlayer.SetObjectStatus.OnNext(command);

        }

        /// <summary>
        /// The GameObject is passed through as the command's Argument without any check, so null
        /// reaches the signal as given.
        /// </summary>
        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            var command = new SetupObjectCommand();
            command.Sender = BasePlayer;;
            command.Argument = arg;
            BasePlayer.SetupObject.OnNext(command);

        }
    }
}

/*
 * Lets a view component on an event tile send the tile's commands. BaseEventTile casts the owning
 * view's model, and each Execute method builds a command, sets the model as its Sender, adds the
 * argument when there is one, and pushes the command into the matching signal with OnNext.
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
    /// A base class that all implementations of BaseEventTileTriggerBoxBase must inherit from.
    /// OBSERVES: BaseEventTileViewModel
    /// </summary>
    public class BaseEventTileTriggerBoxVCBase : uFrame.MVVM.Views.ViewComponent
    {

        public BaseEventTileTriggerBoxVCBase()
        {
        }

        /// <summary>
        /// The cast is done on every access and throws InvalidCastException if the view's model is
        /// not a BaseEventTileViewModel.
        /// </summary>
        public virtual BaseEventTileViewModel BaseEventTile
        {
            get
            {
                return ((BaseEventTileViewModel)(this.View.ViewModelObject));
            }
        }
        public virtual void ExecuteRefresh()
        {
            var command = new RefreshCommand();
            command.Sender = BaseEventTile;;
            BaseEventTile.Refresh.OnNext(command);

        }

        public virtual void ExecuteSetObjectStatus(ObjectStatus arg)
        {
            var command = new SetObjectStatusCommand();
            command.Sender = BaseEventTile;;
            command.Argument = arg;
            BaseEventTile.SetObjectStatus.OnNext(command);

        }

        /// <summary>
        /// The GameObject is placed in the command's Argument before the signal fires, so it
        /// travels with the command.
        /// </summary>
        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            var command = new SetupObjectCommand();
            command.Sender = BaseEventTile;;
            command.Argument = arg;
            BaseEventTile.SetupObject.OnNext(command);

        }
    }
}

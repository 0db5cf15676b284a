/*
 * Connects each LondonJournalViewModel's commands to virtual controller methods and tracks the
 * view model in an injected manager. InitializeLondonJournal assigns eight command actions and
 * then registers the view model. Each handler recovers the sending view model from command.Sender
 * and forwards it to the matching empty virtual method, which is where subclasses put behaviour.
 * UnlockLondonJournalItem is the only method that also receives the command itself.
 * DisposingViewModel unregisters the view model after the base step.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UniRx;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using uFrame.IOC;
    using Welravia;

    public class LondonJournalControllerBase : BaseUIController
    {
        
        /// <summary>
        /// Injected under "LondonJournal". It is null until then, and InitializeLondonJournal,
        /// DisposingViewModel and LondonJournalViewModels all dereference it.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.LondonJournalViewModel> _LondonJournalViewModelManager;

        [uFrame.IOC.Inject(@"LondonJournal")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.LondonJournalViewModel> LondonJournalViewModelManager
        {
            get
            {
                return _LondonJournalViewModelManager;
            }
            set
            {
                _LondonJournalViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.LondonJournalViewModel> LondonJournalViewModels
        {
            get
            {
                return this.LondonJournalViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // The cast throws if a non-LondonJournalViewModel reaches this controller, so the
            // command wiring below never sees another type.
            this.InitializeLondonJournal(((Welravia.LondonJournalViewModel)(viewModel)));
        }

        public virtual Welravia.LondonJournalViewModel CreateLondonJournal()
        {
            return ((Welravia.LondonJournalViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.LondonJournalViewModel(this.EventAggregator);
        }

        public virtual void InitializeLondonJournal(Welravia.LondonJournalViewModel viewModel)
        {
            // Assigning Action replaces any action the command already had, so a second
            // initialization rebinds all eight commands to this controller.
            viewModel.Save.Action = this.SaveHandler;
            viewModel.Load.Action = this.LoadHandler;
            viewModel.Reload.Action = this.ReloadHandler;
            viewModel.LoadLondonJournalItems.Action = this.LoadLondonJournalItemsHandler;
            viewModel.ResetLondonJournalItems.Action = this.ResetLondonJournalItemsHandler;
            viewModel.LoadLondonJournalItemHintInfo.Action = this.LoadLondonJournalItemHintInfoHandler;
            viewModel.UnlockLondonJournalItem.Action = this.UnlockLondonJournalItemHandler;
            viewModel.RestoreLondonJournalItem.Action = this.RestoreLondonJournalItemHandler;
            // Registration comes after every command is wired, so any view model found through the
            // manager already routes its commands here.
            this.LondonJournalViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.LondonJournalViewModelManager.Remove(viewModel);
        }
        
        /// <summary>
        /// This method and the other bodiless virtual methods below receive the sending view model
        /// from their handlers; a subclass must override them for a command to have any effect.
        /// </summary>
        public virtual void Save(LondonJournalViewModel viewModel)
        {
        }
        
        public virtual void Load(LondonJournalViewModel viewModel)
        {
        }
        
        public virtual void Reload(LondonJournalViewModel viewModel)
        {
        }
        
        public virtual void LoadLondonJournalItems(LondonJournalViewModel viewModel)
        {
        }
        
        public virtual void ResetLondonJournalItems(LondonJournalViewModel viewModel)
        {
        }
        
        public virtual void LoadLondonJournalItemHintInfo(LondonJournalViewModel viewModel)
        {
        }
        
        public virtual void RestoreLondonJournalItem(LondonJournalViewModel viewModel)
        {
        }
        
        public virtual void SaveHandler(SaveCommand command)
        {
            // The "as" cast yields null if the command's Sender is missing or of another type, and
            // that null is passed on as the view model. The other handlers below follow the same
            // pattern.
            this.Save((command.Sender as Welravia.LondonJournalViewModel));
        }
        
        public virtual void LoadHandler(LoadCommand command)
        {
            this.Load((command.Sender as Welravia.LondonJournalViewModel));
        }
        
        public virtual void ReloadHandler(ReloadCommand command)
        {
            this.Reload((command.Sender as Welravia.LondonJournalViewModel));
        }
        
        public virtual void LoadLondonJournalItemsHandler(LoadLondonJournalItemsCommand command)
        {
            this.LoadLondonJournalItems((command.Sender as Welravia.LondonJournalViewModel));
        }
        
        public virtual void ResetLondonJournalItemsHandler(ResetLondonJournalItemsCommand command)
        {
            this.ResetLondonJournalItems((command.Sender as Welravia.LondonJournalViewModel));
        }
        
        public virtual void LoadLondonJournalItemHintInfoHandler(LoadLondonJournalItemHintInfoCommand command)
        {
            this.LoadLondonJournalItemHintInfo((command.Sender as Welravia.LondonJournalViewModel));
        }
        
        public virtual void UnlockLondonJournalItemHandler(UnlockLondonJournalItemCommand command)
        {
            // Unlike the other handlers, this one also passes the whole command, so an override
            // can read whatever the command carries.
            this.UnlockLondonJournalItem((command.Sender as Welravia.LondonJournalViewModel), command);
        }
        
        public virtual void RestoreLondonJournalItemHandler(RestoreLondonJournalItemCommand command)
        {
            this.RestoreLondonJournalItem((command.Sender as Welravia.LondonJournalViewModel));
        }
        
        /// <summary>
        /// The second parameter is the original UnlockLondonJournalItemCommand, forwarded unchanged
        /// by UnlockLondonJournalItemHandler.
        /// </summary>
        public virtual void UnlockLondonJournalItem(LondonJournalViewModel viewModel, UnlockLondonJournalItemCommand arg)
        {
        }
    }
}

/*
 * Menu screen view model on SubMainMenuScreenViewModel that adds three parameterless command
 * signals for continue, new game and credit. Bind creates the signals, so they stay null until it
 * runs. Its own Execute methods emit new commands without setting Sender, whereas the view's
 * Execute methods do set it. It has no properties of its own: Read, Write and FillProperties defer
 * to the base, and FillCommands reports the three signals.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class MenuScreenViewModelBase : SubMainMenuScreenViewModel
    {
        
        /// <summary>
        /// Backing field for the continue signal. Like the other two signal fields, it is null
        /// before Bind.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<SelectContinueCommand> _SelectContinue;
        
        private uFrame.MVVM.ViewModels.Signal<SelectNewGameCommand> _SelectNewGame;
        
        private uFrame.MVVM.ViewModels.Signal<SelectCreditCommand> _SelectCredit;
        
        public MenuScreenViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SelectContinueCommand> SelectContinue
        {
            get
            {
                return _SelectContinue;
            }
            set
            {
                _SelectContinue = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SelectNewGameCommand> SelectNewGame
        {
            get
            {
                return _SelectNewGame;
            }
            set
            {
                _SelectNewGame = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SelectCreditCommand> SelectCredit
        {
            get
            {
                return _SelectCredit;
            }
            set
            {
                _SelectCredit = value;
            }
        }

        /// <summary>
        /// The base's Bind runs first, and then the three signals are created with this view model
        /// as owner, replacing any assigned earlier.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.SelectContinue = new uFrame.MVVM.ViewModels.Signal<SelectContinueCommand>(this);
            this.SelectNewGame = new uFrame.MVVM.ViewModels.Signal<SelectNewGameCommand>(this);
            this.SelectCredit = new uFrame.MVVM.ViewModels.Signal<SelectCreditCommand>(this);
        }

        public virtual void ExecuteSelectContinue()
        {
            // Sender is left unset here. Callers who need it set should go through the view's
            // Execute methods.
            this.SelectContinue.OnNext(new SelectContinueCommand());
        }

        public virtual void ExecuteSelectNewGame()
        {
            this.SelectNewGame.OnNext(new SelectNewGameCommand());
        }

        public virtual void ExecuteSelectCredit()
        {
            this.SelectCredit.OnNext(new SelectCreditCommand());
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType typeof(void) marks each of the three commands as taking no argument.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SelectContinue", this.SelectContinue)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SelectNewGame", this.SelectNewGame)
                    {
                            ParameterType = typeof(void)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SelectCredit", this.SelectCredit)
                    {
                            ParameterType = typeof(void)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
        }
    }
    
    /// <summary>
    /// Concrete type that only forwards the event aggregator to the base.
    /// </summary>
    public class MenuScreenViewModel : MenuScreenViewModelBase
    {
        
        public MenuScreenViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

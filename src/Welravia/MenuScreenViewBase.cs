/*
 * View for the menu screen, bound to MenuScreenViewModel. Its Execute methods turn user actions
 * into commands: each builds or takes a command, stamps the bound view model as its Sender, and
 * pushes it into the matching SelectContinue, SelectNewGame or SelectCredit signal. Those signals
 * are created in the view model's Bind, so the methods need a bound, bound-up view model.
 */
namespace Welravia
{
    using System;
    using UnityEngine;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    
    
    public class MenuScreenViewBase : SubMainMenuScreenView
    {
        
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
                return typeof(MenuScreenViewModel);
            }
        }
        
        public MenuScreenViewModel MenuScreen
        {
            get
            {
                // The explicit cast throws if a view model of another type is bound.
                return ((MenuScreenViewModel)(ViewModelObject));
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
        
        /// <summary>
        /// The parameterless overloads each create a fresh command before sending it.
        /// </summary>
        public virtual void ExecuteSelectContinue()
        {
            var command = new SelectContinueCommand();
            // Sender is set before OnNext so that subscribers receive the command with its Sender
            // filled in.
            command.Sender = this.MenuScreen;
            this.MenuScreen.SelectContinue.OnNext(command);
        }
        
        public virtual void ExecuteSelectNewGame()
        {
            var command = new SelectNewGameCommand();
            command.Sender = this.MenuScreen;
            this.MenuScreen.SelectNewGame.OnNext(command);
        }
        
        public virtual void ExecuteSelectCredit()
        {
            var command = new SelectCreditCommand();
            command.Sender = this.MenuScreen;
            this.MenuScreen.SelectCredit.OnNext(command);
        }
        
        /// <summary>
        /// The overloads that take a command overwrite any Sender the caller had set with the bound
        /// view model.
        /// </summary>
        public virtual void ExecuteSelectContinue(SelectContinueCommand command)
        {
            command.Sender = this.MenuScreen;
            this.MenuScreen.SelectContinue.OnNext(command);
        }
        
        public virtual void ExecuteSelectNewGame(SelectNewGameCommand command)
        {
            command.Sender = this.MenuScreen;
            this.MenuScreen.SelectNewGame.OnNext(command);
        }
        
        public virtual void ExecuteSelectCredit(SelectCreditCommand command)
        {
            command.Sender = this.MenuScreen;
            this.MenuScreen.SelectCredit.OnNext(command);
        }
    }
}

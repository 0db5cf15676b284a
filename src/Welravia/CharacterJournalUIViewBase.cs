/*
 * Connects a UI view to a CharacterJournalViewModel. InitializeViewModel hands the serialized
 * character name list and the current character to the model. Bind can route changes of
 * CurrentCharacter to CurrentCharacterChanged. The Execute methods forward load, unlock and
 * restore commands through the model's signals, always with Sender set to the model. Each member
 * goes through the CharacterJournal cast, so ViewModelObject must be a CharacterJournalViewModel.
 */
using System;
using System.Collections.Generic;
using UniRx;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welravia;namespace Welravia
{
    public class CharacterJournalUIViewBase : BaseUIView
    {
        /// <summary>
        /// Assigned to the model's CharacterNames in InitializeViewModel. Nothing in this class
        /// reads it again afterwards.
        /// </summary>
        [UnityEngine.HideInInspector]
        [UnityEngine.SerializeField]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public System.Collections.Generic.List<global::System.String> _CharacterNames;

        /// <summary>
        /// Starting value handed to the model's CurrentCharacter in InitializeViewModel.
        /// </summary>
        [UnityEngine.SerializeField]
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public Welravia.FellowName _CurrentCharacter;

        /// <summary>
        /// Forwarded as BindProperty's last argument when the CurrentCharacter binding is made in
        /// Bind.
        /// </summary>
        [uFrame.MVVM.Attributes.UFGroup("CurrentCharacter")]
        [UnityEngine.Serialization.FormerlySerializedAs("_CurrentCharacteronlyWhenChanged")]
        [UnityEngine.HideInInspector]
        [UnityEngine.SerializeField]
        protected bool _CurrentCharacterOnlyWhenChanged;

        /// <summary>
        /// Set to false to leave CurrentCharacterChanged unsubscribed. The model's CurrentCharacter
        /// still receives its initial value either way.
        /// </summary>
        [uFrame.MVVM.Attributes.UFToggleGroup("CurrentCharacter")]
        [UnityEngine.HideInInspector]
        public bool _BindCurrentCharacter = true;

        public CharacterJournalUIViewBase()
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
                return typeof(CharacterJournalViewModel);
            }
        }
        
        
        public CharacterJournalViewModel CharacterJournal
        {
            get
            {
                
                return (CharacterJournalViewModel)this.ViewModelObject;
            }
        }
        
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
            // The cast is unconditional, so a model of another type throws before either field is
            // copied.
            CharacterJournalViewModel viewModel = ((CharacterJournalViewModel)(model));
            viewModel.CharacterNames = _CharacterNames;
            viewModel.CurrentCharacter = _CurrentCharacter;
        }
        
        public override void Bind()
        {
            base.Bind();
            if (_BindCurrentCharacter)
            {
                // Subscribes CurrentCharacterChanged to CurrentCharacterProperty, passing
                // _CurrentCharacterOnlyWhenChanged through unchanged.
                uFrame.MVVM.Bindings.ViewBindings.BindProperty(this, CharacterJournal.CurrentCharacterProperty, this.CurrentCharacterChanged, _CurrentCharacterOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// Empty override point. It receives the new FellowName value from the binding.
        /// </summary>
        public virtual void CurrentCharacterChanged(FellowName arg1)
        {
        }

        public virtual void ExecuteLoadCharacterJournalItems()
        {
            uFrame.MVVM.ViewModels.Signal<Welravia.LoadCharacterJournalItemsCommand> signal = CharacterJournal.LoadCharacterJournalItems;
            Welravia.LoadCharacterJournalItemsCommand cmd = new Welravia.LoadCharacterJournalItemsCommand();
            cmd.Sender = CharacterJournal;
            signal.OnNext(cmd);
        }
        
        public virtual void ExecuteRestoreCharacterJournal()
        {
            uFrame.MVVM.ViewModels.Signal<Welravia.RestoreCharacterJournalCommand> signal = CharacterJournal.RestoreCharacterJournal;
            Welravia.RestoreCharacterJournalCommand cmd = new Welravia.RestoreCharacterJournalCommand();
            cmd.Sender = CharacterJournal;
            signal.OnNext(cmd);
        }

        /// <summary>
        /// The caller's Sender is overwritten with this view's model before the signal fires.
        /// </summary>
        public virtual void ExecuteLoadCharacterJournalItems(LoadCharacterJournalItemsCommand command)
        {
            command.Sender = CharacterJournal;
            CharacterJournal.LoadCharacterJournalItems.OnNext(command);
        }
        
        /// <summary>
        /// Unlock has only this command-taking overload, so there is no parameterless form that
        /// builds the command.
        /// </summary>
        public virtual void ExecuteUnlockCharacterJournalItemInfo(UnlockCharacterJournalItemInfoCommand command)
        {
            command.Sender = CharacterJournal;
            CharacterJournal.UnlockCharacterJournalItemInfo.OnNext(command);
        }
        
        public virtual void ExecuteRestoreCharacterJournal(RestoreCharacterJournalCommand command)
        {
            command.Sender = CharacterJournal;
            CharacterJournal.RestoreCharacterJournal.OnNext(command);
        }
    }
}

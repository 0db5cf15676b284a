/*
 * Base view for a journal screen backed by a LondonJournalViewModel. InitializeViewModel seeds the
 * model's SelectedItem and ItemIndexByChapterList from serialized fields. Bind sends later
 * SelectedItem changes to SelectedItemChanged when _BindSelectedItem is set. The Execute methods
 * are how the view sends commands: each one tags a command with the model as Sender and pushes it
 * into the matching command stream on the model with OnNext, either building a new command or
 * taking one the caller prepared.
 */
using System;
using System.Collections.Generic;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class LondonJournalUIViewBase : BaseUIView
    {
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public int _SelectedItem;
        
        /// <summary>
        /// Nested list handed to the model as ItemIndexByChapterList during InitializeViewModel.
        /// Nothing else in this view reads the field.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public System.Collections.Generic.List<System.Collections.Generic.List<int>> _ItemIndexByChapterList;
        
        /// <summary>
        /// Passed as the final BindProperty argument for SelectedItem in Bind. FormerlySerializedAs
        /// lets data saved under the old field name still load here.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_SelectedItemonlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("SelectedItem")]
        [UnityEngine.SerializeField()]
        protected bool _SelectedItemOnlyWhenChanged;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectedItem")]
        public bool _BindSelectedItem = true;
        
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
                return typeof(LondonJournalViewModel);
            }
        }
        
        public LondonJournalViewModel LondonJournal
        {
            get
            {
                return ((LondonJournalViewModel)(this.ViewModelObject));
            }
        }
        
        /// <summary>
        /// The cast throws if the model is not a LondonJournalViewModel. Base initialization runs
        /// before the two assignments, so the model ends up holding these serialized values.
        /// </summary>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
            LondonJournalViewModel _modelCasted = ((LondonJournalViewModel)(model));
            _modelCasted.SelectedItem = this._SelectedItem;
            _modelCasted.ItemIndexByChapterList = this._ItemIndexByChapterList;
        }
        
        /// <summary>
        /// Subscribes after base.Bind and reads LondonJournal, so a model must already be attached.
        /// With the toggle off, SelectedItemChanged is never wired.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            if ((this._BindSelectedItem == true))
            {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<int>(this, this.LondonJournal.SelectedItemProperty, new System.Action<System.Int32>(this.SelectedItemChanged), this._SelectedItemOnlyWhenChanged);
            }
        }
        
        public virtual void SelectedItemChanged(int arg1)
        {
        }
        
        /// <summary>
        /// Parameterless form: it creates a fresh SaveCommand whose Sender is the current model and
        /// pushes it. The Load, Reload and item methods below follow the same pattern.
        /// </summary>
        public virtual void ExecuteSave()
        {
            this.LondonJournal.Save.OnNext(new SaveCommand() {
                        Sender = this.LondonJournal});
        }
        
        public virtual void ExecuteLoad()
        {
            this.LondonJournal.Load.OnNext(new LoadCommand() {
                        Sender = this.LondonJournal});
        }
        
        public virtual void ExecuteReload()
        {
            this.LondonJournal.Reload.OnNext(new ReloadCommand() {
                        Sender = this.LondonJournal});
        }
        
        public virtual void ExecuteLoadLondonJournalItems()
        {
            this.LondonJournal.LoadLondonJournalItems.OnNext(new LoadLondonJournalItemsCommand() {
                        Sender = this.LondonJournal});
        }
        
        public virtual void ExecuteResetLondonJournalItems()
        {
            this.LondonJournal.ResetLondonJournalItems.OnNext(new ResetLondonJournalItemsCommand() {
                        Sender = this.LondonJournal});
        }
        
        public virtual void ExecuteLoadLondonJournalItemHintInfo()
        {
            this.LondonJournal.LoadLondonJournalItemHintInfo.OnNext(new LoadLondonJournalItemHintInfoCommand() {
                        Sender = this.LondonJournal});
        }
        
        public virtual void ExecuteRestoreLondonJournalItem()
        {
            this.LondonJournal.RestoreLondonJournalItem.OnNext(new RestoreLondonJournalItemCommand() {
                        Sender = this.LondonJournal});
        }
        
        /// <summary>
        /// Overload for a command the caller built. Sender is overwritten with this view's model
        /// before OnNext, so any Sender the caller set is discarded. The following overloads do the
        /// same for their commands.
        /// </summary>
        public virtual void ExecuteSave(SaveCommand command)
        {
            command.Sender = this.LondonJournal;
            this.LondonJournal.Save.OnNext(command);
        }
        
        public virtual void ExecuteLoad(LoadCommand command)
        {
            command.Sender = this.LondonJournal;
            this.LondonJournal.Load.OnNext(command);
        }
        
        public virtual void ExecuteReload(ReloadCommand command)
        {
            command.Sender = this.LondonJournal;
            this.LondonJournal.Reload.OnNext(command);
        }
        
        public virtual void ExecuteLoadLondonJournalItems(LoadLondonJournalItemsCommand command)
        {
            command.Sender = this.LondonJournal;
            this.LondonJournal.LoadLondonJournalItems.OnNext(command);
        }
        
        public virtual void ExecuteResetLondonJournalItems(ResetLondonJournalItemsCommand command)
        {
            command.Sender = this.LondonJournal;
            this.LondonJournal.ResetLondonJournalItems.OnNext(command);
        }
        
        public virtual void ExecuteLoadLondonJournalItemHintInfo(LoadLondonJournalItemHintInfoCommand command)
        {
            command.Sender = this.LondonJournal;
            this.LondonJournal.LoadLondonJournalItemHintInfo.OnNext(command);
        }
        
        /// <summary>
        /// UnlockLondonJournalItem has only this overload, so the caller must supply the command
        /// with whatever data it carries.
        /// </summary>
        public virtual void ExecuteUnlockLondonJournalItem(UnlockLondonJournalItemCommand command)
        {
            command.Sender = this.LondonJournal;
            this.LondonJournal.UnlockLondonJournalItem.OnNext(command);
        }
        
        public virtual void ExecuteRestoreLondonJournalItem(RestoreLondonJournalItemCommand command)
        {
            command.Sender = this.LondonJournal;
            this.LondonJournal.RestoreLondonJournalItem.OnNext(command);
        }
    }
}

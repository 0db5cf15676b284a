/*
 * Base view for a quest journal backed by a QuestJournalViewModel. InitializeViewModel seeds the
 * model's UnlockedItemNumDict and CurrentQuestGameOrder from serialized fields. Bind forwards
 * later CurrentQuestGameOrder changes to CurrentQuestGameOrderChanged when its toggle is on. The
 * Execute methods send reload, item-loading, save-data and unlock commands by setting the model as
 * Sender and pushing them with OnNext.
 */
using System;
using System.Collections.Generic;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class QuestJournalUIViewBase : BaseUIView
    {
        
        /// <summary>
        /// SortedDictionary handed to the model as UnlockedItemNumDict during InitializeViewModel.
        /// No binding in this view watches it.
        /// </summary>
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.HideInInspector()]
        [UnityEngine.SerializeField()]
        public System.Collections.Generic.SortedDictionary<int, int> _UnlockedItemNumDict;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.SerializeField()]
        public int _CurrentQuestGameOrder;
        
        /// <summary>
        /// Passed as the last BindProperty argument for CurrentQuestGameOrder. FormerlySerializedAs
        /// maps data saved under the old name to this field.
        /// </summary>
        [UnityEngine.HideInInspector()]
        [UnityEngine.SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("CurrentQuestGameOrder")]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_CurrentQuestGameOrderonlyWhenChanged")]
        protected bool _CurrentQuestGameOrderOnlyWhenChanged;
        
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFToggleGroup("CurrentQuestGameOrder")]
        public bool _BindCurrentQuestGameOrder = true;
        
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
                return typeof(QuestJournalViewModel);
            }
        }
        
        public QuestJournalViewModel QuestJournal
        {
            get
            {
                return ((QuestJournalViewModel)(this.ViewModelObject));
            }
        }
        
        /// <summary>
        /// Base setup runs first. The cast then throws if the model is another type, and otherwise
        /// both serialized values are written into it.
        /// </summary>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
            QuestJournalViewModel _modelCasted = ((QuestJournalViewModel)(model));
            _modelCasted.UnlockedItemNumDict = this._UnlockedItemNumDict;
            _modelCasted.CurrentQuestGameOrder = this._CurrentQuestGameOrder;
        }
        
        /// <summary>
        /// Reads QuestJournal to reach the property, so the model must be set before Bind runs.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            if ((this._BindCurrentQuestGameOrder == true))
            {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<int>(this, this.QuestJournal.CurrentQuestGameOrderProperty, new System.Action<System.Int32>(this.CurrentQuestGameOrderChanged), this._CurrentQuestGameOrderOnlyWhenChanged);
            }
        }
        
        public virtual void CurrentQuestGameOrderChanged(int arg1)
        {
        }
        
        /// <summary>
        /// Creates a fresh ReloadCommand tagged with the current model. The next two parameterless
        /// methods follow the same pattern.
        /// </summary>
        public virtual void ExecuteReload()
        {
            this.QuestJournal.Reload.OnNext(new ReloadCommand() {
                        Sender = this.QuestJournal});
        }
        
        public virtual void ExecuteLoadQuestJournalItems()
        {
            this.QuestJournal.LoadQuestJournalItems.OnNext(new LoadQuestJournalItemsCommand() {
                        Sender = this.QuestJournal});
        }
        
        public virtual void ExecuteSetQuestJournalItemSaveData()
        {
            this.QuestJournal.SetQuestJournalItemSaveData.OnNext(new SetQuestJournalItemSaveDataCommand() {
                        Sender = this.QuestJournal});
        }
        
        public virtual void ExecuteReload(ReloadCommand command)
        {
            command.Sender = this.QuestJournal;
            this.QuestJournal.Reload.OnNext(command);
        }
        
        public virtual void ExecuteLoadQuestJournalItems(LoadQuestJournalItemsCommand command)
        {
            command.Sender = this.QuestJournal;
            this.QuestJournal.LoadQuestJournalItems.OnNext(command);
        }
        
        public virtual void ExecuteSetQuestJournalItemSaveData(SetQuestJournalItemSaveDataCommand command)
        {
            command.Sender = this.QuestJournal;
            this.QuestJournal.SetQuestJournalItemSaveData.OnNext(command);
        }
        
        /// <summary>
        /// Unlocking has no parameterless form, so callers always build the command. Its Sender is
        /// replaced with this view's model before it is pushed.
        /// </summary>
        public virtual void ExecuteUnlockQuestJournalItemInfo(UnlockQuestJournalItemInfoCommand command)
        {
            command.Sender = this.QuestJournal;
            this.QuestJournal.UnlockQuestJournalItemInfo.OnNext(command);
        }
    }
}

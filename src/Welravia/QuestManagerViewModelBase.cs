/*
 * Holds quest manager state as observable properties and exposes five quest commands as signals,
 * all created in Bind, so none of them can be used before Bind runs. CurQuestInfo is a plain
 * property, while IsOnQuest is computed from it through ComputeIsOnQuest, which returns false here
 * unless a subclass overrides it. The Execute methods wrap an optional EventDetailInfo into a
 * command and push it into the matching signal without setting a Sender. FillCommands and
 * FillProperties list the signals and properties with their names and parameter types for the
 * framework.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Linq;
using GameDataEditor;
using uFrame.MVVM.Attributes;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;

// ReSharper disable once CheckNamespace
namespace Welravia
{
    public class QuestManagerViewModelBase : ViewModel
    {
        #region ViewModel Bindings
        #region Signals
        /// <summary>
        /// Backing fields stay null until Bind creates them; the IsOnQuest and CurQuestInfo
        /// accessors below dereference them directly.
        /// </summary>
        private P<bool> _IsOnQuestProperty;
        private P<EventDetailInfo> _CurQuestInfoProperty;
        private Signal<RefreshQuestCommand> _RefreshQuest;
        private Signal<ResetQuestCommand> _ResetQuest;
        private Signal<CompleteQuestCommand> _CompleteQuest;
        private Signal<SetupQuestCommand> _SetupQuest;
        private Signal<CancelQuestCommand> _CancelQuest;
        #endregion

        public QuestManagerViewModelBase(IEventAggregator aggregator)
            : base(aggregator)
        {
        }

        #region Commands
        public virtual Signal<RefreshQuestCommand> RefreshQuest
        {
            get { return _RefreshQuest; }
            set { _RefreshQuest = value; }
        }
        public virtual Signal<ResetQuestCommand> ResetQuest
        {
            get { return _ResetQuest; }
            set { _ResetQuest = value; }
        }
        public virtual Signal<CompleteQuestCommand> CompleteQuest
        {
            get { return _CompleteQuest; }
            set { _CompleteQuest = value; }
        }
        public virtual Signal<SetupQuestCommand> SetupQuest
        {
            get { return _SetupQuest; }
            set { _SetupQuest = value; }
        }
        public virtual Signal<CancelQuestCommand> CancelQuest
        {
            get { return _CancelQuest; }
            set { _CancelQuest = value; }
        }
        #endregion

        #region Properties


        /// <summary>
        /// IsOnQuest - Bool
        /// </summary>
        public virtual  P<bool> IsOnQuestProperty
        {
            get { return _IsOnQuestProperty; }
            set { _IsOnQuestProperty = value; }
        }

        /// <summary>
        /// CurQuestInfo - EventDetailInfo
        /// </summary>
        public virtual P<EventDetailInfo> CurQuestInfoProperty
        {
            get { return _CurQuestInfoProperty; }
            set { _CurQuestInfoProperty = value; }
        }

        /// <summary>
        /// Reading or writing before Bind throws NullReferenceException, as IsOnQuestProperty is
        /// still null.
        /// </summary>
        public virtual bool IsOnQuest
        {
            get { return IsOnQuestProperty.Value; }
            set { IsOnQuestProperty.Value = value; }
        }

        /// <summary>
        /// Setting CurQuestInfo causes IsOnQuest to be recomputed through the dependency listed in
        /// GetIsOnQuestDependents.
        /// </summary>
        public virtual EventDetailInfo CurQuestInfo
        {
            get { return CurQuestInfoProperty.Value; }
            set { CurQuestInfoProperty.Value = value; }
        }

        #endregion
        #endregion

        /// <summary>
        /// Binds this instance.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            #region Initialize Signals
            RefreshQuest = new Signal<RefreshQuestCommand>(this);
            ResetQuest = new Signal<ResetQuestCommand>(this);
            CompleteQuest = new Signal<CompleteQuestCommand>(this);
            SetupQuest = new Signal<SetupQuestCommand>(this);
            CancelQuest = new Signal<CancelQuestCommand>(this);
            #endregion
            #region Initialize Properties
            _IsOnQuestProperty = new P<bool>(this,"IsOnQuest"
                    );
            _CurQuestInfoProperty = new P<EventDetailInfo>(this,"CurQuestInfo"
                    );
            // Must follow both property constructions: the computed IsOnQuest writes
            // _IsOnQuestProperty and depends on CurQuestInfoProperty, which would still be null
            // earlier.
            ResetIsOnQuest();
            #endregion
            #region Binding Properties

            #endregion
            #region Collection Changed Handlers
            #endregion

        }

        #region Execute Methods

        /// <summary>
        /// Commands pushed here carry only the argument; unlike the view executors, no Sender is
        /// set.
        /// </summary>
        public virtual void ExecuteRefreshQuest(EventDetailInfo argument)
        {
            RefreshQuest.OnNext(new RefreshQuestCommand()
            {
                Argument = argument});
        }
    
        /// <summary>
        /// Argument-less command; the empty initializer sets nothing.
        /// </summary>
        public virtual void ExecuteResetQuest()
        {
            ResetQuest.OnNext(new ResetQuestCommand()
            {
});
        }
    
        public virtual void ExecuteCompleteQuest()
        {
            CompleteQuest.OnNext(new CompleteQuestCommand()
            {
});
        }
    
        public virtual void ExecuteSetupQuest(EventDetailInfo argument)
        {
            SetupQuest.OnNext(new SetupQuestCommand()
            {
                Argument = argument});
        }
    
        public virtual void ExecuteCancelQuest()
        {
            CancelQuest.OnNext(new CancelQuestCommand()
            {
});
        }
    

        #endregion

        /// <summary>
        /// Only the base state is read or written; IsOnQuest and CurQuestInfo are not serialized by
        /// this class.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
        }

        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
        }

        #region Data Item Bindings
        #endregion

        #region Collection Changed Handlers
        #endregion

        #region Item Observers
        #endregion

        #region Event Binding Methods
        #endregion

        #region Meta

        /// <summary>
        /// Fills the commands.
        /// </summary>
        /// <param name="list">The list.</param>
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            // Each entry pairs the signal with its name and the parameter type a caller must
            // supply; typeof(void) marks commands that take no argument.
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("RefreshQuest",RefreshQuest) { 
                ParameterType = typeof(EventDetailInfo)});
            list.Add(new ViewModelCommandInfo("ResetQuest",ResetQuest) { 
                ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("CompleteQuest",CompleteQuest) { 
                ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("SetupQuest",SetupQuest) { 
                ParameterType = typeof(EventDetailInfo)});
            list.Add(new ViewModelCommandInfo("CancelQuest",CancelQuest) { 
                ParameterType = typeof(void)});
        }

        /// <summary>
        /// Fills the properties.
        /// </summary>
        /// <param name="list">The list.</param>
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);

            // The two entries differ only in the last flag, true for IsOnQuest, the property
            // ResetIsOnQuest turns into a computed value.
            list.Add(new ViewModelPropertyInfo(_IsOnQuestProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(_CurQuestInfoProperty, false, false, false, false));
        }
        /// <summary>
        /// Gets IsOnQuestDependents.
        /// </summary>
        public virtual IEnumerable<IObservableProperty> GetIsOnQuestDependents()
        {
            // CurQuestInfoProperty is the only dependency, so IsOnQuest is recomputed when it
            // changes and on nothing else.
            yield return CurQuestInfoProperty;
        }
        /// <summary>
        /// Calls ComputedIsOnQuest and updates this viewmodel's IsOnQuest property's value.
        /// </summary>
        public virtual void ResetIsOnQuest()
        {
            // Disposing the previous computation first keeps a second call from leaving two
            // computations writing IsOnQuest.
            if (_IsOnQuestDisposable != null)
            {
                _IsOnQuestDisposable.Dispose();
            }
            
            // The new computation is also tied to this view model with DisposeWith; the handle is
            // kept so the next reset can dispose it.
            _IsOnQuestDisposable = _IsOnQuestProperty
                .ToComputed(ComputeIsOnQuest,GetIsOnQuestDependents().ToArray())
                .DisposeWith(this);
        }

        public virtual bool ComputeIsOnQuest()
        {
            // Base result; QuestManagerViewModel overrides it to return whether CurQuestInfo is
            // set.
            return false;
        }
        private IDisposable _IsOnQuestDisposable;
        #endregion

    }
}

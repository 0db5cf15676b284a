/*
 * Popup view model for an achievement list. It holds a refresh flag, a collection of
 * AchievementItemViewModel entries and five command signals. Bind creates every signal, property
 * and collection, so each accessor and Execute method depends on Bind having run. Each Execute
 * method pushes a command into its matching signal through OnNext. Read and Write always carry the
 * refresh flag, and carry the item collection only when the stream is deep.
 */
using UniRx;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using System.Collections.Generic;
using uFrame.MVVM.Services;


namespace Welravia
{
    public class AchievementUIViewModelBase : BasePopupUIViewModel
    {
        /// <summary>
        /// Null until Bind; ShouldRefreshUI reads and writes through its Value, and it is saved
        /// under the key "ShouldRefreshUI".
        /// </summary>
        private P<bool> _ShouldRefreshUIProperty;
        /// <summary>
        /// Child view models; a deep Read replaces the whole contents rather than merging into
        /// them.
        /// </summary>
        private ModelCollection<AchievementItemViewModel> _AchievementItemCollection;
        /// <summary>
        /// One signal per command, each null until Bind; calling an Execute method before Bind
        /// throws NullReferenceException on OnNext.
        /// </summary>
        private Signal<LoadAchievementItemsCommand> _LoadAchievementItems;
        private Signal<ResetAchievementItemsCommand> _ResetAchievementItems;
        private Signal<UnlockWelraviaAchievementCommand> _UnlockWelraviaAchievement;
        private Signal<LockWelraviaAchievementCommand> _LockWelraviaAchievement;
        private Signal<RestoreAchievementItemCommand> _RestoreAchievementItem;

        public AchievementUIViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// Setting this swaps the P&lt;bool&gt; object itself; set ShouldRefreshUI to change only
        /// the flag.
        /// </summary>
        public virtual P<bool> ShouldRefreshUIProperty
        {
            get
            {
                return _ShouldRefreshUIProperty;
            }
            set
            {
                _ShouldRefreshUIProperty = value;
            }
        }

        public virtual bool ShouldRefreshUI
        {
            get
            {
                return ShouldRefreshUIProperty.Value;
            }
            set
            {
                ShouldRefreshUIProperty.Value = value;
            }
        }

        public virtual ModelCollection<AchievementItemViewModel> AchievementItemCollection
        {
            get
            {
                return _AchievementItemCollection;
            }
            set
            {
                _AchievementItemCollection = value;
            }
        }

        public virtual Signal<LoadAchievementItemsCommand> LoadAchievementItems
        {
            get
            {
                return _LoadAchievementItems;
            }
            set
            {
                _LoadAchievementItems = value;
            }
        }

        public virtual Signal<ResetAchievementItemsCommand> ResetAchievementItems
        {
            get
            {
                return _ResetAchievementItems;
            }
            set
            {
                _ResetAchievementItems = value;
            }
        }

        public virtual Signal<UnlockWelraviaAchievementCommand> UnlockWelraviaAchievement
        {
            get
            {
                return _UnlockWelraviaAchievement;
            }
            set
            {
                _UnlockWelraviaAchievement = value;
            }
        }

        public virtual Signal<LockWelraviaAchievementCommand> LockWelraviaAchievement
        {
            get
            {
                return _LockWelraviaAchievement;
            }
            set
            {
                _LockWelraviaAchievement = value;
            }
        }

        public virtual Signal<RestoreAchievementItemCommand> RestoreAchievementItem
        {
            get
            {
                return _RestoreAchievementItem;
            }
            set
            {
                _RestoreAchievementItem = value;
            }
        }

        /// <summary>
        /// base.Bind runs first, so inherited members are ready before this class adds its own
        /// signals, property and collection.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            LoadAchievementItems = new Signal<LoadAchievementItemsCommand>(this);
            ResetAchievementItems = new Signal<ResetAchievementItemsCommand>(this);
            UnlockWelraviaAchievement = new Signal<UnlockWelraviaAchievementCommand>(this);
            LockWelraviaAchievement = new Signal<LockWelraviaAchievementCommand>(this);
            RestoreAchievementItem = new Signal<RestoreAchievementItemCommand>(this);
            _ShouldRefreshUIProperty = new P<bool>(this, "ShouldRefreshUI");
            _AchievementItemCollection = new ModelCollection<AchievementItemViewModel>(this, "AchievementItemCollection");
        }

        /// <summary>
        /// Each parameterless Execute builds a fresh command on every call, so two calls never hand
        /// subscribers the same instance.
        /// </summary>
        public virtual void ExecuteLoadAchievementItems()
        {
            LoadAchievementItems.OnNext(new LoadAchievementItemsCommand());
        }

        public virtual void ExecuteResetAchievementItems()
        {
            ResetAchievementItems.OnNext(new ResetAchievementItemsCommand());
        }

        public virtual void ExecuteRestoreAchievementItem()
        {
            RestoreAchievementItem.OnNext(new RestoreAchievementItemCommand());
        }

        /// <summary>
        /// The caller's command is forwarded as given; because UnlockWelraviaAchievementCommand is
        /// a struct, OnNext receives a copy, and changes made to it never reach the caller's
        /// variable.
        /// </summary>
        public virtual void Execute(UnlockWelraviaAchievementCommand argument)
        {
            UnlockWelraviaAchievement.OnNext(argument);
        }

        /// <summary>
        /// Forwards the caller's class instance, so subscribers and caller hold the same object.
        /// </summary>
        public virtual void Execute(LockWelraviaAchievementCommand argument)
        {
            LockWelraviaAchievement.OnNext(argument);
        }

        public override void Read (ISerializerStream stream)
        {
            base.Read(stream);
            // Keys and order mirror Write: the flag first, then the items only when DeepSerialize
            // is set. A shallow read therefore leaves the existing items untouched.
            ShouldRefreshUI = stream.DeserializeBool("ShouldRefreshUI");
            if (stream.DeepSerialize)
            {
                // Clearing before AddRange makes the read a replacement; without it, reading the
                // same deep stream twice would double the item count.
                AchievementItemCollection.Clear();
                AchievementItemCollection.AddRange(stream.DeserializeObjectArray<AchievementItemViewModel>("AchievementItemCollection"));
            }
        }

        public override void Write (ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("ShouldRefreshUI", ShouldRefreshUI);
            // Shallow streams skip the items; the matching branch in Read then keeps whatever
            // items are already loaded.
            if (stream.DeepSerialize)
            {
                stream.SerializeArray("AchievementItemCollection", AchievementItemCollection);
            }
        }

        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // The three parameterless commands report ParameterType void; the lock and unlock
            // commands report their own types, which matches the Execute overloads that take an
            // argument.
            list.Add(new ViewModelCommandInfo("LoadAchievementItems", LoadAchievementItems){ ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("ResetAchievementItems", ResetAchievementItems){ ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("UnlockWelraviaAchievement", UnlockWelraviaAchievement){ ParameterType = typeof(UnlockWelraviaAchievementCommand)});
            list.Add(new ViewModelCommandInfo("LockWelraviaAchievement", LockWelraviaAchievement){ ParameterType = typeof(LockWelraviaAchievementCommand)});
            list.Add(new ViewModelCommandInfo("RestoreAchievementItem", RestoreAchievementItem){ ParameterType = typeof(void)});
        }

        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(_ShouldRefreshUIProperty, false, false, false, false));
            // The collection is registered with its first two flags true, while the flag property
            // is registered with all four false.
            list.Add(new ViewModelPropertyInfo(_AchievementItemCollection, true, true, false, false));
        }
    }
}

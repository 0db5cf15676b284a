/*
 * View model holding one P<GameDataEditor.GDEUser_AchievementItemData> slot for an achievement
 * record. Bind creates that slot, and FillProperties then lists it for the framework. The GDEData
 * accessors go through the slot's Value, so they depend on Bind having run first. Read and Write
 * add nothing to what the base class stores.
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
    public class AchievementItemViewModelBase : ViewModel
    {
        /// <summary>
        /// Null until Bind assigns it; both GDEData accessors dereference it.
        /// </summary>
        private P<GameDataEditor.GDEUser_AchievementItemData> _GDEDataProperty;

        public AchievementItemViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// Setting this replaces the P&lt;...&gt; object itself, not its Value; use GDEData to
        /// change the record.
        /// </summary>
        public virtual P<GameDataEditor.GDEUser_AchievementItemData> GDEDataProperty
        {
            get
            {
                return _GDEDataProperty;
            }
            set
            {
                _GDEDataProperty = value;
            }
        }

        public virtual GameDataEditor.GDEUser_AchievementItemData GDEData
        {
            get
            {
                return GDEDataProperty.Value;
            }
            set
            {
                GDEDataProperty.Value = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            _GDEDataProperty = new P<GameDataEditor.GDEUser_AchievementItemData>(this, "GDEData");
        }

        /// <summary>
        /// GDEData is neither written nor read, so a round trip restores only base-class state.
        /// </summary>
        public override void Read (ISerializerStream stream)
        {
            base.Read(stream);
        }

        public override void Write (ISerializerStream stream)
        {
            base.Write(stream);
        }

        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }

        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(_GDEDataProperty, false, false, false, false));
        }
    }
}

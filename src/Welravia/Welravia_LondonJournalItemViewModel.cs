/*
 * Holds one journal entry's view model, made of two observable properties: the entry's GDE data
 * record and its hint info. Both are created in Bind and registered in FillProperties. Neither is
 * written to or read from a serializer stream, so Read and Write persist only what the base
 * ViewModel handles.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class LondonJournalItemViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// These holders stay null until Bind runs. The typed GDEData and HintInfo accessors
        /// dereference them and would throw NullReferenceException before that.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<GameDataEditor.GDEUser_LondonJournalItemData> _GDEDataProperty;
        
        private uFrame.MVVM.ViewModels.P<LondonJournalItemHintInfo> _HintInfoProperty;
        
        public LondonJournalItemViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.P<GameDataEditor.GDEUser_LondonJournalItemData> GDEDataProperty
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

        public virtual uFrame.MVVM.ViewModels.P<LondonJournalItemHintInfo> HintInfoProperty
        {
            get
            {
                return _HintInfoProperty;
            }
            set
            {
                _HintInfoProperty = value;
            }
        }
        
        /// <summary>
        /// Reads and writes go through the holder's Value, so setting GDEData changes the
        /// observable property rather than a plain field.
        /// </summary>
        public virtual GameDataEditor.GDEUser_LondonJournalItemData GDEData
        {
            get
            {
                return this.GDEDataProperty.Value;
            }
            set
            {
                this.GDEDataProperty.Value = value;
            }
        }
        
        public virtual LondonJournalItemHintInfo HintInfo
        {
            get
            {
                return this.HintInfoProperty.Value;
            }
            set
            {
                this.HintInfoProperty.Value = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // Bind assigns new holders to the fields. Any holder set earlier through the property
            // setters is replaced, and subscriptions to it no longer see changes.
            this._GDEDataProperty = new uFrame.MVVM.ViewModels.P<GameDataEditor.GDEUser_LondonJournalItemData>(this, "GDEData");
            this._HintInfoProperty = new uFrame.MVVM.ViewModels.P<LondonJournalItemHintInfo>(this, "HintInfo");
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            // Only base state is read, so GDEData and HintInfo are not restored from the stream
            // and keep whatever values they held before.
            base.Read(stream);
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Both properties are registered with all four flags false, the same as the plain
            // scalar properties in the other view models here.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._GDEDataProperty, false, false, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._HintInfoProperty, false, false, false, false));
        }
    }
    
    public class LondonJournalItemViewModel : LondonJournalItemViewModelBase
    {
        
        public LondonJournalItemViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

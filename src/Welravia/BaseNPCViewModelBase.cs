/*
 * Extends the character view model with one reactive property holding a TextMeshPro text component
 * for the name. The property is created in Bind and published through FillProperties. This class
 * has no Read or Write override, so the property is not in its serialized form. It holds a
 * component reference, not a name string. BaseNPCViewModel only passes the aggregator on.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class BaseNPCViewModelBase : BaseCharacterViewModel
    {
        
        private uFrame.MVVM.ViewModels.P<TMPro.TextMeshProUGUI> _TextNameProperty;
        
        public BaseNPCViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.P<TMPro.TextMeshProUGUI> TextNameProperty
        {
            get
            {
                return _TextNameProperty;
            }
            set
            {
                _TextNameProperty = value;
            }
        }
        
        /// <summary>
        /// Goes through TextNameProperty.Value, so it throws NullReferenceException before Bind.
        /// </summary>
        public virtual TMPro.TextMeshProUGUI TextName
        {
            get
            {
                return this.TextNameProperty.Value;
            }
            set
            {
                this.TextNameProperty.Value = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // base.Bind runs first, so inherited properties and signals exist before this one is
            // added.
            this._TextNameProperty = new uFrame.MVVM.ViewModels.P<TMPro.TextMeshProUGUI>(this, "TextName");
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._TextNameProperty, false, false, false, false));
        }
    }
    
    public class BaseNPCViewModel : BaseNPCViewModelBase
    {
        
        public BaseNPCViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

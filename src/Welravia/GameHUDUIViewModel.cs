/*
 * Game HUD view model pair over BaseUIViewModel that adds a single parameterless ShowDirectly
 * signal. Bind creates the signal, ExecuteShowDirectly sends a new ShowDirectlyCommand through it,
 * and FillCommands registers it by name. Bind must therefore run before either of the other two
 * touches the signal.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class GameHUDUIViewModelBase : BaseUIViewModel
    {
        
        /// <summary>
        /// Null until Bind runs; no serialized state backs it, so Read and Write only delegate to
        /// the parent.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<ShowDirectlyCommand> _ShowDirectly;
        
        public GameHUDUIViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.Signal<ShowDirectlyCommand> ShowDirectly
        {
            get
            {
                return _ShowDirectly;
            }
            set
            {
                _ShowDirectly = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // Created after base.Bind with this view model as its owner, replacing any signal set
            // earlier through the property.
            this.ShowDirectly = new uFrame.MVVM.ViewModels.Signal<ShowDirectlyCommand>(this);
        }

        public virtual void ExecuteShowDirectly()
        {
            this.ShowDirectly.OnNext(new ShowDirectlyCommand());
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
            // Registered with a void parameter type, since ExecuteShowDirectly sends the command
            // without any caller-supplied value.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("ShowDirectly", this.ShowDirectly)
                    {
                            ParameterType = typeof(void)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
        }
    }
    
    public class GameHUDUIViewModel : GameHUDUIViewModelBase
    {
        
        public GameHUDUIViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

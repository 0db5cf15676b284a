/*
 * Backs the map popup. It owns a collection of MapPieceViewModel children and two command signals:
 * one to set up pieces, and one that carries a bool in CheckAndUnlockLevelGroupCommand.Argument.
 * Bind creates the signals and the collection, so it must run before any Execute call or
 * collection access. Only the collection is persisted, and only when the stream asks for deep
 * serialization.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class MapUIViewModelBase : BasePopupUIViewModel
    {
        
        /// <summary>
        /// Null until Bind. Read with DeepSerialize clears and then refills it, so afterwards it
        /// holds exactly the stream's array.
        /// </summary>
        private uFrame.MVVM.ViewModels.ModelCollection<MapPieceViewModel> _MapPieceCollection;
        
        private uFrame.MVVM.ViewModels.Signal<SetupMapPieceCommand> _SetupMapPiece;
        
        private uFrame.MVVM.ViewModels.Signal<CheckAndUnlockLevelGroupCommand> _CheckAndUnlockLevelGroup;
        
        public MapUIViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.ModelCollection<MapPieceViewModel> MapPieceCollection
        {
            get
            {
                return _MapPieceCollection;
            }
            set
            {
                _MapPieceCollection = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<SetupMapPieceCommand> SetupMapPiece
        {
            get
            {
                return _SetupMapPiece;
            }
            set
            {
                _SetupMapPiece = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<CheckAndUnlockLevelGroupCommand> CheckAndUnlockLevelGroup
        {
            get
            {
                return _CheckAndUnlockLevelGroup;
            }
            set
            {
                _CheckAndUnlockLevelGroup = value;
            }
        }

        public override void Bind()
        {
            // Running Bind again replaces both signals and the collection, so earlier subscribers
            // and collection contents are left behind.
            base.Bind();
            this.SetupMapPiece = new uFrame.MVVM.ViewModels.Signal<SetupMapPieceCommand>(this);
            this.CheckAndUnlockLevelGroup = new uFrame.MVVM.ViewModels.Signal<CheckAndUnlockLevelGroupCommand>(this);
            this._MapPieceCollection = new uFrame.MVVM.ViewModels.ModelCollection<MapPieceViewModel>(this, "MapPieceCollection");
        }

        public virtual void ExecuteSetupMapPiece()
        {
            this.SetupMapPiece.OnNext(new SetupMapPieceCommand());
        }

        /// <summary>
        /// The bool is wrapped in a new command's Argument field. For example,
        /// ExecuteCheckAndUnlockLevelGroup(true) sends a command whose Argument is true.
        /// </summary>
        public virtual void ExecuteCheckAndUnlockLevelGroup(bool argument)
        {
            this.CheckAndUnlockLevelGroup.OnNext(new CheckAndUnlockLevelGroupCommand
            {
                    Argument = argument});
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Without DeepSerialize, neither Read nor Write touches the collection, so a shallow
            // round trip keeps whatever pieces are already loaded.
            if (stream.DeepSerialize)
            {
                this.MapPieceCollection.Clear();
                this.MapPieceCollection.AddRange(stream.DeserializeObjectArray<MapPieceViewModel>("MapPieceCollection"));
            }
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            if (stream.DeepSerialize)
            {
                // The array key matches the one Read deserializes, so renaming it needs the same
                // change in both places.
                stream.SerializeArray("MapPieceCollection", this.MapPieceCollection);
            }
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("SetupMapPiece", this.SetupMapPiece)
                    {
                            ParameterType = typeof(void)});
            // ParameterType bool matches the argument ExecuteCheckAndUnlockLevelGroup takes, while
            // SetupMapPiece is registered as parameterless.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("CheckAndUnlockLevelGroup", this.CheckAndUnlockLevelGroup)
                    {
                            ParameterType = typeof(bool)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The collection gets the same flags as the journal's ItemCollection: first two true,
            // last two false.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._MapPieceCollection, true, true, false, false));
        }
    }
    
    public class MapUIViewModel : MapUIViewModelBase
    {
        
        public MapUIViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

/*
 * Holds the list of message piece view models for a UI view model, and creates, serializes and
 * registers that list with the framework. Bind creates the collection, so Bind has to run before
 * Read, Write or FillProperties touch it. Read and Write move the list only when the stream asks
 * for deep serialization. BaseGameMessageUIViewModel only passes the aggregator on.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    
    
    public class BaseGameMessageUIViewModelBase : BaseUIViewModel
    {
        
        /// <summary>
        /// Backing field for the piece list. It stays null until Bind runs, so the public getter
        /// returns null before then.
        /// </summary>
        private ModelCollection<BaseGameMessagePieceViewModel> _GameMessagePieceCollection;
        
        public BaseGameMessageUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual ModelCollection<BaseGameMessagePieceViewModel> GameMessagePieceCollection
        {
            get
            {
                return this._GameMessagePieceCollection;
            }
            set
            {
                this._GameMessagePieceCollection = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // The name given here is the same key that Read and Write use. Renaming it means
            // changing all three places together.
            this._GameMessagePieceCollection = new ModelCollection<BaseGameMessagePieceViewModel>(this, "GameMessagePieceCollection");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            if (stream.DeepSerialize)
            {
                // Clearing before AddRange makes a deep read replace the list instead of appending
                // to it. A shallow read leaves the current pieces untouched.
                this.GameMessagePieceCollection.Clear();
                this.GameMessagePieceCollection.AddRange(stream.DeserializeObjectArray<BaseGameMessagePieceViewModel>("GameMessagePieceCollection"));
            }
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            if (stream.DeepSerialize)
            {
                stream.SerializeArray("GameMessagePieceCollection", this.GameMessagePieceCollection);
            }
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The collection is registered with its first two flags set, the same pattern the
            // other collections in these view models use.
            list.Add(new ViewModelPropertyInfo(this._GameMessagePieceCollection, true, true, false, false));
        }
    }
    
    public class BaseGameMessageUIViewModel : BaseGameMessageUIViewModelBase
    {
        
        public BaseGameMessageUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

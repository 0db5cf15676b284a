/*
 * Holds two observable values for a level manager, LevelScene and IsFirstLevelSincePlay, each
 * stored in a P<T> that Bind creates. The plain properties read and write through these P<T>
 * objects, so they need Bind to have run first. FillProperties reports both to the view model
 * framework. Read and Write persist only IsFirstLevelSincePlay, so LevelScene is never saved or
 * restored.
 */
using System.Collections.Generic;
using uFrame.MVVM;
using uFrame.Json;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class BaseLevelManagerViewModelBase : ViewModel
    {
        private P<LevelScene> _LevelSceneProperty;
        
        private P<bool> _IsFirstLevelSincePlayProperty;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseLevelManagerViewModelBase"/> class.
        /// </summary>
        /// <param name="aggregator">
        /// The IEventAggregator instance.
        /// </param>
        public BaseLevelManagerViewModelBase(IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        /// <summary>
        /// Exposes the P&lt;LevelScene&gt; itself, for observing changes rather than reading one
        /// value; it is null until Bind.
        /// </summary>
        public virtual P<LevelScene> LevelSceneProperty {
            get {
                return this._LevelSceneProperty;
            }
            set {
                this._LevelSceneProperty = value;
            }
        }
        
        public virtual P<bool> IsFirstLevelSincePlayProperty {
            get {
                return this._IsFirstLevelSincePlayProperty;
            }
            set {
                this._IsFirstLevelSincePlayProperty = value;
            }
        }
        
        /// <summary>
        /// The backed property for LevelScene
        /// </summary>
        public virtual LevelScene LevelScene {
            // Throws NullReferenceException if called before Bind, since LevelSceneProperty is
            // still null then.
            get {
                return this.LevelSceneProperty.Value;
            }
            set {
                this.LevelSceneProperty.Value = value;
            }
        }
        
        /// <summary>
        /// The backed property for IsFirstLevelSincePlay
        /// </summary>
        public virtual bool IsFirstLevelSincePlay {
            get {
                return this.IsFirstLevelSincePlayProperty.Value;
            }
            set {
                this.IsFirstLevelSincePlayProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Binds properties, commands, etc to delegates in the viewmodel or injected dependencies.
        /// </summary>
        public override void Bind() {
            base.Bind();
            // Each Bind creates new holders, replacing any earlier P objects and the values they
            // held.
            this._LevelSceneProperty = new P<LevelScene>(this, "LevelScene");
            this._IsFirstLevelSincePlayProperty = new P<bool>(this, "IsFirstLevelSincePlay");
        }
        
        public override void Read(ISerializerStream stream) {
            base.Read(stream);
            // Goes through the setter, so the flag lands in the P<bool> from Bind; the key must
            // match the one Write uses.
            this.IsFirstLevelSincePlay = stream.DeserializeBool("IsFirstLevelSincePlay");
        }
        
        public override void Write(ISerializerStream stream) {
            base.Write(stream);
            // LevelScene is not written, so Read leaves it as it was.
            stream.SerializeBool("IsFirstLevelSincePlay", this.IsFirstLevelSincePlay);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list) {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list) {
            base.FillProperties(list);
            // Uses the fields directly, so these entries are null unless Bind ran earlier.
            list.Add(new ViewModelPropertyInfo(this._LevelSceneProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._IsFirstLevelSincePlayProperty, false, false, false, false));
        }
    }
}

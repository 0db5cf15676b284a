/*
 * Keeps game-wide state for a view model: a string EventManager, the current and previous
 * GameStatus values, three observable collections of Unity GameObjects, and two command signals.
 * Bind creates all of these objects and must run before any accessor or Execute call. Read and
 * Write persist only the string and the two status values, storing each status as its enum's
 * integer value. The collections are not serialized by this class.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class GameManagerViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Every backing field stays null until Bind assigns it. Reading EventManager, GameStatus
        /// or PrevGameStatus before then throws NullReferenceException.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<string> _EventManagerProperty;
        
        private uFrame.MVVM.ViewModels.P<GameStatus> _GameStatusProperty;
        
        /// <summary>
        /// Nothing in this class copies GameStatus into PrevGameStatus. Its value changes only when
        /// set from outside or by Read.
        /// </summary>
        private uFrame.MVVM.ViewModels.P<GameStatus> _PrevGameStatusProperty;
        
        /// <summary>
        /// Collections of scene GameObjects, created empty in Bind and never written to a stream
        /// here.
        /// </summary>
        private uFrame.MVVM.ViewModels.ModelCollection<GameObject> _PortalCollection;
        
        private uFrame.MVVM.ViewModels.ModelCollection<GameObject> _CharacterCollection;
        
        private uFrame.MVVM.ViewModels.ModelCollection<GameObject> _ItemCollection;
        
        /// <summary>
        /// Removal uses a command supplied by the caller. Reset uses a command built by
        /// ExecuteResetCollection.
        /// </summary>
        private uFrame.MVVM.ViewModels.Signal<RemoveItemInGameManagerCollectionCommand> _RemoveItemInGameManagerCollection;
        
        private uFrame.MVVM.ViewModels.Signal<ResetCollectionCommand> _ResetCollection;
        
        public GameManagerViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual uFrame.MVVM.ViewModels.P<string> EventManagerProperty
        {
            get
            {
                return _EventManagerProperty;
            }
            set
            {
                _EventManagerProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<GameStatus> GameStatusProperty
        {
            get
            {
                return _GameStatusProperty;
            }
            set
            {
                _GameStatusProperty = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.P<GameStatus> PrevGameStatusProperty
        {
            get
            {
                return _PrevGameStatusProperty;
            }
            set
            {
                _PrevGameStatusProperty = value;
            }
        }
        
        public virtual string EventManager
        {
            get
            {
                return this.EventManagerProperty.Value;
            }
            set
            {
                this.EventManagerProperty.Value = value;
            }
        }
        
        public virtual GameStatus GameStatus
        {
            get
            {
                return this.GameStatusProperty.Value;
            }
            set
            {
                this.GameStatusProperty.Value = value;
            }
        }
        
        public virtual GameStatus PrevGameStatus
        {
            get
            {
                return this.PrevGameStatusProperty.Value;
            }
            set
            {
                this.PrevGameStatusProperty.Value = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.ModelCollection<GameObject> PortalCollection
        {
            get
            {
                return _PortalCollection;
            }
            set
            {
                // Replacing a collection object here bypasses the instance that Bind created under
                // the name PortalCollection.
                _PortalCollection = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.ModelCollection<GameObject> CharacterCollection
        {
            get
            {
                return _CharacterCollection;
            }
            set
            {
                _CharacterCollection = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.ModelCollection<GameObject> ItemCollection
        {
            get
            {
                return _ItemCollection;
            }
            set
            {
                _ItemCollection = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<RemoveItemInGameManagerCollectionCommand> RemoveItemInGameManagerCollection
        {
            get
            {
                return _RemoveItemInGameManagerCollection;
            }
            set
            {
                _RemoveItemInGameManagerCollection = value;
            }
        }

        public virtual uFrame.MVVM.ViewModels.Signal<ResetCollectionCommand> ResetCollection
        {
            get
            {
                return _ResetCollection;
            }
            set
            {
                _ResetCollection = value;
            }
        }

        /// <summary>
        /// No computed properties exist here, so Bind only creates objects. The order among these
        /// lines does not matter to the code shown.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.RemoveItemInGameManagerCollection = new uFrame.MVVM.ViewModels.Signal<RemoveItemInGameManagerCollectionCommand>(this);
            this.ResetCollection = new uFrame.MVVM.ViewModels.Signal<ResetCollectionCommand>(this);
            this._EventManagerProperty = new uFrame.MVVM.ViewModels.P<string>(this, "EventManager");
            this._GameStatusProperty = new uFrame.MVVM.ViewModels.P<GameStatus>(this, "GameStatus");
            this._PrevGameStatusProperty = new uFrame.MVVM.ViewModels.P<GameStatus>(this, "PrevGameStatus");
            // Each collection starts empty and is registered under its own name.
            this._PortalCollection = new uFrame.MVVM.ViewModels.ModelCollection<GameObject>(this, "PortalCollection");
            this._CharacterCollection = new uFrame.MVVM.ViewModels.ModelCollection<GameObject>(this, "CharacterCollection");
            this._ItemCollection = new uFrame.MVVM.ViewModels.ModelCollection<GameObject>(this, "ItemCollection");
        }

        public virtual void ExecuteResetCollection()
        {
            this.ResetCollection.OnNext(new ResetCollectionCommand());
        }

        /// <summary>
        /// Forwards the caller's command object as it is, unlike ExecuteResetCollection, which
        /// builds a new command. Whatever fields the caller set reach the subscribers unchanged.
        /// </summary>
        public virtual void Execute(RemoveItemInGameManagerCollectionCommand argument)
        {
            this.RemoveItemInGameManagerCollection.OnNext(argument);
        }

        /// <summary>
        /// Reads three values in the same order and under the same keys as Write.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            this.EventManager = stream.DeserializeString("EventManager");
            // The stored integer is cast straight back to GameStatus without a range check.
            // Reordering the enum's members changes what previously saved numbers mean.
            this.GameStatus = ((Welravia.GameStatus)(stream.DeserializeInt("GameStatus")));
            this.PrevGameStatus = ((Welravia.GameStatus)(stream.DeserializeInt("PrevGameStatus")));
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            // The collections and signals are not written. Only these three values round-trip
            // through a stream.
            stream.SerializeString("EventManager", this.EventManager);
            stream.SerializeInt("GameStatus", ((int)(this.GameStatus)));
            stream.SerializeInt("PrevGameStatus", ((int)(this.PrevGameStatus)));
        }

        /// <summary>
        /// Registers the removal signal with its command type as the parameter and the reset signal
        /// with void.
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("RemoveItemInGameManagerCollection", this.RemoveItemInGameManagerCollection)
                    {
                            ParameterType = typeof(RemoveItemInGameManagerCollectionCommand)});
            list.Add(new uFrame.MVVM.ViewModels.ViewModelCommandInfo("ResetCollection", this.ResetCollection)
                    {
                            ParameterType = typeof(void)});
        }

        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._EventManagerProperty, false, false, false, false));
            // Only the two GameStatus entries set the third flag argument, and only the three
            // collections set the second.
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._GameStatusProperty, false, false, true, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._PrevGameStatusProperty, false, false, true, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._PortalCollection, false, true, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._CharacterCollection, false, true, false, false));
            list.Add(new uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._ItemCollection, false, true, false, false));
        }
    }
    
    /// <summary>
    /// Concrete type that adds only a constructor to the base view model.
    /// </summary>
    public class GameManagerViewModel : GameManagerViewModelBase
    {
        
        public GameManagerViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

/*
 * Holds the state of one game message piece: an active flag, a TextMeshPro text component and a
 * canvas group, each in an observable P<T> wrapper, plus a reset signal. Bind creates the signal
 * and the wrappers, and the plain properties pass through to each wrapper's Value.
 * ExecuteResetGameMessagePiece sends a command on the signal to whatever subscribes. Only IsActive
 * is saved and loaded; Read and Write never touch the two component references.
 * BaseGameMessagePieceViewModel adds nothing but its constructor.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    
    
    public class BaseGameMessagePieceViewModelBase : ViewModel
    {
        
        private P<bool> _IsActiveProperty;
        
        private P<TMPro.TextMeshProUGUI> _TextMessageProperty;
        
        private P<UnityEngine.CanvasGroup> _MessageCanvasGroupProperty;
        
        /// <summary>
        /// The reset signal is null until Bind creates it.
        /// </summary>
        private Signal<ResetGameMessagePieceCommand> _ResetGameMessagePiece;
        
        public BaseGameMessagePieceViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<bool> IsActiveProperty
        {
            get
            {
                return this._IsActiveProperty;
            }
            set
            {
                this._IsActiveProperty = value;
            }
        }
        
        public virtual P<TMPro.TextMeshProUGUI> TextMessageProperty
        {
            get
            {
                return this._TextMessageProperty;
            }
            set
            {
                this._TextMessageProperty = value;
            }
        }
        
        public virtual P<UnityEngine.CanvasGroup> MessageCanvasGroupProperty
        {
            get
            {
                return this._MessageCanvasGroupProperty;
            }
            set
            {
                this._MessageCanvasGroupProperty = value;
            }
        }
        
        public virtual bool IsActive
        {
            get
            {
                return this.IsActiveProperty.Value;
            }
            set
            {
                this.IsActiveProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Holds a reference to a scene component that Write does not store, so after Read it keeps
        /// whatever was assigned at runtime.
        /// </summary>
        public virtual TMPro.TextMeshProUGUI TextMessage
        {
            get
            {
                return this.TextMessageProperty.Value;
            }
            set
            {
                this.TextMessageProperty.Value = value;
            }
        }
        
        public virtual UnityEngine.CanvasGroup MessageCanvasGroup
        {
            get
            {
                return this.MessageCanvasGroupProperty.Value;
            }
            set
            {
                this.MessageCanvasGroupProperty.Value = value;
            }
        }
        
        public virtual Signal<ResetGameMessagePieceCommand> ResetGameMessagePiece
        {
            get
            {
                return this._ResetGameMessagePiece;
            }
            set
            {
                this._ResetGameMessagePiece = value;
            }
        }
        
        /// <summary>
        /// The signal is set through its virtual property setter, while the three wrappers are set
        /// through their fields. The IsActive name matches the key Read and Write use.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.ResetGameMessagePiece = new Signal<ResetGameMessagePieceCommand>(this);
            this._IsActiveProperty = new P<bool>(this, "IsActive");
            this._TextMessageProperty = new P<TMPro.TextMeshProUGUI>(this, "TextMessage");
            this._MessageCanvasGroupProperty = new P<UnityEngine.CanvasGroup>(this, "MessageCanvasGroup");
        }
        
        /// <summary>
        /// Sends a new, empty ResetGameMessagePieceCommand on each call. Before Bind the signal is
        /// null and this throws.
        /// </summary>
        public virtual void ExecuteResetGameMessagePiece()
        {
            this.ResetGameMessagePiece.OnNext(new ResetGameMessagePieceCommand());
        }
        
        /// <summary>
        /// Restores only IsActive after the base data; TextMessage and MessageCanvasGroup keep
        /// their current values.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            this.IsActive = stream.DeserializeBool("IsActive");
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("IsActive", this.IsActive);
        }
        
        /// <summary>
        /// Registers the reset signal under its name with a void parameter type, since the command
        /// carries no argument.
        /// </summary>
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("ResetGameMessagePiece", this.ResetGameMessagePiece) {
                        ParameterType = typeof(void)});
        }
        
        /// <summary>
        /// Appends the three wrappers after the base entries, in the order Bind creates them; they
        /// are null before Bind.
        /// </summary>
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._IsActiveProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._TextMessageProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._MessageCanvasGroupProperty, false, false, false, false));
        }
    }
    
    public class BaseGameMessagePieceViewModel : BaseGameMessagePieceViewModelBase
    {
        
        public BaseGameMessagePieceViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

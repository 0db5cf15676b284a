/*
 * Backs a popup gallery of illustrations. It holds a caption flag, a collection of illustration
 * item view models, and four command signals: load the items, reset them, unlock one illustration
 * and unlock all purchased ones. Bind creates every signal, property and collection, and all other
 * members read those fields, so Bind must run first. The Execute methods only push a command into
 * the matching signal, and whatever subscribes does the work. Read and Write always carry the
 * caption flag but carry the items only under deep serialization.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    
    
    public class BaseIllustGalleryUIViewModelBase : BasePopupUIViewModel
    {
        
        /// <summary>
        /// Backing field for the caption flag. It is null until Bind assigns it.
        /// </summary>
        private P<bool> _ShouldUseCaptionProperty;
        
        private ModelCollection<BaseIllustItemViewModel> _IllustItemCollection;
        
        private Signal<LoadIllustItemsCommand> _LoadIllustItems;
        
        private Signal<ResetIllustItemsCommand> _ResetIllustItems;
        
        private Signal<UnlockIllustCommand> _UnlockIllust;
        
        private Signal<UnlockAllPurchasedIllustsCommand> _UnlockAllPurchasedIllusts;
        
        public BaseIllustGalleryUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<bool> ShouldUseCaptionProperty
        {
            get
            {
                return this._ShouldUseCaptionProperty;
            }
            set
            {
                this._ShouldUseCaptionProperty = value;
            }
        }
        
        /// <summary>
        /// Shortcut to the value inside ShouldUseCaptionProperty. Setting it changes that
        /// property's value rather than replacing the property object. Using it before Bind throws
        /// NullReferenceException.
        /// </summary>
        public virtual bool ShouldUseCaption
        {
            get
            {
                return this.ShouldUseCaptionProperty.Value;
            }
            set
            {
                this.ShouldUseCaptionProperty.Value = value;
            }
        }
        
        public virtual ModelCollection<BaseIllustItemViewModel> IllustItemCollection
        {
            get
            {
                return this._IllustItemCollection;
            }
            set
            {
                this._IllustItemCollection = value;
            }
        }
        
        public virtual Signal<LoadIllustItemsCommand> LoadIllustItems
        {
            get
            {
                return this._LoadIllustItems;
            }
            set
            {
                this._LoadIllustItems = value;
            }
        }
        
        public virtual Signal<ResetIllustItemsCommand> ResetIllustItems
        {
            get
            {
                return this._ResetIllustItems;
            }
            set
            {
                this._ResetIllustItems = value;
            }
        }
        
        public virtual Signal<UnlockIllustCommand> UnlockIllust
        {
            get
            {
                return this._UnlockIllust;
            }
            set
            {
                this._UnlockIllust = value;
            }
        }
        
        public virtual Signal<UnlockAllPurchasedIllustsCommand> UnlockAllPurchasedIllusts
        {
            get
            {
                return this._UnlockAllPurchasedIllusts;
            }
            set
            {
                this._UnlockAllPurchasedIllusts = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Each signal gets this view model as its owner. The signal is assigned through the
            // virtual setter, so a subscription made to an earlier signal object does not carry
            // over to this one.
            this.LoadIllustItems = new Signal<LoadIllustItemsCommand>(this);
            this.ResetIllustItems = new Signal<ResetIllustItemsCommand>(this);
            this.UnlockIllust = new Signal<UnlockIllustCommand>(this);
            this.UnlockAllPurchasedIllusts = new Signal<UnlockAllPurchasedIllustsCommand>(this);
            // This name is what bindings see. It also matches the key "ShouldUseCaption" used in
            // Read and Write.
            this._ShouldUseCaptionProperty = new P<bool>(this, "ShouldUseCaption");
            this._IllustItemCollection = new ModelCollection<BaseIllustItemViewModel>(this, "IllustItemCollection");
        }
        
        public virtual void ExecuteLoadIllustItems()
        {
            // A new command object is built on every call, so the parameterless commands carry
            // nothing over from earlier calls.
            this.LoadIllustItems.OnNext(new LoadIllustItemsCommand());
        }
        
        public virtual void ExecuteResetIllustItems()
        {
            this.ResetIllustItems.OnNext(new ResetIllustItemsCommand());
        }
        
        /// <summary>
        /// Unlike the other Execute methods, this one takes its command from the caller and passes
        /// that same instance to subscribers. The caller fills in whatever the command carries.
        /// </summary>
        public virtual void Execute(UnlockIllustCommand argument)
        {
            this.UnlockIllust.OnNext(argument);
        }
        
        public virtual void ExecuteUnlockAllPurchasedIllusts()
        {
            this.UnlockAllPurchasedIllusts.OnNext(new UnlockAllPurchasedIllustsCommand());
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // The caption flag is read on every call, deep or shallow, and must use the same key
            // as Write.
            this.ShouldUseCaption = stream.DeserializeBool("ShouldUseCaption");
            if (stream.DeepSerialize)
            {
                // Clearing first makes a deep read replace the items instead of appending to them.
                this.IllustItemCollection.Clear();
                this.IllustItemCollection.AddRange(stream.DeserializeObjectArray<BaseIllustItemViewModel>("IllustItemCollection"));
            }
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            // Written unconditionally, which matches the unconditional read in Read. The item list
            // is written only when DeepSerialize is true.
            stream.SerializeBool("ShouldUseCaption", this.ShouldUseCaption);
            if (stream.DeepSerialize)
            {
                stream.SerializeArray("IllustItemCollection", this.IllustItemCollection);
            }
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType typeof(void) marks commands that take no argument. UnlockIllust is
            // listed with its command type because its Execute method takes one.
            list.Add(new ViewModelCommandInfo("LoadIllustItems", this.LoadIllustItems) {
                        ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("ResetIllustItems", this.ResetIllustItems) {
                        ParameterType = typeof(void)});
            list.Add(new ViewModelCommandInfo("UnlockIllust", this.UnlockIllust) {
                        ParameterType = typeof(UnlockIllustCommand)});
            list.Add(new ViewModelCommandInfo("UnlockAllPurchasedIllusts", this.UnlockAllPurchasedIllusts) {
                        ParameterType = typeof(void)});
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._ShouldUseCaptionProperty, false, false, false, false));
            // The collection is registered with its first two flags set. The plain caption flag
            // above has all four flags cleared.
            list.Add(new ViewModelPropertyInfo(this._IllustItemCollection, true, true, false, false));
        }
    }
    
    public class BaseIllustGalleryUIViewModel : BaseIllustGalleryUIViewModelBase
    {
        
        public BaseIllustGalleryUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

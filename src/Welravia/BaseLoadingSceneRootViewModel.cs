/*
 * Holds loading-screen state as two observable properties, Progress and IsLevelLoaded, with plain
 * float and bool accessors over them. The property holders are created only in Bind, so the
 * accessors assume Bind has run. Read and Write store both values under the keys "Progress" and
 * "IsLevelLoaded", and FillProperties registers both holders for the framework.
 */
using uFrame.Kernel;
using System;
using uFrame.MVVM.ViewModels;
using System.Collections.Generic;
namespace Welravia
{ 
    public class BaseLoadingSceneRootViewModelBase : uFrame.MVVM.ViewModels.ViewModel 
    {
        
        private P<float> _ProgressProperty;
        
        private P<bool> _IsLevelLoadedProperty;

        public BaseLoadingSceneRootViewModelBase (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual P<float> ProgressProperty
        {
            get
            {
                return _ProgressProperty;
            }
			set
			{
				_ProgressProperty = value;
				
			}
        }
        
        public virtual P<bool> IsLevelLoadedProperty
        {
            get
            {
                return _IsLevelLoadedProperty;
            }
			set
			{
				_IsLevelLoadedProperty = value;
				
			}
        }

        /// <summary>
        /// Reads and writes go through ProgressProperty.Value, so a set notifies subscribers of
        /// that holder.
        /// </summary>
        public virtual float Progress
        {
            get
            {
                return ProgressProperty.Value;
            }
            set
            {
                this.ProgressProperty.Value = value;
            }
        }
        
        public virtual bool IsLevelLoaded
        {
            get
            {
                return IsLevelLoadedProperty.Value;
            }
            set
            {
                this.IsLevelLoadedProperty.Value = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // Bind replaces the holders with new ones, so subscriptions made to earlier holders
            // are not carried over.
            this._ProgressProperty = new P<float>(this, "Progress");
            this._IsLevelLoadedProperty = new P<bool>(this, "IsLevelLoaded");
        }

        /// <summary>
        /// The base state is read before these two keys, in the same order Write stores them.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            this.Progress = stream.DeserializeFloat("Progress");
            this.IsLevelLoaded = stream.DeserializeBool("IsLevelLoaded");
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeFloat("Progress", this.Progress);
            stream.SerializeBool("IsLevelLoaded", this.IsLevelLoaded);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(_ProgressProperty, false,false,false,false));
            list.Add(new ViewModelPropertyInfo(_IsLevelLoadedProperty, false,false,false,false));
        }
    }

    public class BaseLoadingSceneRootViewModel : BaseLoadingSceneRootViewModelBase 
    {
        
        
        public BaseLoadingSceneRootViewModel (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}

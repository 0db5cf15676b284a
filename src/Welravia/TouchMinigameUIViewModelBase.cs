/*
 * Touch minigame view-model base that adds one observable int, MinigameNumber, to
 * BasePopupUIViewModel. Bind creates its backing P<int>, and the MinigameNumber accessor, Read,
 * Write and FillProperties all use that instance, so Bind must run first.
 */
using System.Collections.Generic;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
    public class TouchMinigameUIViewModelBase : BasePopupUIViewModel
    {
        private P<int> _MinigameNumberProperty;

        public TouchMinigameUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public virtual P<int> MinigameNumberProperty
        {
            get
            {
                return _MinigameNumberProperty;
            }
            set
            {
                _MinigameNumberProperty = value;
            }
        }

        /// <summary>
        /// Reads and writes go through MinigameNumberProperty.Value. Before Bind the property is
        /// null, so either access throws NullReferenceException.
        /// </summary>
        public virtual int MinigameNumber
        {
            get
            {
                return this.MinigameNumberProperty.Value;
            }
            set
            {
                this.MinigameNumberProperty.Value = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // Each call makes a new P<int>, so anything holding the previous instance no longer
            // sees later values.
            this._MinigameNumberProperty = new P<int>(this, "MinigameNumber");
        }

        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // The key must match the one in Write: writing MinigameNumber 3 stores 3 under
            // "MinigameNumber", and Read sets it back to 3.
            this.MinigameNumber = stream.DeserializeInt("MinigameNumber");
        }

        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeInt("MinigameNumber", this.MinigameNumber);
        }

        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }

        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._MinigameNumberProperty, false, false, false, false));
        }
    }
}

/*
 * Holds timeline state for a popup view model: a quest name string and two string-keyed
 * dictionaries, each wrapped in a P property, plus a RunTimeShift command signal. Bind must run
 * before the plain accessors are used, because it creates the P and Signal instances they
 * dereference. Read and Write persist only CurPlayerIndicatorQuestMainName. FillCommands and
 * FillProperties add the signal and the three properties to the lists they are given.
 */
using System;
using System.Collections.Generic;
using UniRx;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using Welravia;namespace Welravia
{
    public class TimelineUIViewModelBase : BasePopupUIViewModel
    {
        /// <summary>
        /// Null until Bind assigns it. CurPlayerIndicatorQuestMainName reads and writes through its
        /// Value.
        /// </summary>
        P<string> _CurPlayerIndicatorQuestMainNameProperty;

        P<Dictionary<String,ChapterNode>> _ChapterNodeDictProperty;

        P<Dictionary<String,QuestNode>> _QuestNodeDictProperty;

        Signal<RunTimeShiftCommand> _RunTimeShift;

        public TimelineUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        /// <summary>
        /// The setter replaces the P instance. Subscriptions made on the old instance stay with
        /// that old object.
        /// </summary>
        public virtual P<string> CurPlayerIndicatorQuestMainNameProperty
        {
            get
            {
                return _CurPlayerIndicatorQuestMainNameProperty;
            }
            set
            {
                _CurPlayerIndicatorQuestMainNameProperty = value;
            }
        }

        public virtual P<Dictionary<String,ChapterNode>> ChapterNodeDictProperty
        {
            get
            {
                return _ChapterNodeDictProperty;
            }
            set
            {
                _ChapterNodeDictProperty = value;
            }
        }

        public virtual P<Dictionary<String,QuestNode>> QuestNodeDictProperty
        {
            get
            {
                return _QuestNodeDictProperty;
            }
            set
            {
                _QuestNodeDictProperty = value;
            }
        }

        /// <summary>
        /// Reading or writing this before Bind throws NullReferenceException, because the backing P
        /// is still null.
        /// </summary>
        public virtual string CurPlayerIndicatorQuestMainName
        {
            get
            {
                return CurPlayerIndicatorQuestMainNameProperty.Value;
            }
            set
            {
                CurPlayerIndicatorQuestMainNameProperty.Value = value;
            }
        }

        public virtual Dictionary<String,ChapterNode> ChapterNodeDict
        {
            get
            {
                return ChapterNodeDictProperty.Value;
            }
            set
            {
                ChapterNodeDictProperty.Value = value;
            }
        }

        public virtual Dictionary<String,QuestNode> QuestNodeDict
        {
            get
            {
                return QuestNodeDictProperty.Value;
            }
            set
            {
                QuestNodeDictProperty.Value = value;
            }
        }

        public virtual Signal<RunTimeShiftCommand> RunTimeShift
        {
            get
            {
                return _RunTimeShift;
            }
            set
            {
                _RunTimeShift = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // base.Bind runs first, and then the signal and the three properties are created. Each
            // P gets this view model and a name matching its plain accessor.
            RunTimeShift = new Signal<RunTimeShiftCommand>(this);
            _CurPlayerIndicatorQuestMainNameProperty = new P<string>(this, "CurPlayerIndicatorQuestMainName");
            _ChapterNodeDictProperty = new P<Dictionary<String,ChapterNode>>(this, "ChapterNodeDict");
            _QuestNodeDictProperty = new P<Dictionary<String,QuestNode>>(this, "QuestNodeDict");
        }

        /// <summary>
        /// Pushes the command straight to RunTimeShift and leaves its Sender as the caller set it.
        /// </summary>
        public virtual void Execute(RunTimeShiftCommand argument)
        {
            RunTimeShift.OnNext(argument);
        }

        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Only the string is read back. The two dictionaries keep whatever values they already
            // had.
            CurPlayerIndicatorQuestMainName = stream.DeserializeString("CurPlayerIndicatorQuestMainName");
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeString("CurPlayerIndicatorQuestMainName", CurPlayerIndicatorQuestMainName);
        }

        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType records that RunTimeShift carries a RunTimeShiftCommand.
            list.Add(new ViewModelCommandInfo("RunTimeShift", RunTimeShift) {ParameterType = typeof(RunTimeShiftCommand)});
        }

        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The backing fields are added directly, so calling this before Bind adds entries
            // wrapping null.
            list.Add(new ViewModelPropertyInfo(_CurPlayerIndicatorQuestMainNameProperty, false,false,false,false));
            list.Add(new ViewModelPropertyInfo(_ChapterNodeDictProperty, false,false,false,false));
            list.Add(new ViewModelPropertyInfo(_QuestNodeDictProperty, false,false,false,false));
        }
    }

}

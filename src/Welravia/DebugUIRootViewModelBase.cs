/*
 * Root view model of the debug UI. It holds a collection of BaseDebugUIViewModel panels and seven
 * parameterless selection signals. Bind creates the signals and the collection. Each Execute
 * method pushes a new command instance through its signal, so Bind must run before any Execute
 * call and before FillCommands or FillProperties read the fields. Serialization covers only the
 * panel collection, and only on deep streams.
 */
using System.Collections.Generic;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;

namespace Welravia
{
    public class DebugUIRootViewModelBase : ViewModel
    {
        /// <summary>
        /// Backing list of debug panels. Bind creates it with the name "Collections", which is the
        /// same key that Read and Write use.
        /// </summary>
        private ModelCollection<BaseDebugUIViewModel> _Collections;
        
        private Signal<SelectLuaConsoleCommand> _SelectLuaConsole;
        
        private Signal<SelectSequenceConsoleCommand> _SelectSequenceConsole;
        
        private Signal<SelectConvenienceCommand> _SelectConvenience;
        
        private Signal<SelectDashBoardCommand> _SelectDashBoard;
        
        private Signal<SelectDataCommand> _SelectData;
        
        private Signal<SelectDialogueCommand> _SelectDialogue;
        
        private Signal<SelectLevelSelectionCommand> _SelectLevelSelection;
        
        public DebugUIRootViewModelBase(IEventAggregator aggregator) : base(aggregator) { }
        
        /// <summary>
        /// The setter replaces the collection object itself. Bind assigns the field directly, so it
        /// bypasses any override of this property.
        /// </summary>
        public virtual ModelCollection<BaseDebugUIViewModel> Collections
        {
            get { return _Collections; }
            set { _Collections = value; }
        }
        
        public virtual Signal<SelectLuaConsoleCommand> SelectLuaConsole
        {
            get { return _SelectLuaConsole; }
            set { _SelectLuaConsole = value; }
        }
        
        public virtual Signal<SelectSequenceConsoleCommand> SelectSequenceConsole
        {
            get { return _SelectSequenceConsole; }
            set { _SelectSequenceConsole = value; }
        }
        
        public virtual Signal<SelectConvenienceCommand> SelectConvenience
        {
            get { return _SelectConvenience; }
            set { _SelectConvenience = value; }
        }
        
        public virtual Signal<SelectDashBoardCommand> SelectDashBoard
        {
            get { return _SelectDashBoard; }
            set { _SelectDashBoard = value; }
        }
        
        public virtual Signal<SelectDataCommand> SelectData
        {
            get { return _SelectData; }
            set { _SelectData = value; }
        }
        
        public virtual Signal<SelectDialogueCommand> SelectDialogue
        {
            get { return _SelectDialogue; }
            set { _SelectDialogue = value; }
        }
        
        public virtual Signal<SelectLevelSelectionCommand> SelectLevelSelection
        {
            get { return _SelectLevelSelection; }
            set { _SelectLevelSelection = value; }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Each signal is given this view model as its owner. The Execute methods and
            // FillCommands dereference these signals, so they throw a NullReferenceException if
            // called before Bind.
            this.SelectLuaConsole = new Signal<SelectLuaConsoleCommand>(this);
            this.SelectSequenceConsole = new Signal<SelectSequenceConsoleCommand>(this);
            this.SelectConvenience = new Signal<SelectConvenienceCommand>(this);
            this.SelectDashBoard = new Signal<SelectDashBoardCommand>(this);
            this.SelectData = new Signal<SelectDataCommand>(this);
            this.SelectDialogue = new Signal<SelectDialogueCommand>(this);
            this.SelectLevelSelection = new Signal<SelectLevelSelectionCommand>(this);
            // Created after base.Bind, so a deep Read before Bind would hit a null collection at
            // Clear.
            this._Collections = new ModelCollection<BaseDebugUIViewModel>(this, "Collections");
        }
        
        /// <summary>
        /// Sends a new, field-less SelectLuaConsoleCommand; the six Execute methods below follow
        /// the same pattern for their own signals.
        /// </summary>
        public virtual void ExecuteSelectLuaConsole()
        {
            this.SelectLuaConsole.OnNext(new SelectLuaConsoleCommand());
        }
        
        public virtual void ExecuteSelectSequenceConsole()
        {
            this.SelectSequenceConsole.OnNext(new SelectSequenceConsoleCommand());
        }
        
        public virtual void ExecuteSelectConvenience()
        {
            this.SelectConvenience.OnNext(new SelectConvenienceCommand());
        }
        
        public virtual void ExecuteSelectDashBoard()
        {
            this.SelectDashBoard.OnNext(new SelectDashBoardCommand());
        }
        
        public virtual void ExecuteSelectData()
        {
            this.SelectData.OnNext(new SelectDataCommand());
        }
        
        public virtual void ExecuteSelectDialogue()
        {
            this.SelectDialogue.OnNext(new SelectDialogueCommand());
        }
        
        public virtual void ExecuteSelectLevelSelection()
        {
            this.SelectLevelSelection.OnNext(new SelectLevelSelectionCommand());
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // Shallow streams skip the collection entirely and leave the current panels untouched.
            if (stream.DeepSerialize)
            {
                // Clearing first makes the result replace the list rather than append to it; for
                // example, two saved panels read over three current ones leave exactly two.
                this.Collections.Clear();
                this.Collections.AddRange(stream.DeserializeObjectArray<BaseDebugUIViewModel>("Collections"));
            }
        }
        
        /// <summary>
        /// Mirrors Read: the parent writes first, then, on deep streams only, the panels are
        /// written under the key "Collections". The two methods must keep the same order and key.
        /// </summary>
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            if (stream.DeepSerialize)
            {
                stream.SerializeArray<BaseDebugUIViewModel>("Collections", this.Collections);
            }
        }
        
        /// <summary>
        /// Registers the seven signals under their names with a void parameter type, after whatever
        /// the parent registers.
        /// </summary>
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("SelectLuaConsole", this.SelectLuaConsole) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("SelectSequenceConsole", this.SelectSequenceConsole) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("SelectConvenience", this.SelectConvenience) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("SelectDashBoard", this.SelectDashBoard) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("SelectData", this.SelectData) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("SelectDialogue", this.SelectDialogue) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("SelectLevelSelection", this.SelectLevelSelection) { ParameterType = typeof(void) });
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Lists the panel collection as a property of this view model; calling this before
            // Bind would register a null field.
            list.Add(new ViewModelPropertyInfo(this._Collections, true, true, false, false));
        }
    }
}

/*
 * Base system service that connects nine data reset, save and load messages (eight commands and
 * one ResetGDEDataEvent) to virtual handlers that do nothing. A subclass overrides the handlers it
 * needs. The subscriptions exist only after Setup has run, and none of them is disposed here.
 */
using System;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;


namespace Welravia
{
    public class GameDataServiceBase : uFrame.Kernel.SystemServiceMonoBehavior
    {
        /// <summary>
        /// base.Setup runs first, and then each message type is subscribed to its own handler.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            this.OnEvent<ResetGameDataCommand>().Subscribe(this.ResetGameDataCommandHandler);
            this.OnEvent<ResetGDEDataEvent>().Subscribe(this.ResetGDEDataEventHandler);
            this.OnEvent<SaveGameDataCommand>().Subscribe(this.SaveGameDataCommandHandler);
            this.OnEvent<ResetGDEDataCommand>().Subscribe(this.ResetGDEDataCommandHandler);
            this.OnEvent<LoadGameDataCommand>().Subscribe(this.LoadGameDataCommandHandler);
            this.OnEvent<LoadGDEDataCommand>().Subscribe(this.LoadGDEDataCommandHandler);
            this.OnEvent<LoadAllDataCommand>().Subscribe(this.LoadAllDataCommandHandler);
            this.OnEvent<ResetAllDataCommand>().Subscribe(this.ResetAllDataCommandHandler);
            this.OnEvent<SaveAllDataCommand>().Subscribe(this.SaveAllDataCommandHandler);
        }
        /// <summary>
        /// Each handler is empty, so a message that is not overridden is received and ignored.
        /// </summary>
        public virtual void ResetGameDataCommandHandler(ResetGameDataCommand data)
        {
        }
        public virtual void ResetGDEDataEventHandler(ResetGDEDataEvent data)
        {
        }
        public virtual void SaveGameDataCommandHandler(SaveGameDataCommand data)
        {
        }
        public virtual void ResetGDEDataCommandHandler(ResetGDEDataCommand data)
        {
        }
        public virtual void LoadGameDataCommandHandler(LoadGameDataCommand data)
        {
        }
        public virtual void LoadGDEDataCommandHandler(LoadGDEDataCommand data)
        {
        }
        public virtual void LoadAllDataCommandHandler(LoadAllDataCommand data)
        {
        }
        public virtual void ResetAllDataCommandHandler(ResetAllDataCommand data)
        {
        }
        public virtual void SaveAllDataCommandHandler(SaveAllDataCommand data)
        {
        }
    }
}

/*
 * Routes six sound commands from the event system to virtual handlers that do nothing here, so a
 * subclass supplies the actual behavior by overriding them.
 */
using System;
using UniRx;
using uFrame.Kernel;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM;
using uFrame.IOC;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Welravia
{
    public class GameSoundServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            // Each subscription calls the handler through the instance, so an override in a
            // subclass receives the command without changing this list.
            this.OnEvent<PlayEffectSoundCommand>().Subscribe(PlayEffectSoundCommandHandler);
            this.OnEvent<PlayUIEffectSoundCommand>().Subscribe(PlayUIEffectSoundCommandHandler);
            this.OnEvent<ClearMusicCommand>().Subscribe(ClearMusicCommandHandler);
            this.OnEvent<ClearAllMusicCommand>().Subscribe(ClearAllMusicCommandHandler);
            this.OnEvent<SetVolumeCommand>().Subscribe(SetVolumeCommandHandler);
            this.OnEvent<SetMusicCommand>().Subscribe(SetMusicCommandHandler);
        }
        /// <summary>
        /// Empty by default; until a subclass overrides it, effect sound commands have no effect.
        /// </summary>
        public virtual void PlayEffectSoundCommandHandler(PlayEffectSoundCommand data)
        {
        }
        public virtual void PlayUIEffectSoundCommandHandler(PlayUIEffectSoundCommand data)
        {
        }
        public virtual void ClearMusicCommandHandler(ClearMusicCommand data)
        {
        }
        public virtual void ClearAllMusicCommandHandler(ClearAllMusicCommand data)
        {
        }
        public virtual void SetVolumeCommandHandler(SetVolumeCommand data)
        {
        }
        public virtual void SetMusicCommandHandler(SetMusicCommand data)
        {
        }

    }
}

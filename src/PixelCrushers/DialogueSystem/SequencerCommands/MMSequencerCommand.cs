/*
 * Base class for sequencer commands that use the uFrame event aggregator. OnEvent and Publish
 * forward to uFrameKernel.EventAggregator. The disposable container is created lazily and disposed
 * when the command is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands{
    public class MMSequencerCommand : SequencerCommand, IDisposableContainer
    {
        protected CompositeDisposable _disposer;
        CompositeDisposable IDisposableContainer.Disposer
        {
            // Created on first access, so OnDestroy disposes only if something asked for the
            // container.
            get { return _disposer ?? (_disposer = new CompositeDisposable()); }
            set { _disposer = value; }
        }

        protected virtual void OnDestroy()
        {
            if (_disposer != null)
            {
                _disposer.Dispose();
            }
        }

        protected IEventAggregator EventAggregator
        {
            get { return uFrameKernel.EventAggregator; }
        }

        public IObservable<TEvent> OnEvent<TEvent>()
        {
            return EventAggregator.GetEvent<TEvent>();
        }

        public void Publish<TEvent>(TEvent eventMessage)
        {
            EventAggregator.Publish<TEvent>(eventMessage);
        }
    }
}

/*
 * Supplies the quest manager's computed IsOnQuest: it is true exactly when a current quest info is
 * set, and is recomputed whenever CurQuestInfo changes.
 */
using uFrame.MVVM.Attributes;
using DG.Tweening;
using UniRx;
using UnityEngine;
using GameDataEditor;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
	public class QuestManagerViewModel : QuestManagerViewModelBase {

        public QuestManagerViewModel(IEventAggregator aggregator) : 
                base(aggregator) {
        }

        public override bool ComputeIsOnQuest()
        {
            return !(CurQuestInfo == null);
        }
    }
}

/*
 * A startup task that asks the container to fill its five [Dependency] fields, which makes each of
 * those services resolve during this step, and then reports completion.
 */
using DraviBex.SharedLogicClient;
using DraviBex.QualitySwitcher;
using SharedLogicBase.Sources;
using DraviBex.ServerClientUtils;
using DraviBex.TaskQueueLib;
using DraviBex.Utils;
using DraviBex.PremiumShop;
using UnityDI;
using UnityEngine;

namespace ModernWarplanes
{
    public class TaskInitScene : Task
    {
        [Dependency]
        CommandProcessorEventHandler _commandProcessorEventHandler;

        [Dependency]
        QualitySettingsManager _qualitySettingsManager;

        [Dependency]
        SharedTime _sharedTime;

        [Dependency]
        IngameEventController _ingameEventController;

        [Dependency]
        Purchaser _purchaser;

        public override void Run()
        {
            ContainerHolder.Container.BuildUp(this);           
            OnComplete(this);
        }
    }
}

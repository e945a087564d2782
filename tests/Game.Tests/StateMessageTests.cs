/*
 * Queues state messages on LegionStateMachine, each tagged with a LegionState. The menu's message
 * box must show a message only in its tagged state, and only once, after the scene change that
 * reaches that state. Opening and closing settings gives the menu its turn to show pending
 * messages. The box's visibility and texts are read from the Canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The state machine's messages between a battle and the menu.
    /// </summary>
    public class StateMessageTests : GameHost
    {
        private const string Kicked = "Вы автоматически завершаете бой из-за отсутствия каких-либо действий с вашей стороны";
        private const string MessageText = "Canvas/MessageBox/Root/Message/Text";

        /// <summary>
        /// Looked up on every use because scene loads can replace objects; the single-instance
        /// check after leaving a battle relies on this.
        /// </summary>
        private static LegionStateMachine StateMachine => Object.FindObjectOfType<LegionStateMachine>();

        /// <summary>
        /// Uses activeInHierarchy, so the message counts as hidden when any parent is inactive.
        /// </summary>
        private static bool MessageShown() => GameObject.Find("Canvas").transform.Find("MessageBox/Root/Message").gameObject.activeInHierarchy;

        [Fact]
        public void AKickNoticeLeftInABattleForTheMenuIsShownThereOnce()
        {
            EnterBattle();
            Assert.Equal(LegionState.IN_CONTRACT, StateMachine.GetCurrentState());
            // Queued while IN_CONTRACT but tagged IN_LODOUT, so it waits for the menu state.
            StateMachine.AddStateMessage(LegionStateMessageType.KICKED_BY_ACTION_TIME_OUT, LegionState.IN_LODOUT);

            Run("key Escape", "click Hud/ExitBox/Box/Accept", "frames 120");
            Assert.Single(Object.FindObjectsOfType<LegionStateMachine>());
            Assert.Equal(LegionState.IN_LODOUT, StateMachine.GetCurrentState());
            // Opening and closing settings lets the menu show the pending message, and 90 frames
            // give it time to appear.
            Run("click Canvas/MainPanel/Settings", "key Escape", "frames 90");
            Assert.True(MessageShown());
            Assert.Equal(Kicked, Shown(MessageText));

            Run("click Canvas/MessageBox/Root/Message/Ok", "click Canvas/MainPanel/Settings", "key Escape", "frames 2");
            Assert.False(MessageShown());
        }

        [Fact]
        public void AKickNoticeLeftForTheMenuIsShownWhenTheMenuLoadsAgain()
        {
            Run("frames 3");
            StateMachine.AddStateMessage(LegionStateMessageType.KICKED_BY_ACTION_TIME_OUT);
            Engine.LoadScene("Loduot");
            Run("frames 2");
            Assert.True(MessageShown());
            Assert.Equal("Превышен лимит ожидания действий", Shown("Canvas/MessageBox/Root/Message/Header"));
        }

        [Fact]
        public void AMessageIsShownOnlyInTheStateItIsTaggedWithTheCurrentOneByDefault()
        {
            Run("frames 3");
            // The first message is tagged IN_CONTRACT, and the second, with no state, takes the
            // current menu state. Only the menu one is shown and dismissed; the battle one is
            // still pending when the training scene is entered.
            StateMachine.AddStateMessage(LegionStateMessageType.KICKED_BY_ACTION_TIME_OUT, LegionState.IN_CONTRACT);
            StateMachine.AddStateMessage(LegionStateMessageType.KICKED_BY_ACTION_TIME_OUT);

            Run("click Canvas/MainPanel/Settings", "key Escape", "frames 2");
            Assert.True(MessageShown());
            Run("click Canvas/MessageBox/Root/Message/Ok", "click Canvas/MainPanel/Settings", "key Escape", "frames 2");
            Assert.False(MessageShown());
            Assert.Null(StateMachine.HasMessageOnCurrentState(LegionStateMessageType.KICKED_BY_ACTION_TIME_OUT));

            Engine.LoadScene("01_Training");
            Run("frames 1");
            Assert.NotNull(StateMachine.HasMessageOnCurrentState(LegionStateMessageType.KICKED_BY_ACTION_TIME_OUT));
        }
    }
}

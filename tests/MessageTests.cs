/*
 * Checks the message and narrative panels. Lines are raised through EventManager or by entering an
 * NPC or Narrative trigger, the engine's clock is advanced, and the handler's text and panel are
 * read.
 */
using Assets.Scripts;
using Assets.Scripts.Events;
using Assets.Scripts.NPCs;
using Assets.Scripts.UI;
using UnityEngine;
using Xunit;

public class MessageTests : GameTest
{
    [Fact]
    public void AnNpcsNameShowsForItsTimeAndTheNextMessageWaitsItsTurn()
    {
        var player = NewGame();
        var handler = Find<MessageHandler>();
        Enter(Find<NPC>(), player);
        // The queued line asks for 2 seconds. It waits while the NPC's name is shown, so it is
        // still hidden at 6.9 s and shown by 7.1 s. It then lasts until 9.2 s, when the panel is
        // closed.
        EventManager.Instance.SayMessage(this, new MessageEventArgs("Later", null, 2));
        Engine.Run(6.9f);
        Assert.Equal("Granny", handler.MessageText.text);
        Engine.Run(0.2f);
        Assert.Equal("Later", handler.MessageText.text);
        Engine.Run(2.1f);
        Assert.False(handler.MessagePanel.activeSelf);
    }

    [Fact]
    public void AMessageShowsItsAvatarTakesTheDefaultTimeForNoneAndWaitsWhilePaused()
    {
        NewGame();
        var handler = Find<MessageHandler>();
        var face = new Sprite();
        // A time of 0 takes the default of 5 seconds: the panel is up at 4.9 s and closed by 5.1
        // s. The 10 s with the time scale at 0 do not count toward it.
        EventManager.Instance.SayMessage(this, new MessageEventArgs("Hi", face, 0));
        Assert.Same(face, handler.AvatarImage.sprite);
        Time.timeScale = 0;
        Engine.Run(10);
        Time.timeScale = 1;
        Engine.Run(4.9f);
        Assert.True(handler.MessagePanel.activeSelf);
        Engine.Run(0.2f);
        Assert.False(handler.MessagePanel.activeSelf);
    }

    [Fact]
    public void ANarrativeTriggerShowsItsLine()
    {
        var player = NewGame();
        var handler = Find<NarrativeHandler>();
        Enter(Find<Narrative>(), player);
        Assert.Equal("Once upon a time there was a cherry girl who felt broken inside.", handler.MessageText.text);
        Engine.Run(7.1f);
        Assert.False(handler.MessagePanel.activeSelf);
    }

    [Fact]
    public void NarrativeLinesQueueInOrderAndTakeTenSecondsByDefault()
    {
        var player = NewGame();
        var handler = Find<NarrativeHandler>();
        var trigger = Find<Narrative>();
        // A time of 0 on a narrative line takes 10 seconds. The trigger's line queues behind it
        // and shows at 10.1 s as an empty text, with the panel still open.
        EventManager.Instance.SayNarative(this, new MessageEventArgs("First", null, 0));
        trigger.NarrativeNr = 7;
        Enter(trigger, player);
        Engine.Run(9.9f);
        Assert.Equal("First", handler.MessageText.text);
        Engine.Run(0.2f);
        Assert.Equal("", handler.MessageText.text);
        Assert.True(handler.MessagePanel.activeSelf);
    }
}

using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class MenuTests
{
    [Fact]
    public void HelpPagesOpenTurnAndClose()
    {
        Game game = Play.New();
        Assert.Equal("clicked HelpButton", game.Run("click HelpButton"));
        Assert.True(Play.Active("Help1"));
        game.Run("click NextHelp");
        Assert.False(Play.Active("Help1"));
        Assert.True(Play.Active("Help2"));
        game.Run("click CloseHelp");
        Assert.False(Play.Active("Help2"));
        Assert.Equal("NextHelp is not on screen", game.Run("click NextHelp"));
    }

    [Fact]
    public void SwapShowsOneUpgradePanelAtATime()
    {
        Game game = Play.New();
        Assert.Contains("Coin upgrades", game.Show("Canvas5"));
        Assert.DoesNotContain("Stardust upgrades", game.Show("Canvas5"));
        game.Run("click SwapButton");
        Assert.Contains("Stardust upgrades", game.Show("Canvas5"));
        Assert.DoesNotContain("Coin upgrades", game.Show("Canvas5"));
        game.Run("click SwapButton");
        Assert.Contains("Coin upgrades", game.Show("Canvas5"));
    }

    [Fact]
    public void MaterialFactoryCachesUntilDisposed()
    {
        Shader.Register("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        factory.Dispose();
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Throws<System.ArgumentException>(() => factory.Get("Hidden/Missing"));
    }
}

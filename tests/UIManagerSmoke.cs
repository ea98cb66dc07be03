using UnityEngine;
using Xunit;
public class UIManagerSmoke : GameTest
{
    [Fact]
    public void RootLoads()
    {
        Object.Instantiate(Resources.Load("UI/UIRoot"));
        EngineHost.Frame();
        Assert.NotNull(UIManager.Instance);
        Assert.NotNull(UIManager.Instance.m_RootWindow);
        Assert.False(UIManager.Instance.Root_FPS.activeSelf);
    }
}

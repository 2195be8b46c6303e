using Xunit;

public class JobTests : Play
{
    [Fact]
    public void RunStartsOnFirstTouch()
    {
        StartRun();
        Assert.Equal(SkateMoveState.Ascending, Scene.Skate.skateMoveState);
    }
}

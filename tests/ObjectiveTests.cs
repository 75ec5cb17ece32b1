using UnityEngine;
using Xunit;

public class ObjectiveTests : Scene
{
    [Fact]
    public void ALoadedLevelCountsCrushPilesFromZero()
    {
        excavatorCrushOperation.pilesCollisionCount = 4;
        EngineHost.AddScene(3, "Crush Level", () => new GameObject("Receiving Pile").AddComponent<excavatorCrushOperation>());
        Application.LoadLevel(3);
        EngineHost.Step();

        Assert.Equal(0f, excavatorCrushOperation.pilesCollisionCount);
    }
}

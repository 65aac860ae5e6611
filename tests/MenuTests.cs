using System.Linq;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    bool[] Open() => Enumerable.Range(1, 6).Select(i => Get<Button>("Canvas/LevelPanel/levelBtn" + i).interactable && !Obj($"Canvas/LevelPanel/levelBtn{i}/lock").activeSelf).ToArray();

    [Fact]
    public void M2_LevelLockFollowsTheSave()
    {
        Start(0);
        Assert.Equal(new[] { true, false, false, false, false, false }, Open());
        Start(0, "{\"curMaxLevel\":3}");
        Assert.Equal(new[] { true, true, true, false, false, false }, Open());
        Assert.True(Obj("Canvas/LevelPanel/levelBtn4/lock").activeSelf);
    }
}

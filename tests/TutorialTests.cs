// The first level's tutorial, from a fresh profile.
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TutorialLeadsTheHeroThroughBothKills()
    {
        Root root = Play.Level(0, 0);
        NewHelp help = NewHelp.instance;
        Vector2 first = RectTransformUtility.WorldToScreenPoint(Camera.main, root.EnemiesTras[0].position);
        // The finger sits over the first enemy: its local position equals that enemy's screen
        // point minus half the screen size, compared to two decimal places.
        Assert.Equal(first.x - Screen.width / 2f, help.ccfingerTransform.localPosition.x, 2);
        Assert.Equal(first.y - Screen.height / 2f, help.ccfingerTransform.localPosition.y, 2);

        // Presses on the ground do nothing until the tutorial is done.
        Host.Tap(new Vector3(3, 0, -12));
        Host.Run(0.5f);
        Assert.Equal(new Vector3(0, 0, -12), root.ccPlayerTransform.position);

        // Pressing the image hides the finger, then the tutorial step reaches 1 within three
        // seconds and 2 within eight, when the finger shows again.
        Assert.True(Host.Press("CanClickImage"));
        Assert.False(help.ccfinger.activeSelf);
        Assert.True(Play.Until(() => UserData.GetIsNewHelp() == 1, 3));
        Assert.True(Play.Until(() => UserData.GetIsNewHelp() == 2, 8));
        Assert.True(help.ccfinger.activeSelf);
        Vector2 second = RectTransformUtility.WorldToScreenPoint(Camera.main, NewHelp.secondPos);
        Assert.Equal(second.y - Screen.height / 2f, help.ccfingerTransform.localPosition.y, 2);
        // Only the vertical offset is checked for the second point, which must lie within 0.1
        // units of the first enemy.
        Assert.True(Vector3.Distance(NewHelp.secondPos, root.EnemiesTras[0].position) < 0.1f);

        Host.Run(2);
        Assert.True(Host.Press("CanClickImage"));
        Assert.Equal(3, UserData.GetIsNewHelp());
        Assert.True(Play.Until(() => UserData.GetIsNewHelp() == 4, 4));
        Host.Frame();
        // The press sets step 3 at once; one frame after step 4 lets the helper's destruction take
        // effect, so its reference tests false.
        Assert.False(NewHelp.instance);
        Assert.Equal(5, root.player.bloodVolume);
        Assert.True(Play.Until(() => root.Enemies.Count == 0, 2));
        Assert.True(Root.IsPass);
    }
}

// A level starts, the hero moves, locks and kills, the markers follow, and the level is passed.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelStartsFromItsData()
    {
        Root root = Play.Level(1);
        SaveData data = API.GetData("LevelData/LevelData1002");

        // The hero's start position must equal the stored one exactly.
        Assert.Equal(API.Parse(data.playerOriginalPosition), root.ccPlayerTransform.position);
        Assert.Equal(3, root.Enemies.Count);
        Assert.Equal(3, root.UIEnemies.Count);
        for (int i = 0; i < 3; i++)
        {
            // Enemies are checked within 0.1 units rather than exactly; markers must carry the
            // same index as their enemy.
            Assert.True(Vector3.Distance(API.Parse(data.enemiesOrignalPosition[i]), root.EnemiesTras[i].position) < 0.1f);
            Assert.Equal(i, root.UIEnemies[i].Index);
        }
        Assert.Equal(Quaternion.Euler(0, 180, 0), root.EnemiesTras[2].rotation);
        Assert.Equal("0/3", root.ccGameEnemyText_Text.text);
        // Level 1002's three enemies start as patrol, patrol, idle, in list order.
        Assert.Equal(new[] { StateID.PatrolState, StateID.PatrolState, StateID.IdleState },
            root.Enemies.Select(e => e.fsm.CurrentStateID));
    }

    [Fact]
    public void PressOnGroundSendsTheHeroAlongAShownRoute()
    {
        Root root = Play.Level(1);
        var target = new Vector3(0, 0, -10);
        Transform arrow = root.ccjiantouTransform;
        // The target arrow stays hidden until a route has been shown.
        Assert.False(arrow.gameObject.activeInHierarchy);

        Host.Tap(target);
        // One frame after the tap the route line has at least two points, the arrow sits 0.1 above
        // the target laid flat by 90 degrees about x, and the hero plays the run animation.
        Host.Frame();
        Assert.True(root.ccLineRender.activeSelf);
        Assert.True(root.ccLineRender_LineRenderer.positionCount > 1);
        Assert.True(arrow.gameObject.activeInHierarchy);
        Assert.True(Vector3.Distance(new Vector3(0, 0.1f, -10), arrow.position) < 0.01f);
        Assert.Equal(Quaternion.Euler(90, 0, 0), arrow.rotation);
        Assert.True(root.ccPlayerAni_Animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerRun"));

        // The route hides once the hero is within a unit of the target and idle; half a second
        // later he has settled within 0.01, so the line ends before he fully arrives.
        Assert.True(Play.Until(() => !root.ccLineRender.activeSelf, 2));
        Assert.False(arrow.gameObject.activeInHierarchy);
        Assert.True(Vector3.Distance(root.ccPlayerTransform.position, target) <= 1);
        Assert.True(root.ccPlayerAni_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Host.Run(0.5f);
        Assert.True(Vector3.Distance(root.ccPlayerTransform.position, target) < 0.01f);
    }

    [Fact]
    public void PressOnAnEnemyLocksItAndTheHeroFollows()
    {
        Root root = Play.Level(1);
        Transform enemy = root.EnemiesTras[0];

        // Tapping an enemy locks it: it becomes the player's clicked transform and its third
        // marker, animated by LockAni, shows.
        Host.Tap(enemy.position);
        Transform lockMarker = root.UIEnemies[0].childs[2];
        Assert.True(lockMarker.gameObject.activeSelf);
        Assert.NotNull(lockMarker.GetComponent<LockAni>());
        Assert.Same(enemy, root.player.clickPTransform);

        Host.Run(0.45f);
        // The lock marker is over half opaque at 0.45 s and under half at 0.75 s, so it fades out.
        Assert.True(lockMarker.GetComponent<Image>().color.a > 0.5f);
        Host.Run(0.3f);
        Assert.True(lockMarker.GetComponent<Image>().color.a < 0.5f);
        Vector3 enemyThen = enemy.position;
        // The hero's agent is steered to the locked enemy's current position, within 0.2.
        Assert.True(Vector3.Distance(root.player.m_Agent.destination, enemyThen) < 0.2f);
    }

    [Fact]
    public void KillsPayGoldAndTheLastOnePassesTheLevel()
    {
        Root root = Play.Level(0);
        Vector3 first = root.EnemiesTras[0].position;

        Host.Tap(first);
        Assert.True(Play.Until(() => root.Enemies[0].IsDie, 2));
        // Each kill adds the level's CommonGoldReward to the static gold count.
        Assert.Equal(LevelTemplate.Tem(1001).CommonGoldReward, Root.getGoldNum);
        // The dead enemy leaves the lists within two seconds; the counter reads "1/2", one death
        // sign remains, and the survivor's transform and marker are re-indexed to 0.
        Assert.True(Play.Until(() => root.Enemies.Count == 1, 2));
        Assert.Equal("1/2", root.ccGameEnemyText_Text.text);
        Assert.Single(root.EnemyDieSign);
        Assert.Equal(0, root.EnemiesTras[0].GetSiblingIndex());
        Assert.Equal(0, root.UIEnemies[0].Index);

        // The wanderer walks up the corridor; the hero locks on and catches it from behind.
        Host.Tap(root.EnemiesTras[0].position);
        // The last kill doubles the gold, marks level 1001 passed, moves ConstantData.Index from 0
        // to 1, logs a result of 1 and disables the return button.
        Assert.True(Play.Until(() => root.Enemies.Count == 0, 4));
        Assert.Equal(2 * LevelTemplate.Tem(1001).CommonGoldReward, Root.getGoldNum);
        Assert.Equal(1, UserData.IsPass[0].GetValue());
        Assert.Equal(1, ConstantData.Index);
        Assert.True(Play.Logged("LevelEnd level = 1001 result = 1"));
        Assert.False(root.ccReturnButton_Button.enabled);

        // Within 2.1 s a new Root replaces the old one; a frame later it holds level 1002's three
        // enemies.
        Assert.True(Play.Until(() => Root.instance != root, 2.1f));
        Host.Frame();
        Assert.Equal(3, Root.instance.Enemies.Count);
    }

    [Fact]
    public void MarkersFollowTheirEnemiesOnTheCanvas()
    {
        Root root = Play.Level(1);
        // Markers live on a canvas whose origin is the screen centre: on a 1920 by 1080 screen a
        // point at (1060, 540) must show at local (100, 0); their z rotation is minus the yaw,
        // compared through DeltaAngle so 350 and -10 agree.
        void Over(Vector3 world, float yaw, Transform marker)
        {
            Vector2 screen = Camera.main.WorldToScreenPoint(world);
            Assert.Equal(screen.x - Screen.width / 2f, marker.localPosition.x, 2);
            Assert.Equal(screen.y - Screen.height / 2f, marker.localPosition.y, 2);
            Assert.Equal(Mathf.DeltaAngle(0, -yaw), Mathf.DeltaAngle(0, marker.localEulerAngles.z), 1);
        }
        // From the first frame: the idle enemy, which never moves, and the hero before he moves.
        Over(root.EnemiesTras[2].position, root.EnemiesTras[2].eulerAngles.y, root.UIEnemiesTras[2]);
        Over(root.ccPlayerTransform.position, root.ccPlayerTransform.eulerAngles.y, root.ccUIPlayerTransform);

        Host.Run(1);
        Transform enemy = root.EnemiesTras[1];
        // The markers move in Root's Update, before the agents walk that frame.
        Vector3 at = enemy.position;
        // Pose is captured before the frame because the marker placed during that frame must match
        // where the enemy stood, not where it walks to.
        float yaw = enemy.eulerAngles.y;
        Host.Frame();

        Over(at, yaw, root.UIEnemiesTras[1]);
        // Only the hero marker's rotation is checked here, since he has not been sent anywhere.
        Assert.Equal(Mathf.DeltaAngle(0, -root.ccPlayerTransform.eulerAngles.y), Mathf.DeltaAngle(0, root.ccUIPlayerTransform.localEulerAngles.z), 1);
    }
}

// Enemies patrol, wander, idle, see and shoot the hero, answer the alarm and bump.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Two-point path for the custom levels here, all of whose enemies idle or wander.
    /// </summary>
    static readonly (float, float)[] OpenPath = { (-3, -4), (-3, -8) };

    [Fact]
    public void PatrolWalksAnOpenPathBackAndForthAndAClosedOneRound()
    {
        Root root = Play.Level(1);
        var open = new List<Vector3>();
        var closed = new List<Vector3>();
        // A destination is recorded only when it differs from the last one, so a pause at an end
        // (the bracketed points in the comment below) adds no entry and the lists hold the order
        // of distinct waypoints.
        for (int i = 0; i < 1100; i++)
        {
            Host.Frame();
            if (open.Count == 0 || open[open.Count - 1] != root.Enemies[0].e_agent.destination)
                open.Add(root.Enemies[0].e_agent.destination);
            if (closed.Count == 0 || closed[closed.Count - 1] != root.Enemies[1].e_agent.destination)
                closed.Add(root.Enemies[1].e_agent.destination);
        }
        Vector3 P(float x, float z) => new Vector3(x, 0, z);
        // Open path 0, 1, 2: 1, 2, (2), 1, 0, (0), 1, ...
        Assert.Equal(new[] { P(-3, -6), P(-3, -2), P(-3, -6), P(-3, -10), P(-3, -6) }, open.Take(5));
        // Closed path 0..4 with point 4 on point 0: round and round.
        Assert.Equal(new[] { P(4.5f, -8), P(4.5f, -3), P(2, -3), P(2, -8), P(4.5f, -8), P(4.5f, -3) }, closed.Take(6));
        // Idle is folded into Patrol, so an enemy passes if it is patrolling or standing idle, and
        // any other state fails.
        Assert.All(root.Enemies, e => Assert.Equal(StateID.PatrolState, e.fsm.CurrentStateID == StateID.IdleState ? StateID.PatrolState : e.fsm.CurrentStateID));

        // A transition the state machine cannot take leaves the current state in charge.
        FSMSystem fsm = root.Enemies[0].fsm;
        // The states list is indexed by the Chase value minus one; the Chase transition is removed
        // from that state before Chase is requested.
        fsm.states[(int)Transition.Chase - 1].DeleteTransition(Transition.Chase);
        fsm.PerformTransition(Transition.Chase);
        // After the refused transition the current state ID and the current state object must
        // still agree.
        Assert.Equal(fsm.CurrentStateID, fsm.CurrentState.ID);
    }

    [Fact]
    public void WandererTurnsBeforeAWallAndNeverWalksIntoIt()
    {
        Root root = Play.Level(0);
        Transform wanderer = root.EnemiesTras[1];
        Vector3 start = wanderer.forward;
        float maxZ = float.MinValue;
        bool turned = false;
        for (int i = 0; i < 600; i++)
        {
            Host.Frame();
            // Each frame records the furthest z reached and whether the heading has swung over 80
            // degrees, and keeps x inside the corridor's 4.6 bound.
            maxZ = Mathf.Max(maxZ, wanderer.position.z);
            turned |= Vector3.Angle(start, wanderer.forward) > 80;
            Assert.InRange(wanderer.position.x, -4.6f, 4.6f);
        }
        Assert.True(turned);
        // The corridor's end wall starts at z 6.3; the probe 0.5 ahead turns it at 5.8.
        Assert.InRange(maxZ, 5.7f, 5.9f);
        Assert.Equal(StateID.WanderState, root.Enemies[1].fsm.CurrentStateID);
    }

    [Fact]
    public void IdleEnemyStandsStillAndKeepsWatching()
    {
        Root root = Play.Level(1);
        Vector3 at = root.EnemiesTras[2].position;
        Host.Run(3);
        // Exact equality after three seconds: an idle enemy must not drift at all.
        Assert.Equal(at, root.EnemiesTras[2].position);
        Assert.Equal(StateID.IdleState, root.Enemies[2].fsm.CurrentStateID);

        // Walking the hero close to the idle enemy must stun it within four seconds.
        Host.Tap(new Vector3(3, 0, 0));
        Assert.True(Play.Until(() => root.Enemies[2].fsm.CurrentStateID == StateID.StunnedState, 4));
    }

    [Fact]
    public void SeenHeroIsStunnedThenShotAndChasedWhenHeSlipsAway()
    {
        // One pistol enemy patrols from (0, -12) along a path to (0, -9); tapping (0, 0, -7) walks
        // the hero from (-4, -6) into its view.
        Root root = Play.Custom(-4, -6, new[] { ("enemy_pistol", "Patrol", 0f, -12f, 0f, 1) }, new[] { (0f, -12f), (0f, -9f) });
        Enemy enemy = root.Enemies[0];
        Host.Tap(new Vector3(0, 0, -7));
        Assert.True(Play.Until(() => enemy.fsm.CurrentStateID == StateID.StunnedState, 2));
        Assert.True(root.UIEnemies[0].childs[0].gameObject.activeSelf);
        Assert.True(Play.Until(() => enemy.fsm.CurrentStateID == StateID.AttackState, 2));
        // Health is still full when the attack state begins; the first shot comes later.
        Assert.Equal(5, root.player.bloodVolume);

        EnemyTemplate pistol = EnemyTemplate.Tem("enemy_pistol");
        // The first shot lands within one interval plus 0.1 s and takes attackOnce; one further
        // interval takes exactly one more.
        Assert.True(Play.Until(() => root.player.bloodVolume < 5, pistol.intervalTime + 0.1f));
        Assert.Equal(5 - pistol.attackOnce, root.player.bloodVolume);
        Assert.True(enemy.enemyShootParticleSystem.isPlaying);
        Assert.Contains("pistol", WJSound2D.playing);
        Assert.Equal(new Color(1, 0.8f, 0.8f, 1), root.ccPlayerAni_SpriteRenderer.color);
        Host.Run(pistol.intervalTime);
        Assert.Equal(5 - 2 * pistol.attackOnce, root.player.bloodVolume);

        // Straight up the corridor, away faster than the enemy runs.
        Host.Tap(new Vector3(0, 0, 5.5f));
        // The enemy switches to chase at its run speed, then gives up and patrols again within
        // three seconds, with no further shots.
        Assert.True(Play.Until(() => enemy.fsm.CurrentStateID == StateID.ChaseState, 1));
        Assert.Equal(enemy.EnemyRunSpeed, enemy.e_agent.speed);
        Assert.True(Play.Until(() => enemy.fsm.CurrentStateID == StateID.PatrolState, 3));
        Assert.Equal(5 - 2 * pistol.attackOnce, root.player.bloodVolume);
    }

    [Fact]
    public void AWallBetweenThemMeansNoSighting()
    {
        // The enemy looks across the corridor's right wall at the corridor.
        Root root = Play.Custom(0, -13, new[] { ("enemy_pistol", "Idle", 3f, 2f, 270f, 1) }, OpenPath);
        Host.Tap(new Vector3(0, 0, 2));
        Host.Run(4);
        // The hero reaches the tap point unhindered while the enemy stays idle and he keeps full
        // health.
        Assert.True(Vector3.Distance(root.ccPlayerTransform.position, new Vector3(0, 0, 2)) < 0.1f);
        Assert.Equal(StateID.IdleState, root.Enemies[0].fsm.CurrentStateID);
        Assert.Equal(5, root.player.bloodVolume);
    }

    [Fact]
    public void AlarmSendsNearbyEnemiesToTheHeroAndTheyGiveUp()
    {
        Root root = Play.Level(1);
        Enemy near = root.Enemies[2];
        Root.AlarmBegin(new Vector3(3, 0, 0));
        // The alarm switches the near enemy to spotting within the call, before any frame, and
        // shows its second marker; enemy 0 keeps patrolling.
        Assert.Equal(StateID.SpottingState, near.fsm.CurrentStateID);
        Assert.True(root.UIEnemies[2].childs[1].gameObject.activeSelf);
        Assert.Equal(StateID.PatrolState, root.Enemies[0].fsm.CurrentStateID);

        Host.Run(1);
        // After a second the near enemy runs straight at the hero and closes more than one unit in
        // half a second.
        Assert.Equal(root.ccPlayerTransform.position, near.e_agent.destination);
        Assert.Equal(near.EnemyRunSpeed, near.e_agent.speed);
        float away = Vector3.Distance(near.transform.position, root.ccPlayerTransform.position);
        Host.Run(0.5f);
        Assert.True(Vector3.Distance(near.transform.position, root.ccPlayerTransform.position) < away - 1);

        // Paused (the enemy stands), it gives up after 5 s of unscaled time all the same.
        Time.timeScale = 0;
        Assert.True(Play.Until(() => near.fsm.CurrentStateID == StateID.IdleState, 4.5f));
        // Time scale is restored before the marker check so the remaining frames run normally.
        Time.timeScale = 1;
        Assert.False(root.UIEnemies[2].childs[1].gameObject.activeSelf);
    }

    [Fact]
    public void WanderersMeetingEnemiesArePushedBackAndPickNewDirections()
    {
        // Yaw 90 faces +x and yaw 270 faces -x, so the two wanderers at z -8 and -8.3 walk at each
        // other.
        Root root = Play.Custom(-4, 4, new[] { ("enemy_pistol", "Wander", -2f, -8f, 90f, 1), ("enemy_pistol", "Wander", 2f, -8.3f, 270f, 1) }, OpenPath);
        Transform a = root.EnemiesTras[0], b = root.EnemiesTras[1];
        Assert.True(Play.Until(() => Play.Logged("敌人相见"), 3));
        float met = Vector3.Distance(a.position, b.position);
        Host.Run(0.2f);
        // Within 0.2 s of the meeting log they are over one unit further apart, and after 2.5 s
        // more each has turned over 80 degrees off its old heading.
        Assert.True(Vector3.Distance(a.position, b.position) > met + 1);
        Host.Run(2.5f);
        Assert.True(Vector3.Angle(Vector3.right, a.forward) > 80);
        Assert.True(Vector3.Angle(Vector3.left, b.forward) > 80);

        // Head-on into an idle enemy: forward counts as taken, so after the push the wanderer turns
        // and does not walk into it again (both enemies log the one meeting).
        Random.InitState(11);
        // The wanderer at (4, -4), yaw 180, faces -z straight at the idle enemy at (4, -7).
        root = Play.Custom(-4, 4, new[] { ("enemy_pistol", "Wander", 4f, -4f, 180f, 1), ("enemy_pistol", "Idle", 4f, -7f, 0f, 1) }, OpenPath);
        // Clearing the log makes the count below cover only this level.
        Debug.logs.Clear();
        Assert.True(Play.Until(() => Play.Logged("敌人相见"), 3));
        Host.Run(3);
        // Two entries means one meeting; a second collision would make four.
        Assert.Equal(2, Debug.logs.Count(l => l.Contains("敌人相见")));
        Assert.True(Vector3.Angle(Vector3.back, root.EnemiesTras[0].forward) > 80);

        // Bumped while turning away from the end wall: the new turn replaces the old one and is
        // carried through, back down the room.
        Random.InitState(1);
        // The first wanderer starts at z 5.9 facing the end wall, beyond the 5.8 turning point, so
        // it is already turning when the second, at (-1, 5.5) facing -x, reaches it.
        root = Play.Custom(-4, -10, new[] { ("enemy_pistol", "Wander", -3f, 5.9f, 0f, 1), ("enemy_pistol", "Wander", -1f, 5.5f, 270f, 1) }, OpenPath);
        Transform turning = root.EnemiesTras[0];
        Assert.True(Play.Until(() => Vector3.Angle(Vector3.back, turning.forward) < 1, 3.5f));
        Host.Run(1);
        // A second later it still faces -z, so the new turn was not undone by the old one.
        Assert.True(Vector3.Angle(Vector3.back, turning.forward) < 1);
    }
}

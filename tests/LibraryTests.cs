// The vision cone, the sprite atlas, UI events and prefab loading.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void AtlasGivesTheNamedSpriteOrNull()
    {
        // An icon name from the store template is a sprite known to be in the Game atlas; an
        // unknown name gives null rather than an error.
        string icon = StoreTemplate.Tem("GetAll").Icon;
        Assert.Equal(icon, UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Game, icon).name);
        Assert.Null(UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Game, "Store_none"));
    }

    [Fact]
    public void EachUIEventReachesItsOwnSubscriber()
    {
        var ui = new GameObject("Button").AddComponent<UGUIEvent>();
        var events = typeof(UGUIEvent).GetEvents();
        // UGUIEvent must expose exactly 17 events; adding or removing one fails this count.
        Assert.Equal(17, events.Length);
        foreach (var ev in events)
        {
            Type dataType = ev.EventHandlerType.GetGenericArguments()[0];
            // Each event's data type is built with one null constructor argument, and List.Add on
            // a fresh list is subscribed as its handler.
            object data = Activator.CreateInstance(dataType, new object[] { null });
            var got = new List<object>();
            ev.AddEventHandler(ui, Delegate.CreateDelegate(ev.EventHandlerType, got, typeof(List<object>).GetMethod("Add")));
            // The raising method is the event name with its first letter replaced by "O".
            typeof(UGUIEvent).GetMethod("O" + ev.Name.Substring(1)).Invoke(ui, new[] { data });
            // Exactly one call carrying the same data object shows no event reaches another
            // event's subscribers.
            Assert.True(got.Count == 1 && got[0] == data, ev.Name);
        }
    }

    [Fact]
    public void InstantiateDumpCopiesThePrefabUnderParentOrFallsBackToLevel1001()
    {
        var parent = new GameObject("Parent");
        parent.transform.position = new Vector3(10, 0, 0);

        GameObject enemy = LoadPrefab.InstantiateDump("Prefab/Model/Enemy", parent);
        Assert.Same(parent.transform, enemy.transform.parent);
        Assert.True(enemy.activeInHierarchy);
        Assert.NotNull(enemy.GetComponent<EnemyType>());
        // The result is a new instance, not the loaded prefab itself.
        Assert.NotSame(LoadPrefab.LoadPrefabFromResources("Prefab/Model/Enemy"), enemy);

        GameObject placed = LoadPrefab.InstantiateDump("Prefab/Model/Cube", parent, new Vector3(1, 2, 3));
        Assert.Same(parent.transform, placed.transform.parent);
        // With the parent at (10, 0, 0), a position of (1, 2, 3) shows the given position is
        // world, not local.
        Assert.Equal(new Vector3(1, 2, 3), placed.transform.position);

        // An unknown path falls back to the Level1001 prefab, with a Ground child, through both
        // overloads.
        foreach (GameObject level in new[] { LoadPrefab.InstantiateDump("Prefab/None", parent), LoadPrefab.InstantiateDump("Prefab/None", parent, Vector3.zero) })
        {
            Assert.Equal("Level1001", level.name);
            Assert.NotNull(WJUtils.FindGameObjectByNameInAllChildren(level, "Ground"));
            Assert.Same(parent.transform, level.transform.parent);
        }
    }

    /// <summary>The enemy's cone lines: every end away from the centre lies at the radius, the arc
    /// is centred on the enemy's forward and spans 2 * sectorAngle; returns their single colour.</summary>
    static Color Cone(Root root, Transform enemy)
    {
        Host.DrawGizmos();
        Vector3 c = enemy.position;
        // Line ends that are not the enemy's position are the cone's outer points; at least two
        // spokes must start at the centre.
        var ends = Gizmos.lines.SelectMany(l => new[] { l.from, l.to }).Where(p => p != c).ToList();
        Assert.True(Gizmos.lines.Count(l => l.from == c) >= 2);
        Assert.True(ends.Count >= 4);
        Assert.All(ends, p => Assert.InRange(Vector3.Distance(p, c), root.sectorRadio - 1e-3f, root.sectorRadio + 1e-3f));
        // Summing the unit directions of all ends gives the arc's centre line; y is dropped from
        // forward so a tilted enemy still compares on the ground plane.
        Vector3 mean = ends.Aggregate(Vector3.zero, (s, p) => s + (p - c).normalized).normalized;
        Vector3 forward = new Vector3(enemy.forward.x, 0, enemy.forward.z).normalized;
        Assert.True(Vector3.Distance(forward, mean) < 1e-3f, $"{mean} vs {forward}");
        Assert.InRange(ends.Max(p => Vector3.Angle(forward, p - c)), root.sectorAngle - 0.1f, root.sectorAngle + 0.1f);
        // All lines must share one colour, which is returned for the state check.
        return Assert.Single(Gizmos.lines.Select(l => l.color).Distinct());
    }

    [Fact]
    public void VisionConeFollowsTheEnemyInItsStateColour()
    {
        Root root = Play.Level(1);
        Enemy enemy = root.Enemies.First(e => e.fsm.CurrentStateID == StateID.PatrolState);
        foreach (Enemy other in root.Enemies.Where(e => e != enemy))
            other.field.enabled = false;
        Transform t = enemy.transform;
        Assert.Equal(API.HexadecimalToColor("BEC5DA"), Cone(root, t));

        // The alarm at the enemy's own position switches it to spotting at once, and the cone
        // colour changes with the state.
        Root.AlarmBegin(t.position);
        Assert.Equal(StateID.SpottingState, enemy.fsm.CurrentStateID);
        Assert.Equal(API.HexadecimalToColor("FF8732"), Cone(root, t));
    }
}

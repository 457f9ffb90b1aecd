/*
 * Keeps an enemy shooting at the hero while he stays in the sight sector with nothing in between.
 * DoBeforeEntering stops the agent, loads the weapon template and resets the shot timer. Act then
 * faces the hero, records his position and fires every interval. Reason waits until the living
 * hero leaves sight, hands that last position to ChaseState and switches to Chase.
 */
using UnityEngine;

/// <summary>
/// 攻击状态: stands, faces the hero and shoots him every intervalTime while he stays in sight.
/// It sets no view callback: the base one would send an attacking enemy back to Stunned.
/// </summary>
public class AttackState : FSMState {

    /// <summary>
    /// Loaded on entry from the enemy's weapon name in saveData; the interval and the damage per
    /// shot come from it.
    /// </summary>
    private EnemyTemplate template;

    public AttackState(FSMSystem fsm) : base(fsm) {
        stateID = StateID.AttackState;
        AddTransition(Transition.Attack, StateID.AttackState);
    }

    public override void Act(GameObject player, Transform enemy, Enemy ScriptEnemy) {
        // While the hero is out of sight the timer stops, and alertPosition keeps the last place
        // he was seen.
        if (Root.instance.player.IsDied || !HeroInSight(player, enemy))
            return;
        FaceHero(enemy);
        alertPosition = player.transform.position;
        timer += Time.deltaTime;
        // The remainder is kept: with intervalTime 0.5, a timer of 0.48 plus a 0.05 frame reaches
        // 0.53, shoots and leaves 0.03, so slow frames do not drift the firing rate.
        if (timer >= template.intervalTime) {
            timer -= template.intervalTime;
            Shoot(ScriptEnemy);
        }
    }

    public override void Reason(GameObject player, Transform enemy) {
        if (Root.instance.player.IsDied || HeroInSight(player, enemy))
            return;
        // Each state keeps its own alertPosition: ChaseState runs to the one handed over here.
        foreach (FSMState state in fsm.states) {
            if (state.ID == StateID.ChaseState)
                state.alertPosition = alertPosition;
        }
        fsm.PerformTransition(Transition.Chase);
    }

    private bool HeroInSight(GameObject player, Transform enemy) {
        Vector3 toHero = player.transform.position - enemy.position;
        return toHero.magnitude <= Root.instance.sectorRadio
            && Vector3.Angle(toHero, enemy.forward) < Root.instance.sectorAngle
            && !API.HasObstacle(player, enemy);
    }

    private void FaceHero(Transform enemy) {
        Vector3 hero = Root.instance.ccPlayerTransform.position;
        enemy.LookAt(new Vector3(hero.x, enemy.position.y, hero.z));
    }

    private void Shoot(Enemy ScriptEnemy) {
        ScriptEnemy.enemyShootParticleSystem.Play();
        // fsm.Index shifts when enemies are removed, while saveData's lists keep their order, so
        // the weapon is looked up by originalIndex.
        string number = Root.saveData.enemiesNumber[ScriptEnemy.originalIndex];
        Common.PlaySoundEffect(number == "enemy_ak" ? "Common:ak" : "Common:pistol");
        Root.instance.player.Damage(template.attackOnce);
    }

    public override void DoBeforeEntering() {
        Enemy enemy = Root.instance.Enemies[fsm.Index];
        template = EnemyTemplate.Tem(Root.saveData.enemiesNumber[enemy.originalIndex]);
        timer = 0;
        alertPosition = Root.instance.ccPlayerTransform.position;
        enemy.e_agent.isStopped = true;
        FaceHero(Root.instance.EnemiesTras[fsm.Index]);
        ChangeViewColor("FF0000");
        SetAni("EnemyAttack");
    }

    public override void DoBeforeLeaving() {
        base.DoBeforeLeaving();
        ChangeViewColor("BEC5DA");
    }
}

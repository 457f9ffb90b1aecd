/*
 * Sets up one enemy's state machine, NavMeshAgent, particle systems and vision renderer in Init,
 * then runs the state machine on every Root update tick. Init builds an FSMSystem with seven
 * states and takes its components from Root.instance.EnemiesTras at the enemy's sibling position.
 * It then registers EnemyUpdate in Root.instance.CallEnemyUpdate. The sibling position is copied
 * into fsm.Index on each Index read, and every state uses it to reach this enemy through Root's
 * lists.
 */
using UnityEngine;
using UnityEngine.AI;
using System;

public class Enemy : MonoBehaviour {

    /// <summary>
    /// 该怪物的old索引
    /// </summary>
    public int originalIndex;

    int index;
    public int Index {
        get {
            // Reading Index re-syncs fsm.Index with the current sibling position, so fsm has to
            // exist before Index is read.
            fsm.Index = this.transform.GetSiblingIndex();
            return fsm.Index;
        }
    }

    /// <summary>
    /// 敌人的NavMeshAget
    /// </summary>
    public NavMeshAgent e_agent;
    /// <summary>
    /// 敌人的myspeed.
    /// </summary>
    private float enemySpeed;
    /// <summary>
    /// 敌人的run速度.
    /// </summary>
    private float enemyRunSpeed;

    public float EnemySpeed {
        get {
            // Each read overwrites the field, so the walking speed returned is always 1.
            enemySpeed = 1f;
            return enemySpeed;
        }
    }
    public float EnemyRunSpeed {
        get {
            // Running speed is fixed at 4 in the same way; SpottingState switches the agent to it.
            enemyRunSpeed = 4f;
            return enemyRunSpeed;
        }
    }
    /// <summary>
    /// 敌人的FSM.
    /// </summary>
    public FSMSystem fsm;

    /// <summary>
    /// 敌人是否和队友相撞.
    /// </summary>
    public bool IsCollider;

    /// <summary>
    /// 动画类器.
    /// </summary>
    public Animator animator;

    /// <summary>
    /// 敌人的field of vision.
    /// </summary>
    public FieldOfVisionRenderer field;

    /// <summary>
    /// 粒子系统.
    /// </summary>
    public ParticleSystem enemyParticleSystem;

    /// <summary>
    /// 枪口射击粒子系统.
    /// </summary>
    public ParticleSystem enemyShootParticleSystem;

    /// <summary>
    /// 死亡则关闭agent.
    /// </summary>
    public bool IsDie;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(Transition _defaultTransition, StateID _stateID) {
        fsm = new FSMSystem(_defaultTransition, _stateID);
        fsm.Index = Index;
        // originalIndex is captured before the states are built because the PatrolState
        // constructor reads it through Root.instance.Enemies[fsm.Index] to pick its route.
        originalIndex = Index;
        IsDie = false;
        // The first state added becomes current (see FSMSystem.AddState), so the enemy starts in
        // IdleState. This add order must also match the Transition numbering that
        // PerformTransition uses as list positions.
        fsm.AddState(new IdleState(fsm));
        fsm.AddState(new PatrolState(fsm));
        fsm.AddState(new ChaseState(fsm));
        fsm.AddState(new SpottingState(fsm));
        fsm.AddState(new AttackState(fsm));
        fsm.AddState(new WanderState(fsm));
        fsm.AddState(new StunnedState(fsm));
        e_agent = Root.instance.EnemiesTras[Index].GetComponent<NavMeshAgent>();
        e_agent.speed = EnemySpeed;
        // Warp places the agent at the transform's current position.
        e_agent.Warp(Root.instance.EnemiesTras[Index].position);
        e_agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        // Child 1 holds the general particle system and the first child of child 0 holds the
        // muzzle one.
        enemyParticleSystem = Root.instance.EnemiesTras[Index].GetChild(1).GetComponent<ParticleSystem>();
        var trans = Root.instance.EnemiesTras[Index].GetChild(0).GetChild(0);
        enemyShootParticleSystem = trans.GetComponent<ParticleSystem>();
        //field of vision 识别范围
        field = Root.instance.EnemiesTras[Index].GetComponent<FieldOfVisionRenderer>();
        field.enabled = true;
        e_agent.agentTypeID = Root.agentType;
        e_agent.isStopped = false;
        // From here on Root drives EnemyUpdate, which skips work once Root.GameOver is set.
        Root.instance.CallEnemyUpdate.Add(EnemyUpdate);
    }

    /// <summary>
    /// 敌人每帧执行的方法
    /// </summary>
    private void EnemyUpdate() {
        if (Root.GameOver)
            return;
        fsm.Update(Root.instance.ccPlayer, Root.instance.EnemiesTras[Index], Root.instance.Enemies[Index]);
    }

}

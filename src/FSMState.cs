/*
 * Base class for the enemy states, providing a transition map, shared vision logic and helpers for
 * the enemy's alert icon, animator and view-cone colour. FSMSystem calls Act and Reason on every
 * tick, and calls DoBeforeLeaving and DoBeforeEntering around a transition. The base
 * DoBeforeEntering arms InViewCall and DoBeforeLeaving clears it, so InViewMethod reacts only
 * while a state that called the base entry hook is active. When the player is inside Root's radius
 * and angle with no obstacle in between, InViewCallBack moves the machine to Attack or Stuned.
 * Every per-enemy lookup goes through fsm.Index into Root.instance's lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// 状态基础类
/// </summary>
public abstract class FSMState {

    /// <summary>
    /// 敌人是否在视野范围中
    /// </summary>
    public bool IsInview = false;

  

    /// <summary>
    /// 是否在旋转攻击
    /// </summary>
    public bool IsRotating = false;

    /// <summary>
    /// 被报警位置
    /// </summary>
    public Vector3 alertPosition;

    /// <summary>
    /// 计时器.
    /// </summary>
    public float timer;

    /// <summary>
    /// 关联system.
    /// </summary>
    protected FSMSystem fsm;
    /// <summary>
    /// 状态ID.
    /// </summary>
    protected StateID stateID;


    /// <summary>
    /// Set by DoBeforeEntering and cleared by DoBeforeLeaving; InViewMethod invokes it only when it
    /// is non-null.
    /// </summary>
    protected Action<GameObject, Transform> InViewCall;

    /// <summary>
    /// 提示动画是否播放完成.
    /// </summary>
    public bool DotweenOver;

    /// <summary>
    /// 只执行一次.
    /// </summary>
    public bool once;

    /// <summary>
    /// 提示图标的子物体索引.
    /// </summary>
    public int childIndex;

    /// <summary>
    /// FSM构造函数.
    /// </summary>
    /// <param name="_fsm">对应的FSM.</param>
    public FSMState(FSMSystem _fsm) {
        fsm = _fsm;
    }

    /// <summary>
    /// 需要重写的方法.
    /// </summary>
    /// <param name="player">玩家.</param>
    /// <param name="enemy">敌人.</param>
    /// <param name="ScriptEnemy">敌人脚本.</param>
    public abstract void Act(GameObject player, Transform enemy, Enemy ScriptEnemy);


    /// <summary>
    /// 需要重写的方法.
    /// </summary>
    /// <param name="player">玩家.</param>
    /// <param name="npc">敌人.</param>
    public abstract void Reason(GameObject player, Transform npc);


    /// <summary>
    /// 转换映射字典.
    /// </summary>
    protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

    /// <summary>
    /// 状态ID属性
    /// </summary>
    public StateID ID {
        get {
            return stateID;
        }
    }

    /// <summary>
    ///  给字典添加转换映射
    /// </summary>
    /// <param name="_transition"></param>
    /// <param name="_stateID"></param>
    public void AddTransition(Transition _transition, StateID _stateID) {
        // Null IDs are rejected, and so is a second mapping for a transition that is already
        // present; the existing mapping is kept.
        if (_transition == Transition.NullTransition) {
            Debug.LogError("转换错误:对于Transition，不允许使用NullTransition");
            return;
        }
        if (_stateID == StateID.NullStateID) {
            Debug.LogError("状态错误:对于StateID，不允许使用NullStateID");
            return;
        }
        if (map.ContainsKey(_transition)) {
            Debug.LogError(" 状态 " + _stateID.ToString() + " 已经存在转变 " + _transition.ToString() + "不能分配到另一状态");
            return;
        }
        map.Add(_transition, _stateID);
    }

    /// <summary>
    /// 删除键值对中的转换
    /// </summary>
    /// <param name="_transition"></param>
    public void DeleteTransition(Transition _transition) {
        if (_transition == Transition.NullTransition) {
            Debug.LogError(" NullTransition 不允许");
            return;
        }
        if (map.ContainsKey(_transition)) {
            map.Remove(_transition);
            return;
        }
        Debug.LogError(_transition.ToString() + " 到 " + stateID.ToString() + "的转变列表中不存在");
    }

    /// <summary>
    /// 得到相应转变的状态
    /// </summary>
    /// <param name="_transition"></param>
    /// <returns></returns>
    public StateID GetOutputState(Transition _transition) {
        if (map.ContainsKey(_transition)) {
            // A successful lookup also resets timer; PerformTransition calls this on the target
            // state, so the state being entered starts with timer at zero.
            timer = 0.0f;
            return map[_transition];
        }
        // NullStateID tells PerformTransition that the transition is unmapped.
        return StateID.NullStateID;
    }

    /// <summary>
    /// 敌人视野方法
    /// </summary>
    /// <param name="player"></param>
    /// <param name="enemy"></param>
    public void InViewMethod(GameObject player, Transform enemy) {
        // A dead enemy's agent is halted here, but the vision check below still runs.
        if (Root.instance.Enemies[fsm.Index].IsDie)
            Root.instance.Enemies[fsm.Index].e_agent.isStopped = true;
        Vector3 enemyToPlayer = player.transform.position - enemy.position;
        float magnitudeDis = Vector3.Magnitude(enemyToPlayer);
        // Example: with sectorRadio 10 and sectorAngle 45, a player 6 units away and 30° off the
        // enemy's forward triggers the callback, while one 12 units away or 50° off does not.
        // Vector3.Angle is unsigned, so sectorAngle is half the cone's width.
        if (magnitudeDis <= Root.instance.sectorRadio) {
            float angleToPlayer = Vector3.Angle(enemyToPlayer, Root.instance.EnemiesTras[fsm.Index].forward);
            if (angleToPlayer < Root.instance.sectorAngle) {
                if (InViewCall != null)
                    InViewCall(player, enemy);
            }

        }
    }

    /// <summary>
    /// 敌人视野中
    /// </summary>
    private void InViewCallBack(GameObject player, Transform enemy) {
        if (Root.instance.player == null)
            return;
        if (Root.instance.player.IsDied)
            return;
     
        if (API.HasObstacle(player, enemy)) {//有障碍物则看不到
            return;
        }

        IsInview = true;
        var position = Root.instance.ccPlayerTransform.position;
        // alertPosition holds the player's position at the moment of sighting.
        alertPosition = position;

        // The enemy turns to face the player before the transition is performed.
        Root.instance.EnemiesTras[fsm.Index].LookAt(player.transform.position);
        if (fsm.CurrentStateID == StateID.SpottingState)//当前状态为可视状态时，执行射击
            fsm.PerformTransition(Transition.Attack);
        else//直接转到掉头状态，并射击
            fsm.PerformTransition(Transition.Stuned);
    }





    /// <summary>
    /// 进入时，必须重写
    /// </summary>
    public virtual void DoBeforeEntering() {
        InViewCall = InViewCallBack;
    }
    public virtual void DoBeforeLeaving() {
        InViewCall = null;
    }
    public void ShowAni(Action CallBack) {
        if (Root.instance.Enemies[fsm.Index].IsDie)
            return;
        // Show(true) first resets the icon to full alpha, zero scale and local position (0, -50).
        // The tweens then drive its Y, X and scale toward -57, -51 and 1 over 0.2 s, and CallBack
        // is passed to the scale tween.
        Show(true);
        // childIndex selects which UIEnemy child serves as this state's icon.
        var target = Root.instance.UIEnemies[fsm.Index].childs[childIndex];
        var time = 0.2f;
        MyDotween.MoveY(target, -57f, time);
        MyDotween.MoveX(target, -51f, time);
        MyDotween.Scale(target, 1f, time, CallBack);
    }

    /// <summary>
    /// 显示一闪一闪
    /// </summary>
    public void TweenerHideStunned(Action HideCallBack) {
        var target = Root.instance.UIEnemies[fsm.Index].childs[childIndex];
        float time = 0.2f;
        // Fades the icon's alpha to 0 over 0.2 s; SpottingState and StunnedState continue their
        // sequence from HideCallBack when the fade ends.
        MyDotween.Fade(target, 0f, time, HideCallBack);
    }

    /// <summary>
    /// 显示报警状态
    /// </summary>
    /// <param name="IsShow"></param>
    public void Show(bool IsShow) {
        if (IsShow) {
            var target = Root.instance.UIEnemies[fsm.Index].childs[childIndex];
            var image = target.GetComponent<UnityEngine.UI.Image>();
            var color = image.color;
            color = new Color(color.r, color.g, color.b, 1f);
            image.color = color;
            // Resetting the pose here makes every pop-in start from the same point.
            target.localScale = Vector3.zero;
            target.localPosition = new Vector3(0, -50f, 0);
        }
        var uiEnemy = Root.instance.UIEnemies[fsm.Index];
        var tran = uiEnemy.childs[childIndex];
        // Hiding only deactivates the icon object and leaves its colour, scale and position as
        // they were.
        tran.gameObject.SetActive(IsShow);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void SetAni(string trigger) {
        if (Root.instance.Enemies[fsm.Index].IsDie)
            return;
        AnimatorStateInfo currentState = Root.instance.Enemies[fsm.Index].animator.GetCurrentAnimatorStateInfo(0);
        // A trigger is skipped when layer 0 is already in a state with that name, so trigger names
        // must equal animator state names. This also lets callers such as PatrolState.Act call
        // SetAni every frame without re-queuing the trigger.
        bool isCurrentAni = currentState.IsName(trigger);
        if (isCurrentAni) {
            return;
        }
        Root.instance.Enemies[fsm.Index].animator.SetTrigger(trigger);
    }

    public void ChangeViewColor(string viewColor) {
        // viewColor is a hex colour string such as "BEC5DA", which becomes the view-cone
        // renderer's colour.
        var color = API.HexadecimalToColor(viewColor);
        var renderer = Root.instance.Enemies[fsm.Index].field;
        renderer.color = color;
    }

 


}

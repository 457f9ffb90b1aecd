/*
 * Holds one enemy's list of states and its current state. Update runs the current state's Act and
 * then its Reason, and PerformTransition switches states. A transition uses the Transition value
 * as a 1-based position in states and asks that state for its output ID. It then calls
 * DoBeforeLeaving on the old state and DoBeforeEntering on the new one. Index is the enemy's
 * position in Root's lists, and every state reads it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// FSM构成类.
/// </summary>
public class FSMSystem {
    public int Index;
    /// <summary>
    /// 默认状态.
    /// </summary>
    public Transition DefaultTransition;

    public StateID DefaultState;
    /// <summary>
    /// 该生物所拥有的所有状态.
    /// </summary>
    public List<FSMState> states;

    /// <summary>
    /// 当前状态
    /// </summary>
    private StateID currentStateID;

    /// <summary>
    /// 当前状态
    /// </summary>
    private FSMState currentState;

    /// <summary>
    /// 依次调用构造.
    /// </summary>
    public FSMSystem(Transition _DefaultTransition, StateID _DefaultState) {
        states = new List<FSMState>();
        DefaultTransition = _DefaultTransition;
        DefaultState = _DefaultState;
    }

    /// <summary>
    /// 当前状态
    /// </summary>
    public StateID CurrentStateID {
        get { return currentStateID; }
    }

    /// <summary>
    /// 当前状态
    /// </summary>
    public FSMState CurrentState {
        get { return currentState; }
    }

    /// <summary>
    /// 更新状态.
    /// </summary>
    public void Update(GameObject _player, Transform enemy, Enemy ScriptEnemy) {
        // A dead enemy is frozen: neither Act nor Reason runs.
        if (ScriptEnemy.IsDie)
            return;
        currentState.Act(_player, enemy, ScriptEnemy);
        currentState.Reason(_player, enemy);
    }

    /// <summary>
    /// 添加状态.
    /// </summary>
    /// <param name="_state"></param>
    public void AddState(FSMState _state) {
        if (_state == null) {
            Debug.LogError("FSMState Error:空状态");
        }

        // The first state added becomes current without its DoBeforeEntering being called, which
        // is why IdleState.Reason arms its own vision callback.
        if (states.Count == 0) {
            states.Add(_state);
            currentState = _state;
            currentStateID = _state.ID;
            return;
        }

        // A state whose ID is already present is refused with an error, keeping one state per ID.
        foreach (FSMState _s in states) {
            if (_s.ID == _state.ID) {
                Debug.LogError("不能重复添加状态：" + _state.ID.ToString());
                return;
            }
        }

        Debug.Log("添加状态:" + _state.ID);
        states.Add(_state);
    }

    /// <summary>
    /// 删除状态
    /// </summary>
    /// <param name="_ID"></param>
    public void DeleteState(StateID _ID) {
        if (_ID == StateID.NullStateID) {
            Debug.LogError("不允许NullStateID");
            return;
        }

        foreach (FSMState _s in states) {
            if (_s.ID == _ID) {
                // Returning right after Remove stops the foreach before it iterates over the
                // modified list.
                states.Remove(_s);
                return;
            }
        }
        Debug.LogError(_ID.ToString() + "列表中不存在");
    }

    /// <summary>
    /// 
    /// 1.找到相符的transition
    /// 2.判断该状态能改后在执行
    /// 
    /// </summary>
    /// <param name="_transition"></param>
    public void PerformTransition(Transition _transition) {
        if (_transition == Transition.NullTransition) {
            Debug.LogError("NullTransition不允许");
            return;
        }

        FSMState cur = CurrentState;

        //暂设定为当前状态，获得目标状态
        currentState = states[(int)_transition - 1];

        // Each state constructor shown here maps only its own transition to its own ID, so this
        // yields the target's ID or NullStateID.
        StateID targetID = currentState.GetOutputState(_transition);

        // On failure, the current state is put back, so it keeps matching currentStateID.
        if (targetID == StateID.NullStateID) {
            Debug.LogError("FSM错误: 状态" + currentStateID.ToString() + "没有目标状态对于" + _transition.ToString());
            currentState = cur;
            return;
        }

        // currentStateID changes before the entry hook runs, so DoBeforeEntering already sees the
        // new ID.
        currentStateID = targetID;
        foreach (FSMState state in states) {
            if (state.ID == currentStateID) {
                //老状态退出
                cur.DoBeforeLeaving();
                currentState = state;
                currentState.DoBeforeEntering();
                break;
            }
        }
    }
}

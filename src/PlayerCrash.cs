/*
 * Kills enemies the player's trigger touches while it is moving: pays gold, stops and animates the
 * enemy, and records its index in the player's AllColliderEnemyIndex. Update walks those indices;
 * once an enemy's death animation has played past its end, it removes that enemy, shifts the
 * stored indices, drops a marker, refreshes the kill counter and checks whether the level is
 * cleared. An enemy's sibling index is used directly to index Root.instance.Enemies, UIEnemies and
 * EnemiesTras.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCrash : MonoBehaviour
{
    int Enemyindex;
    /// <summary>
    /// Set when an enemy is removed so Update stops walking the modified index list.
    /// </summary>
    bool PlayAniOver;
    int dieIndex;
    bool IsMoving = false;
    Vector3 oldpos;
    float num;
    private void OnEnable()
    {
        IsMoving = false;
        oldpos = transform.position;

    }
    void OnTriggerEnter(Collider other)
    {

        // IsMoving is set by Update's IsMove, so a contact while standing still is ignored.
        if (!IsMoving)
        {
            return;
        }

        if (other.tag == "Enemy")
        {
            Enemyindex = other.transform.GetSiblingIndex();

            // A touched enemy that was being chased ends the chase.
            if (other.transform == Root.instance.player.clickPTransform)
            {
                Root.instance.player.clickPTransform = null;
                Root.instance.player.ClickEnemy = false;
            }

            // IsDie is set by EnemyAnimator, so a second contact with a dying enemy pays no gold
            // again.
            if (Root.instance.Enemies[Enemyindex].IsDie)
            {
                return;
            }

            SetIsNewHelp();

            int id = UserData.GetCurrentLevel();

            int number = LevelTemplate.Tem(id).CommonGoldReward;

            Root.instance.EnemyCreateGold(number, transform.position, false);
            Root.getGoldNum += number;
            Root.instance.Enemies[Enemyindex].field.enabled = false;

            Root.instance.Enemies[Enemyindex].enemyParticleSystem.Play();

            Kill(other.gameObject);

            PlayerAnimator();
        }
    }

    /// <summary>
    /// Advances the tutorial: at 3 it moves to 4, stops the agent and destroys the help object; at
    /// 0 it moves to 1. The 3 check comes first, and 4 never matches the 0 check.
    /// </summary>
    private void SetIsNewHelp()
    {
        if (UserData.GetIsNewHelp() == 3)
        {
            UserData.IsNewHelp.SetValue(4, true);
            Root.instance.player.m_Agent.isStopped = true;
            Destroy(NewHelp.instance.gameObject);
        }
        if (UserData.GetIsNewHelp() == 0)
        {
            UserData.IsNewHelp.SetValue(1, true);
        }
    }

    #region 击杀时底层操作

    private void Kill(GameObject enemy)
    {
        Root.instance.player.AllColliderEnemyIndex.Add(Enemyindex);
        int Count = Root.instance.UIEnemies[Enemyindex].childs.Count;


        for (int i = 0; i < Count; i++)
        {
            GameObject childs = Root.instance.UIEnemies[Enemyindex].childs[i].gameObject;
            childs.SetActive(false);
            Root.instance.Enemies[Enemyindex].e_agent.isStopped = true;
        }

        EnemyAnimator(Enemyindex);
        // Raises the alarm at the killed enemy's position.
        Root.AlarmBegin(Root.instance.EnemiesTras[Enemyindex].position);
    }

    #endregion

    //用于处理杀死敌人时要播放的动画
    private void Update()
    {
        if (Root.instance.player == null)
        {
            return;
        }
        IsMove();
        num = Root.instance.player.AllColliderEnemyIndex.Count;
        for (int i = 0; i < num; i++)
        {
            // After a removal the loop stops at its next iteration and clears the flag, so at most
            // one enemy is removed per frame; if the removal was the last iteration, the next
            // frame's loop returns immediately instead.
            if (PlayAniOver)
            {
                PlayAniOver = false;
                return;
            }
            AfterEnemyAnimator(Root.instance.player.AllColliderEnemyIndex[i]);
        }
    }

    /// <summary>
    /// IsMoving is true only when the transform changed since the previous call; an unchanged frame
    /// resets it.
    /// </summary>
    private bool IsMove()
    {
        if (oldpos != transform.position)
        {
            oldpos = transform.position;

            if (IsMoving)
            {
                return true;
            }
            IsMoving = true;
            return IsMoving;
        }
        else
        {
            if (IsMoving)
            {
                IsMoving = false;
            }
        }

        return IsMoving;
    }

    #region 小怪死亡动画
    private void EnemyAnimator(int index)
    {
        Root.instance.Enemies[index].e_agent.isStopped = true;
        Root.instance.Enemies[index].e_agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        Root.instance.Enemies[index].animator.SetTrigger("EnemyDie");
        Common.PlaySoundEffect("Common:fall");
        Root.instance.Enemies[index].IsDie = true;
    }
    #endregion

    #region 主角击杀敌人的动画
    private void PlayerAnimator()
    {
        Root.instance.player.SetAni("Attack");
    }
    #endregion

    #region 敌人死亡动画操作
    private void AfterEnemyAnimator(int index)
    {
        AnimatorStateInfo info = Root.instance.Enemies[index].animator.GetCurrentAnimatorStateInfo(0);
        // normalizedTime above 1 in the EnemyDie state means the death animation has played
        // through once.
        if ((info.normalizedTime > 1) && info.IsName("EnemyDie"))
        {
            Debug.Log(string.Format("<color=blue>{0}</color>", "敌人死亡动画播放完毕"));
            PlayAniOver = true;
            dieIndex = index;
            Root.instance.player.AllColliderEnemyIndex.Remove(index);
            num = Root.instance.player.AllColliderEnemyIndex.Count;
            // Indices above the removed one are decremented to match lists that close the gap at
            // index: [2, 5] becomes [4] after enemy 2 finishes.
            for (int i = 0; i < num; i++)
            {
                if (Root.instance.player.AllColliderEnemyIndex[i] > index)
                {
                    Root.instance.player.AllColliderEnemyIndex[i]--;

                }
            }
            CreateDieSign(Root.instance.EnemiesTras[index].position, Root.instance.EnemiesTras[index].localRotation.eulerAngles);
            Root.instance.RemoveEnemy(index);

            // The killed count is the saved enemy total minus the enemies still in EnemiesTras.
            Root.instance.ccGameEnemyText_Text.text = string.Format(Common.GetString("@1006"), Root.saveData.enemiesNumber.Count - Root.instance.EnemiesTras.Count, Root.saveData.enemiesNumber.Count);

            PassLevel();
        }
    }

    #endregion

    #region 创建敌人死亡后产生的标志

    private void CreateDieSign(Vector3 Pos, Vector3 Rote)
    {
        string path = "Prefab/Model/EnemyDied";
        GameObject model = LoadPrefab.InstantiateDump(path, Root.instance.ccDiedSign);
        // The marker lies flat just above ground: x is 90 and the enemy's yaw moves to z, so it
        // points the same way the enemy faced.
        Pos.y = 0.1f;

        Rote.x = 90;
        Rote.z = Rote.y;
        Rote.y = 0;
        model.transform.position = Pos;
        model.transform.localRotation = Quaternion.Euler(Rote);
        Root.instance.EnemyDieSign.Add(model);
    }
    #endregion

    #region 通关操作
    void PassLevel()
    {
        // Cleared once no enemy transforms remain.
        if (CheckEnemies())
        {
            Debug.Log(string.Format("<color=green>{0}</color>", "通关"));

            Root.IsPass = true;
            RenveVanHelper.levelState = LevelState.Levelout;

            UserData.IsPass[ConstantData.Index].SetValue(1, true);
            Root.ResBlood = Root.instance.player.bloodVolume;
            Root.instance.LevelEndTrack(1);
            Root.instance.ChangeLevel();
            StartCoroutine(PassLevelDelay());

        }
    }

    /// <summary>
    /// Keeps the return button disabled for the two seconds before Root.instance.PassLevel runs.
    /// </summary>
    IEnumerator PassLevelDelay()
    {
        Root.instance.ccReturnButton_Button.enabled = false;
        yield return new WaitForSeconds(2);
        Root.instance.ccReturnButton_Button.enabled = true;
        Root.instance.PassLevel();
    }

    bool CheckEnemies()
    {
        int Count = Root.instance.EnemiesTras.Count;
        if (Count <= 0)
        {
            return true;
        }
        return false;
    }

    #endregion
}

/*
 * Base health model: bloodVolume starts at 5, PlayerUpLevel adds amplification, and Damage lowers
 * health only when armor is off and sideStep is used up; subclasses supply Died.
 */
using UnityEngine;

public abstract class PlayerProperties
{
    public int sideStep;
    //防御力
    public bool armor;

    public abstract void Died();

    //血量
    public float bloodVolume = 5;

    //血量倍数
    int amplification = 1;
    public PlayerProperties()
    {
        Init();

    }

    //角色升级属性
    public virtual void PlayerUpLevel()
    {
        bloodVolume += amplification;

    }

    //受到伤害
    public virtual void Damage(float _blood, int _sideStep = 0, bool atmor = false)
    {
        if (armor)
        {
            return;
        }

        // Each hit uses up _sideStep from sideStep: sideStep 2 absorbs a hit costing 1, the next
        // hit reaching 0 deals damage.
        sideStep -= _sideStep;
        if (sideStep > 0)
        {
            return;
        }
        bloodVolume -= _blood;

    }

    //初始化角色属性
    private void Init()
    {
        sideStep = 0;
        armor = false;
        bloodVolume = 5;
        amplification = 1;
    }

    public virtual void InitPlayerProperties()
    {
        Init();
    }
}

/*
 * Routes Unity's Awake, Start and OnDestroy into overridable Super hooks. By default it shows a
 * banner at mAdPos whenever no ad is visible, checking every two seconds. On destroy it stops all
 * tweens and 2D sound effects, and Escape sends action 16.
 */
using UnityEngine;
public class PBase : MonoBehaviour {
	protected Common.AdsPosition mAdPos = Common.AdsPosition.Bottom;
    void Awake() {
        SuperAwake();
    }

    void Start() {
        SuperStart();
    }

    void OnDestroy() {
        SuperDestroy();
    }

    protected virtual void SuperAwake() { 
    }

    protected virtual void SuperStart() { 
        // The repeat finds OnBannerShow by name, so renaming that method stops the polling without
        // a compile error. Overrides that skip base.SuperStart also lose it.
        InvokeRepeating("OnBannerShow", 0, 2);
    }

    protected virtual void SuperDestroy() {
        DG.Tweening.DOTween.KillAll();
        WJSound2D.StopAllEffect();
    }

    protected void OnBannerShow() {
        if (!WJUtils.IsAdsVisible()) {
            ShowBanner();
        }
    }

    protected void ShowBanner() {
        Common.ShowAds(mAdPos);
    }

    protected void HideAds() {
        WJUtils.HideAds();
    }

    protected void RemoveBanner() {
        WJUtils.RemoveAds();
    }

    void LateUpdate() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
			WJUtils.CallAction_Void(16, string.Empty);
        }
    }
}

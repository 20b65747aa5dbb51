/*
 * Drives the in-game HUD and its popup panels. Each frame, Update redraws the countdown clock and
 * the speed readout from gameRule.time and the player car's rigidbody, so gameRule must be set
 * before the first frame. The pause, win and fail panels are switched on and animated through
 * UITween. SetWinInfo fills the results screen and adds up its three bonuses. ToggleSkipButton
 * swaps the skip button with the driving controls.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CarParkUICtrl : MonoBehaviour
{
    public CarParkGameRule gameRule;

    public Text gameTimeText;
    public Text infoText;

    public Text speedText;
    public GameObject pause;
    public GameObject win;
    public GameObject fail;
    public Text goodText;

    public Text starCountText;
    public Text starRatioText;
    public Text starBonusText;
    public Text timeCountText;
    public Text timeRatioText;
    public Text timeBonusText;
    public Text goodCountText;
    public Text goodRatioText;
    public Text goodBonusText;
    public Text totalBonus;



    public Button skipButton;
    public Transform controlButtonsRoot;

    public GameObject blackmask;

    public bool isShowFail;

    public GameObject[] ctrls;

    void Start()
    {
        // The black mask is removed half a second after start, whatever else happens.
        Destroy(blackmask, 0.5f);
        FreashCtrl();
    }

    /// <summary>
    /// Opens the pause.
    /// </summary>
    public void OpenPause()
    {
        pause.SetActive(true);
        UITween.ShowTween("Pause");
        // This cancels a ClosePause deactivation that may still be pending. Without it, reopening
        // pause within a second of closing it would have the old delayed call hide the panel
        // again.
        DOTween.Kill("ClosePause", false);
    }

    /// <summary>
    /// Closes the pause.
    /// </summary>
    public void ClosePause()
    {
        FreashCtrl();
        UITween.HideTween("Pause");
        // The panel stays active for one second so the hide tween can play. The true argument
        // makes the delay ignore Time.timeScale, and the "ClosePause" id lets OpenPause cancel it.
        DOVirtual.DelayedCall(1, delegate () { pause.SetActive(false); }, true).SetId("ClosePause");
    }

    /// <summary>
    /// Opens the fail.
    /// </summary>
    public void OpenFail()
    {
        // The fail panel and sound appear only while isShowFail is false.
        if (!isShowFail)
        {
            MasterAudio.PlaySound("Fail");
            fail.SetActive(true);
            UITween.ShowTween("Fail");
        }
    }

    public void OpenWin()
    {
        win.SetActive(true);
        UITween.ShowTween("win");
    }

    /// <summary>
    /// Freshs the CTRL.
    /// </summary>
    public void FreashCtrl()
    {
        for (int i = 0; i < ctrls.Length; i++)
        {
            ctrls[i].SetActive(false);
        }
        // PlayerPrefs returns 0 when "CtrlType" was never saved, so the first control scheme is
        // the default.
        ctrls[PlayerPrefs.GetInt("CtrlType")].SetActive(true);
    }



    public void SetWinInfo(
        string starCount,
        string starsRatio,
        int starsTotalBouns,
        string timeCount,
        string timeRatio,
        int timeTotalBouns,
        string goodsCount,
        string goodsRatio,
        int goodsTotalBouns)
    {
        starCountText.text = starCount;
        starRatioText.text = starsRatio;
        starBonusText.text = "" + starsTotalBouns;
            
        timeCountText.text = timeCount;
        timeRatioText.text = timeRatio;
        timeBonusText.text = "" + timeTotalBouns;

        goodCountText.text = goodsCount;
        goodRatioText.text = goodsRatio;
        goodBonusText.text = "" + goodsTotalBouns;

        // The total is the sum of the three integer bonuses. For example, 200 + 5 + 30 shows
        // "235".
        totalBonus.text = "" + (starsTotalBouns + timeTotalBouns + goodsTotalBouns);
    }

    void Update()
    {
        FreashTime();
        FreshSpeed();
    }

    public void ShowInfo(string info)
    {
        infoText.text = info;
        UITween.ShowTween("ShowInfo");
    }

    void FreashTime()
    {
        // Worked example: a time of 125.7 gives min 2 and sec 5, which shows as "02:05".
        int min = (int)(gameRule.time / 60);    // 计算时间
        int sec = (int)(gameRule.time - min * 60);
        gameTimeText.text = min.ToString("00") + ":" + sec.ToString("00");
    }

    public void FreshSpeed()
    {
        // Metres per second times 3.6 gives km/h, which is then scaled and rounded by "f0". For
        // example, 10 m/s with scale 1 shows "36".
        speedText.text = ((gameRule.userCar.Rigidbody.velocity.magnitude * 3.6f) * speedScale).ToString("f0");
    }

    public float speedScale = 1f;
    public void SetGoodInfo(int current, int total)
    {
        goodText.text = current.ToString() + "/" + total.ToString(); 
    }

    /// <summary>
    /// 切换跳过按钮
    /// </summary>
    /// <param name="targetFlg"></param>
    public bool ToggleSkipButton(bool targetFlg)
    {
        // Returns false, and changes nothing, when no skip button is assigned.
        bool resultFlag = false;
        if (skipButton != null)
        {
            skipButton.gameObject.SetActive(targetFlg);
            if (controlButtonsRoot != null)
                controlButtonsRoot.localScale = targetFlg ? Vector3.zero : Vector3.one;
            resultFlag = true;
        }
        return resultFlag;
    }
}

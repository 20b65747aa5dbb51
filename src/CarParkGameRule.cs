using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using GameDataEditor;
using UnityEngine.Events;
using VascoGames.Rateme;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class CarParkGameRule : MonoBehaviour
{
    public int level { get { return Main.Sington().GetUserData().nowlevel; } }

    public SmoothFollow followCamera;

    public GameObject player;

    public RCCCarControllerV2 userCar;
    public BusRoadInfo busRoadInfo;

    public string[] cameraList;

    public CarParkUICtrl uiCtrl;
    
    public float time = 100;
    public int missionCount { get { return MissionLeftCount(); } }

    public float hp = 3;

    public int nowCameraIndex;

    public List<DancePeople> peopleList = new List<DancePeople>();
    public int goodRewardRation
    {
        get
        {
            return Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).peopleAwardRatio;
        }
    }

    public bool loadExcelData = false;
    public bool isFail;
    public bool iswin;
    public bool EditorLevel;
    public float timeLeftRewardRatio;
    public TrafficCtrlCenter trafficCtrlCenter;

    public LevelCreator levelCreator;
    public PeoplePrefabLoader levelPeoplePrefabLoader;
    public GameDataEditor.GDELevelDataData currentLevelData;
    public float specialAreaMaxDistance = 30;
    public float specialAreaViewDuration = 1;
    public SpecialArea[] specialAreaList;

    #region ParkingLotArrow
    public ParkingLotArrow parkingLotArrow;
    public ArrowPositionList arrowPositionList;
    public bool enableOutSideParkingLotOpenDoor = true; // 客户要求在外边车辆可以开门上客。
    #endregion
    public static CarParkGameRule instanse;

    public float speedScale = 1.5f;

    public float emptyBusDoorDuration = 2.5f;

    void Awake()
    {
        instanse = this;
    }

    void Start()
    {
        try
        {
            Debug.Log("插入广告");
            ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        }
        catch
        {
            Debug.Log("插入广告 Error");
        }

        NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "CheckBusParkMissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoOffOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "HitSomeThing");
        NotificationCenter.DefaultCenter.AddObserver(this, "RideCar");
        NotificationCenter.DefaultCenter.AddObserver(this, "UnRideCar");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshGoodCount");

        Invoke("PlayMusic", 0.1f);

        if (!EditorLevel)
        {
            levelCreator = Instantiate(Resources.Load("Level/Level" + Main.Sington().GetUserData().nowlevel) as GameObject).GetComponent<LevelCreator>();
            currentLevelData = Main.Sington().GetNowLevelData(level);
            time = currentLevelData.Time;
        }
        else
        {
            time = 1f;
        }

        levelCreator.InstantiateLevel();
        levelCreator.SetGetOffPeoplePosition(); // 设置下车点。
        for (int i = 0; i < levelCreator.parkingLots.Length; i++)
        {
            if (enableOutSideParkingLotOpenDoor || levelCreator.parkingLots[i] == levelCreator.startParkingLot || levelCreator.parkingLots[i] == levelCreator.finalParkingLot)
            {
                levelCreator.parkingLots[i].ToggleDoorTrigger(true);
            }
            else
            {
                levelCreator.parkingLots[i].ToggleDoorTrigger(false);
            }
        }
        levelPeoplePrefabLoader = GameObject.Instantiate(levelCreator.currentLevelMap.peoplePrefabLoader.gameObject).GetComponent<PeoplePrefabLoader>();
        for (int index = 0; index < levelCreator.motorGetOnAreaList.Count; index++)
        {
            this.peopleList.AddRange(levelCreator.motorGetOnAreaList[index].CreatePeople(levelPeoplePrefabLoader, currentLevelData.peopleCount[Mathf.Clamp(index, 0, currentLevelData.peopleCount.Count - 1)]));
        }

        GameObject bus = Instantiate(Resources.Load("Bus/" + Main.Sington().GetUserData().nowcar), levelCreator.startPoint.transform.position, levelCreator.startPoint.transform.rotation) as GameObject;
        userCar = bus.GetComponent<RCCCarControllerV2>();
        busRoadInfo = bus.GetComponentInChildren<BusRoadInfo>();
        levelCreator.startPoint.SetActive(false);
        arrowPositionList = userCar.gameObject.GetComponentInChildren<ArrowPositionList>();

        trafficCtrlCenter.playerTarget = bus.transform;
        vehicleDetailControls = GameObject.FindObjectsOfType<VehicleDetailControl>();
        for (int i = 0; i < vehicleDetailControls.Length; i++)
        {
            vehicleDetailControls[i].speedScale = speedScale;
            vehicleDetailControls[i].Init(HeadlightState.None, WarningFlag.None);
            vehicleDetailControls[i].engineRmpSlot.maxDelataSpeed = engineRmpSlotMaxDelataSpeed;
            vehicleDetailControls[i].vehicleSteeringWheelMoveSpeed = vehicleSteeringWheelMoveSpeed;
        }

        if (parkingLotArrow == null)
        {
            parkingLotArrow = FindObjectOfType<ParkingLotArrow>();
        }

        if (parkingLotArrow != null)
        {
            parkingLotArrow.Init(levelCreator.parkingLots, levelCreator, this);
        }

        if (!parkingLotArrow.SearchFirstMission())
        {
            parkingLotArrow.SearchExit();
        }

        ChangeCameraByName(cameraList[nowCameraIndex], true);
        if (missionCount != 0 && levelCreator.finalPoint != null)
        {
            levelCreator.finalPoint.SetActive(false);
        }

        if (Main.Sington().GetUserData().nowlevel == 1)
        {
            // 第一关加几个Tip特殊处理。
            DOVirtual.DelayedCall(2, delegate ()
            {
                ShowTip1();
            }, true);
        }

        FreshGoodCount(null);

        // 给僵尸一个指针，来指向主角。
        ZombieCenter.Sington().playerTransform = userCar.transform;
    }

    void ShowTip1()
    {
        Instantiate(Resources.Load("Tip1"));
    }

    void ShowTip1Two()
    {
        Instantiate(Resources.Load("Tip1-2"));
    }

    public void ShowTip2()
    {
        Instantiate(Resources.Load("Tip2"));
    }

    void PlayMusic()
    {
        MasterAudio.StartPlaylist("InGame");
        MasterAudio.TriggerRandomPlaylistClip();
    }

    void Update()
    {
        for (int i = 0; i < vehicleDetailControls.Length; i++)
        {
            vehicleDetailControls[i].ToggleFirstCameraView(followCamera.isFirstPerson);
        }

        if (userCar.motorInput < -0.05f)
        {
            if (userCar.speed > userCar.maxspeed * backwardSpeedMaxPercent)
            {
                userCar.Rigidbody.velocity = userCar.Rigidbody.velocity.normalized * (userCar.maxspeed / 3.0f * backwardSpeedMaxPercent);
            }
        }
        if (!EditorLevel)
        {
            if (time > 0 && userCar.canControl && !isFail && !iswin)
                time -= Time.deltaTime;
        }
        else
        {
            time += Time.deltaTime;
        }

        if (time <= 0 && !isFail)
        {
            isFail = true;
            uiCtrl.ShowInfo("Time Out!");
            DOVirtual.DelayedCall(1, ShowFail, true);
            MasterAudio.PlaySound("TimeOut");
        }
    }

    void ShowFail()
    {
        try
        {
            Debug.Log("插入广告");
            ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        }
        catch
        {
            Debug.Log("插入广告 Error");
        }

        TimeManager.scale = 0;
        uiCtrl.OpenFail();
    }

    void ParkComplete(NotificationCenter.Notification note)
    {
        MasterAudio.PlaySound("vehicleBrake");
        if (currentParkingMission != null)
        {
            ChangeCameraByName("Camera2", false);
        }
        else
        {
            ChangeCameraByName("Camera2Hospital", false);
        }

        userCar.canControl = false;

        if (busRoadInfo.currentFianlParkMission == null)
        {
            busPeopleGoInFlag = true;
            busPeopleGooffFlag = true;
        }
        else
        {
            DOVirtual.DelayedCall(1.0f, delegate ()
            {
                uiCtrl.ToggleSkipButton(true);
            }, false);
        }
    }

    void BusPeopleGoInOver(NotificationCenter.Notification note)
    {
        busPeopleGoInFlag = false;
        CheckBusParkMissionComplete();
    }

    void BusPeopleGoOffOver(NotificationCenter.Notification note)
    {
        busPeopleGooffFlag = false;
        CheckBusParkMissionComplete();
    }

    public void CheckBusParkMissionComplete()
    {
        if (busPeopleGoInFlag || busPeopleGooffFlag)
        {
            return;
        }

        UITween.HideTween("OpenBusDoor");
        UITween.HideTween("OpenBackDoor");
        SoundsStmosphere.Instance.CloseBusDoor();

        // 这里加个判断，第一关车停下加2个Tip。
        if (!showLevelOneFirstStationComplete)
        {
            if (this.level == 1)
            {
                DOVirtual.DelayedCall(1f, delegate()
                {
                    ShowTip1Two();
                }, true);
                showLevelOneFirstStationComplete = true;
            }
            if (this.level == 2)
            {
                DOVirtual.DelayedCall(1f, delegate ()
                {
                    ShowTip2();
                }, true);
                showLevelOneFirstStationComplete = true;
            }
        }

        uiCtrl.ToggleSkipButton(false);

        if (useGetOff)
        {
            busRoadInfo.getOffList.AddRange(busRoadInfo.currentGetInList);
        }

        busRoadInfo.currentGetInList.Clear();
        userCar.canControl = true;
        ChangeCameraByName(cameraList[nowCameraIndex], false);
        if (busRoadInfo.currentFianlParkMission == null)
        {
            Debug.Log("Empty Final Park Mission Count Left :" + missionCount);
            if (levelCreator.startParkingLot != null && levelCreator.startParkingLot.IsParkAreaInParkingLot(userCar.transform))
            {
                parkingLotArrow.SearchExit();
            }
            if (missionCount == 0)
            {
                if (levelCreator.finalPoint != null)
                {
                    levelCreator.finalPoint.SetActive(true);
                    if (levelCreator.lastStopMission != null && levelCreator.lastStopMission == currentParkingMission)
                    {
                        parkingLotArrow.SearchFinalParking();
                    }
                    else
                    {
                        parkingLotArrow.SearchEntrance();
                    }
                }
                else
                {
                    MissionComplete(null);
                }
            }
            FreshGoodCount(null);
        }
        else
        {
            DOVirtual.DelayedCall(1.0f, delegate ()
            {
                MissionComplete(null);
            });
            Debug.Log("It Is Final Park Mission Count Left :" + missionCount);
        }
    }



    void MissionComplete(NotificationCenter.Notification note)
    {
        iswin = true;
        MissionCompleteWithDelay();
    }

    void MissionCompleteWithDelay()
    {
        userCar.canControl = false;
        MasterAudio.StopAllPlaylists();
        MasterAudio.PlaySound("LevelComplete");
        DOVirtual.DelayedCall(2, ShowWinUI, true);
    }

    private void RideCar(NotificationCenter.Notification note)
    {
        player.SetActive(false);
        followCamera.ChangeCameraByName("Camera2");
        followCamera.target = (note.data["RideCar"] as GoUpTriger).car.transform;
    }

    void UnRideCar(NotificationCenter.Notification note)
    {

        player.SetActive(true);
        player.transform.position = (note.data["RideCar"] as GoUpTriger).transform.position;
        followCamera.ChangeCameraByName("Camera1");
        followCamera.target = player.transform;
    }

    void ShowWinUI()
    {
        try
        {
            Debug.Log("插入广告");
            ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        }
        catch
        {
            Debug.Log("插入广告 Error");
        }

        TimeManager.scale = 0;
        uiCtrl.OpenWin();
        UITween.SetTweenHide("winOver");
        UITween.SetTweenHide("Star1");
        UITween.SetTweenHide("Star2");
        UITween.SetTweenHide("Star3");
        int stars = 0;

        float delayTweenScale = 1;

        if (time > Main.Sington().GetNowLevelData(level).g1st)
        {
            delayTweenScale += .3f;
            UITween.ShowTween("Star1");
            stars++;
        }

        if (time > Main.Sington().GetNowLevelData(level).g2st)
        {
            UITween.ShowTween("Star2");
            stars++;
            delayTweenScale += .3f;
        }

        if (time > Main.Sington().GetNowLevelData(level).g3st)
        {
            UITween.ShowTween("Star3");
            stars++;
            delayTweenScale += .3f;
        }

        int baseMoney = 0;
        int starCount = 0;
        if (stars > Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars)
        {
            starCount = stars - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars;
            baseMoney = (stars - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars) * Main.Sington().GetNowLevelData(level).money;

            Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars = stars;
        }
        Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1)?.isunlcok = true;

        uiCtrl.SetWinInfo(
                            "x" + starCount,
                            "x" + Main.Sington().GetNowLevelData(level).money,
                            baseMoney,
                            "x" + (int)time + "s",
                            "x0.1",
                            (int)(time * timeLeftRewardRatio),
                            "x" + GetCurrentInCarDancePeople().ToString(),
                            "x" + goodRewardRation,
                            GetCurrentInCarDancePeople() * goodRewardRation
                            );

        Main.Sington().GetUserData().money += baseMoney + (int)(time * timeLeftRewardRatio) + (GetCurrentInCarDancePeople() * goodRewardRation);

        DOVirtual.DelayedCall(delayTweenScale, delegate ()
        {
            UITween.ShowTween("winOver");
        }, true);


        List<string> values = Main.Sington().GetKeysBySchema("Car");
        for (int i = 0; i < values.Count; i++)
        {
            GDECarData curCar;
            GDEDataManager.DataDictionary.TryGetCustom(values[i], out curCar);
            if (curCar.isunlcok == false && Main.Sington().GetUserData().money >= curCar.money)
            {
                DOVirtual.DelayedCall(delayTweenScale, delegate ()
                {
                    UITween.ShowTween("ToBuyNewCar");
                }, true);
                break;
            }
        }

        UITween.HideTween("RateOver");

        DOVirtual.DelayedCall(delayTweenScale + .5f, delegate ()
        {
            RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(), () => { UITween.ShowTween("RateOver"); });
        }, true);
    }

    [ContextMenu("AddLevelId")]
    public void AddLevelId()
    {
        RatemeLevelHandler.GetInstance().CompleteLevel(UnityEngine.Random.Range(int.MinValue, int.MaxValue).ToString(), () => { MessageBox.ShowTip("Show Button", "OK"); });
    }

    void HitSomeThing(NotificationCenter.Notification note)
    {
    }

    /// <summary>
    /// Cameras the next change.
    /// </summary>
    public void CameraNextChange()
    {
        if (!userCar.canControl)
            return;
        nowCameraIndex = nowCameraIndex + 1;
        if (nowCameraIndex == cameraList.Length)
            nowCameraIndex = 0;
        ChangeCameraByName(cameraList[nowCameraIndex], false);
    }

    /// <summary>
    /// Shows the pause.
    /// </summary>
    public void ShowPause()
    {
        if (!userCar.canControl)
            return;
        TimeManager.scale = 0;
        uiCtrl.OpenPause();
    }

    /// <summary>
    /// Hides the pause.
    /// </summary>
    public void HidePause()
    {
        TimeManager.scale = 1;
        uiCtrl.ClosePause();
    }

    /// <summary>
    /// Changes the music.
    /// </summary>
    public void ChangeMusic()
    {
        MasterAudio.ChangePlaylistByName("InGame", true);
    }

    //在UIonMenu（）下上调用当前方法，加载新场景。
    public void OnMenu()
    {
        TimeManager.scale = 1;
        Loading.LoadScene("Cover", "Loading");
    }

    //在OnLevelSelect（）上调用当前方法  当前新的现场。
    public void OnLevelSelect()
    {
        TimeManager.scale = 1;
        Loading.LoadScene("Garage", "Loading");
    }

    //在OnReset（）里边调用当前方法，加载新场景。
    public void OnReset()
    {
        TimeManager.scale = 1;
        Loading.LoadScene(Application.loadedLevelName, "Loading");
    }

    //在OnNextLevel（）中调用当前方法，加载新场景。
    public void OnNextLevel()
    {
        TimeManager.scale = 1;
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) == null)
            Loading.LoadScene("Cover", "Loading");
        else
        {
            Main.Sington().GetUserData().nowlevel++;
            Loading.LoadScene("Garage", "Loading");
        }
    }

    [ContextMenu("MissionLeftCount")]
    public int MissionLeftCount()
    {
        int missionCount = 0;
        for (int i = 0; i < levelCreator.motorGetOnAreaList.Count; i++)
        {
            if (levelCreator.motorGetOnAreaList[i] != null && !levelCreator.motorGetOnAreaList[i].missionComplete)
            {
                missionCount++;
            }
        }
        return missionCount;
    }

    public void ChangeCameraByName(string targetCameraName, bool ignoreTimedeltaTime = false)
    {
        if (targetCameraName == "Camera2")
        {
            followCamera.target = userCar.transform.FindChild("CameraTarget2");
        }
        else
        {
            followCamera.target = userCar.transform.FindChild("CameraTarget");
        }
        followCamera.ChangeCameraByName(targetCameraName);
        if (ignoreTimedeltaTime)
        {
            followCamera.UpdateCamera(true);
        }
        arrowPositionList.CheckArrowPosiitonList(parkingLotArrow, followCamera.cameraName);
        if (followCamera.isFirstPerson)
        {
            UITween.HideTween("UIDashboard");
        }
        else
        {
            UITween.ShowTween("UIDashboard");

        }
    }

    public int GetCurrentInCarDancePeople()
    {
        int count = 0;
        for (int i = 0; i < peopleList.Count; i++)
        {
            if (peopleList[i].HasGetOn())
            {
                count++;
            }
        }
        return count;
    }

    public int GetTotalPeople()
    {
        return peopleList.Count;
    }

    public void FreshGoodCount(NotificationCenter.Notification note)
    {
        uiCtrl.SetGoodInfo(GetCurrentInCarDancePeople(), GetTotalPeople());
    }

    public bool useGetOff = false;
    public BusParkMission currentParkingMission;
    public bool busPeopleGoInFlag;
    public bool busPeopleGooffFlag;

    public VehicleDetailControl[] vehicleDetailControls;

    public void OnSkipButtonClick()
    {
        if (currentParkingMission != null)
        {
            FadeEffect.DoFade(0.5f);
            currentParkingMission.CanceNextPeopleInvoke();
            DOVirtual.DelayedCall(0.5f, delegate ()
            {
                currentParkingMission.SkipGetIn();
            }, true);
        }
        else if (busRoadInfo.currentFianlParkMission != null)
        {
            FadeEffect.DoFade(0.5f);
            busRoadInfo.currentFianlParkMission.CanceNextPeopleInvoke();
            DOVirtual.DelayedCall(0.5f, delegate ()
            {
                busRoadInfo.currentFianlParkMission.SkipGetIn();
            }, true);
        }
        uiCtrl.ToggleSkipButton(false);
    }

    public bool showLevelOneFirstStationComplete = false;

    public static void LoadCurrentLevel()
    {
        if (Main.Sington().GetUserData().isDayTime)
        {
            Loading.LoadScene("ingameDay", "Loading");
        }
        else
        {
            Loading.LoadScene("ingameNight", "Loading");
        }
    }

    public float engineRmpSlotMaxDelataSpeed = 0.2f;

    public float vehicleSteeringWheelMoveSpeed = 30f;
    public float backwardSpeedMaxPercent = 0.5f;
    public float backwardEngineRpmPercent = 0.5f;


}

/*
 * Runs one play session. At start it reads PlayerPrefs for the chosen task, free mode and vehicle
 * index. It keeps the matching level and vehicle active and destroys the other entries. InitLevels
 * must run before InitRickShaw and initRickShawAssets, because they read SelectedLevelInfo. The
 * cargo counter is set from the chosen asset group and counted down by ResetTarget. Finishing
 * computes stars and coins, saves progress and unlocks, and shows the result. UI buttons pause by
 * scaling time and restart or advance by reloading the scene.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


[Serializable]
public class TruckGamePlay : MonoBehaviour
{
    public GameObject[] TLevels;
    public int LevelNo = 0;
    private int lockFrom;
    public GameObject[] RickShaws;
    public GameObject SelectedRickShaw = null;
    public LevelInfoRickShaw[] Levels;
    public LevelInfoRickShaw SelectedLevelInfo = null;
    public GameObject GameCompleteController;
    public GameObject GameOverController;
    public Text ObjectiveText;
    public Text MainObjectiveText;

    public GameObject PausedController;
    public GameObject OutOfFuelController;
    public GameObject TimesUpController;

    public bool isRickShawDriveModeEnabled = false;

    public GameObject BlackOut;
    public AudioListener aListener;

    public SoundController GameSounds;
    public GameObject loading;

	public bool isArrowControll;
	public GameObject ArrowIcon;
	public GameObject SteeringIcon;
	public GameObject Arrow;
	public GameObject Steering;
	public int maxtarget;
	public int currenttarget;
	public Text TargetText;
	public int earnedCoinCount;
	public Text EarnedCoinText;
	private GameObject SelectedAssets;
	public GameObject targetController;

	 public GameObject[] assetsIcon;
	 public GameObject fLevelTCollider;
	 public GameObject gameCompleteStars;
	 public GameObject TimeObj;
	 public GameObject GameDriveControlls;
	 public GameObject cameraSelection;
	 public GameObject AutoPassenger;

	 public bool isCargoAuto;
	 public bool isFreeMode;
	 public GameObject timerControler;
	 public GameObject pakingController;
	    
	public GameObject HelpTextController; 
	public GameObject ObjectTarget; 
	public GameObject PhotoTarget; 
	public GameObject CheckPointTarget; 

	public GameObject flash;
	public GameObject[] FreePositions;

    public GameObject help;

    public int newStar;

    public virtual void Start ( ) 
	{
		flash.SetActive(false);
        help.SetActive(false);
		// NextClick writes this value before reloading, so a "Next" press arrives here as the
		// following level index.
		LevelNo = PlayerPrefs.GetInt("SelectedTask");
		if (PlayerPrefs.GetInt("FreeMode") == 1)
			isFreeMode = true;
		else
			isFreeMode = false;

		earnedCoinCount = 0;
        loading.SetActive(false);

		// This only holds in free mode, because InitRickShaw replaces it from the vehicle index.
		if (PlayerPrefs.GetInt("SelectedBus") == 1)
			isCargoAuto = true;
		else
			isCargoAuto = false;

		// Both control sets start hidden with the arrow icon shown, so the first ControllSwitch
		// press turns steering on.
		isArrowControll = true;
		Arrow.SetActive(false);
		Steering.SetActive(false);
		ArrowIcon.SetActive(true);
		SteeringIcon.SetActive(false);

		if (fLevelTCollider)
		{
			fLevelTCollider.SetActive(false);
			if (LevelNo == 0)
				fLevelTCollider.SetActive(true);
		}
		if (LevelNo == 0)
			targetController.SetActive(false);

		InitValues();
		HelpTextController.SetActive(true);

		if (isFreeMode)
		{
			InitFreeModeRickShaw();
			timerControler.SetActive(false);
			pakingController.SetActive(false);
		}
		else
		{

			InitLevels();
			InitRickShaw();
			timerControler.SetActive(false);
			pakingController.SetActive(false);
		}
		   
        // A stored 0 means the help hint was never dismissed; CameraSwitch writes another value
        // once it has been seen.
        if (PlayerPrefs.GetInt("firsttimeHelp") == 0)
            Invoke("inithelp", 10f);

   

        InitCameraSel();

		initRickShawAssets();
	}

    public virtual void inithelp()
    {
       help.SetActive(true);
    }

    public virtual void Awake ( ) 
	{
		InitJeep();
	}

	public virtual void InitJeep ( ) 
	{
		ObjectTarget.SetActive(false);
		PhotoTarget.SetActive(false);
		CheckPointTarget.SetActive(false);
	}

	public virtual void InitFreeModeRickShaw ( ) 
	{
		for (int i = 0; i < RickShaws.Length; i++)
		{
			// Every index except the stored one is destroyed and nulled, so afterwards RickShaws
			// holds one live entry.
			int playerSelectedBusNum = PlayerPrefs.GetInt("SelectedBus");
			if (i == playerSelectedBusNum)
			{
				RickShaws[i].SetActive(true);	
				SelectedRickShaw = RickShaws[i];

				 // Integer Range excludes 10, so this picks index 0 to 9, and FreePositions needs
				 // at least ten entries.
				 int rand = UnityEngine.Random.Range(0, 10);
				 SelectedRickShaw.transform.position = FreePositions[rand].transform.position;
				 SelectedRickShaw.transform.rotation = FreePositions[rand].transform.rotation;

				if (!isCargoAuto)
				{
					// For the non-cargo vehicle, the first three children of the vehicle are
					// hidden. AutoPassenger ends up pointing at the third child, which Destination
					// hides on arrival.
					for(int ct = 0; ct < 3; ct++)
					{
					AutoPassenger = SelectedRickShaw.transform.GetChild(ct).gameObject;
					AutoPassenger.SetActive(false);
					}
				}
			}
			else
			{
				Destroy(RickShaws[i]);
				RickShaws[i] = null;
			}
		}
	}

	public virtual void InitCameraSel ( ) 
	{
		// This goes to SmoothFollow.SelectedCamera, so the camera follows whichever vehicle
		// survived initialisation.
		cameraSelection.SendMessage("SelectedCamera", SelectedRickShaw.transform);
	}

	public virtual void TgleGear ( ) 
	{
		 SelectedRickShaw.SendMessage("ToggleGear");
	}

	public virtual void RacePressed ( ) 
	{
		 SelectedRickShaw.SendMessage("RaceDidPressed");
	}

	public virtual void RaceUnPressed ( ) 
	{
		 SelectedRickShaw.SendMessage("RaceDidUnPressed");
	}
	public virtual void CameraSwitch ( ) 
	{
        // Pressing this the first time hides the hint and records it, so later loads do not
        // schedule inithelp again.
        if (PlayerPrefs.GetInt("firsttimeHelp") == 0)
        {
            help.SetActive(false);
            PlayerPrefs.SetInt("firsttimeHelp", 11);
        }

    }

    public virtual void ControllSwitch ( ) 
	{
		if(!isArrowControll)
		{
			Arrow.SetActive(true);
			Steering.SetActive(false);
			ArrowIcon.SetActive(false);
			SteeringIcon.SetActive(true);
			isArrowControll = true;
		}
		else
		{
			Arrow.SetActive(false);
			Steering.SetActive(true);
			ArrowIcon.SetActive(true);
			SteeringIcon.SetActive(false);

			isArrowControll = false;
		}
	}

	public virtual void initRickShawAssets ( ) 
	{
		// An index of -1 means the level carries no cargo, and the counter is left as it is.
		if (SelectedLevelInfo.selectedAssetsIndex == -1)
			return;

		Debug.Log("Assests ");
		GameObject RickShawObj = SelectedRickShaw.transform.GetChild(0).gameObject;
		// The children of the vehicle's first child are the cargo groups. assetsIcon is indexed in
		// the same way, so it must have at least as many entries as there are groups.
		for (int i = 0; i < RickShawObj.transform.GetChildCount(); i++)
		{
			if (i == SelectedLevelInfo.selectedAssetsIndex)
			{
				 RickShawObj.transform.GetChild(i).gameObject.SetActive(true);
				 SelectedAssets = RickShawObj.transform.GetChild(i).gameObject;
				 assetsIcon[i].SetActive(true);
			}
			else
			{
				 RickShawObj.transform.GetChild(i).gameObject.SetActive(false);
				 assetsIcon[i].SetActive(false);
			}


		}
		if (SelectedAssets)
		{
			// Each child of the chosen group counts as one cargo item; for example, 5 drums show
			// as "5 / 5".
			maxtarget = SelectedAssets.transform.GetChildCount();
			currenttarget = maxtarget;
			TargetText.text = currenttarget.ToString() + " / " + maxtarget.ToString();
		}
	}

	public virtual void ResetTarget ( ) 
	{
		// AssetCollistionHandler calls this each time a cargo item hits the ground. Once the count
		// reaches 0 or less, the level fails.
		currenttarget --;
		if (currenttarget > 0)
			TargetText.text = currenttarget.ToString() + " / " + maxtarget.ToString();
		else
		{
			TargetText.text = currenttarget.ToString() + " / " + maxtarget.ToString();
			GameOver();
		}
	}

	public virtual void SelectingVehicle ( int index ) 
	{
	}

	public virtual void InitRickShaw ( ) 
	{
		for (int i = 0; i < RickShaws.Length; i++)
		{
			int playerSelectedBusNum = PlayerPrefs.GetInt("SelectedBus");
			if (i == playerSelectedBusNum)
			{

				// Vehicle 0 is the passenger one and every other index carries cargo. This decides
				// the scoring branch in ManagingStars.
				if(i == 0)
				isCargoAuto = false;
				else
				isCargoAuto = true;

				RickShaws[i].SetActive(true);
				SelectedRickShaw = RickShaws[i];
				if (!isFreeMode)
				{
					SelectedRickShaw.transform.position = SelectedLevelInfo.RickShawPosition.transform.position;
					SelectedRickShaw.transform.rotation = SelectedLevelInfo.RickShawPosition.transform.rotation;
				}
			}
			else
			{
				Destroy(RickShaws[i]);
				RickShaws[i] = null;
			}
		}
	}

	public virtual void DisSelectingVehicle ( ) 
	{
		InvokeRepeating("StoppingVehicle", 0.1f, 0.1f);
	}

	public virtual void StoppingVehicle ( ) 
	{
	}

	public virtual void InitValues ( ) 
	{
		TimesUpController.SetActive(false);
		OutOfFuelController.SetActive(false);
		GameOverController.SetActive(false);
		GameCompleteController.SetActive(false);
		PausedController.SetActive(false);
		isRickShawDriveModeEnabled = false;
	}

	public virtual void ManageLevels ( ) 
	{
		for (int i = 0; i < TLevels.Length; i++)
		{
			if (i == LevelNo)
				TLevels[i].SetActive(true);
			else
			{
				Destroy(TLevels[i]);
				TLevels[i] = null;
			}
		}
	}

	public virtual void InitLevels ( ) 
	{
		ManageLevels();

		if (!isFreeMode)
		{
			// LevelNo indexes Levels directly, so Levels needs an entry for every task index that
			// can be stored.
			SelectedLevelInfo = Levels[LevelNo];
			ObjectiveText.text = SelectedLevelInfo.LevelHelpText;
			MainObjectiveText.text = SelectedLevelInfo.ObjectiveText;


			if (SelectedLevelInfo.isObjectCollection)
			{
				ObjectTarget.SetActive(true);
				// Both timers start 2 s after setup. They pass the level's LTime to the StartTimer
				// receiver on the target's first child.
				Invoke("StartObjectTargetTimer", 2f);
				Debug.Log("StartTimer");
			}
			
			if (SelectedLevelInfo.isPhotoCaptured)
				PhotoTarget.SetActive(true);
			
			if (SelectedLevelInfo.isCheckpoint)
			{
				CheckPointTarget.SetActive(true);
				Invoke("StartCheckPointTargetTimer", 2f);
			}
		}
	}
	public virtual void StartCheckPointTargetTimer ( ) 
	{
		CheckPointTarget.transform.GetChild(0).gameObject.SendMessage("StartTimer", SelectedLevelInfo.LTime);
	}

	public virtual void StartObjectTargetTimer ( ) 
	{
		ObjectTarget.transform.GetChild(0).gameObject.SendMessage("StartTimer", SelectedLevelInfo.LTime);
	}

	public virtual void initPlayerPosition ( GameObject player ) 
	{
		if (SelectedLevelInfo != null && player)
		{
		}
	}

	public virtual void JeepGameCompleted ( ) 
	{
		Invoke("ShowGameComplete", 0.5f);
	}

	public virtual void ShowGameComplete ( ) 
	{
		// ManagingStars runs right away, so newStar is already set when FinalGameComplete draws
		// the stars half a scaled second later.
		Invoke("FinalGameComplete", 0.5f);
		/// HERE TO MANAGE STAR SYSTEM ;;
		ManagingStars();

	}

	public virtual void ManagingStars ( ) 
	{
		/// HERE TO MANAGE STAR SYSTEM ;;

		string key = "Star" + LevelNo;
		// This is the share of cargo still on board. For example, 3 of 4 left gives 75, which
		// earns 2 stars and 150 coins. 4 of 4 gives 3 stars and 200 coins, and 1 of 4 (25) gives 1
		// star and 100 coins.
		float percent = (float)currenttarget / maxtarget * 100;
		Debug.Log("percent" + percent);
		int takenStar = PlayerPrefs.GetInt(key);
		// The passenger vehicle always earns 3 stars and 300 coins, whatever the count.
		if (!isCargoAuto)
		{
			newStar = 3;
			earnedCoinCount = 300;
		}
		else
		{
			if (percent == 100)
			{
				newStar = 3;
				earnedCoinCount = 200;
			}
			else
			{
				if (percent >= 50 && percent < 100)
				{
					newStar = 2;
					earnedCoinCount = 150;
				}
				else
				{
					// When percent is 0, no branch matches, so newStar and earnedCoinCount keep
					// whatever values they had.
					if (percent > 0 && percent < 50)
					{
						newStar = 1;
						earnedCoinCount = 100;
					}
				}
			}
		}
		EarnedCoinText.text = earnedCoinCount.ToString();
		// Coins are added to a running total. The star count is stored only when it beats the
		// saved best for this level.
		PlayerPrefs.SetInt("BusTotalCoins", earnedCoinCount + PlayerPrefs.GetInt("BusTotalCoins"));
		if (takenStar < newStar)
			PlayerPrefs.SetInt(key, newStar);
	}

	public virtual void TuKhichMeriPhoto ( ) 
	{
		GameSounds.photoAudioSource.Play();
	}

	public virtual void FinalGameComplete ( ) 
	{
		GameObject.Find("AdInitializer").SendMessage("ShowGameCompleteScreenAddNonStatic");
		lockFrom = PlayerPrefs.GetInt("lockFrom");
		Debug.Log("LevelNo " + LevelNo);

		// The unlock index goes up by one only when the level just played is the newest one open,
		// and it stops at 9. For example, lockFrom 3 after playing level 3 becomes 4, while
		// replaying level 1 changes nothing.
		if (lockFrom <= LevelNo && LevelNo < 9)
		  {
				lockFrom++;
				PlayerPrefs.SetInt("lockFrom",lockFrom);
				Debug.Log("lockFrom ++ ");
		 }
		Debug.Log("lockFrom " + PlayerPrefs.GetInt("lockFrom"));

		GameCompleteController.SetActive(true);
		// All three star children are hidden first, then the first newStar of them are shown, so a
		// replay never leaves old stars visible.
		for (int i = 0; i < 3; i++)
		{
			gameCompleteStars.transform.GetChild(i).gameObject.SetActive(false);
		}
		for (int i = 0; i < newStar; i++)
		{
			gameCompleteStars.transform.GetChild(i).gameObject.SetActive(true);
		}
		// The scene is slowed almost to a stop instead of frozen. Every button that leaves the
		// screen sets the scale back to 1.
		Time.timeScale = 0.01f;
	}

	public virtual void GameOver ( ) 
	{


		GameOverController.SetActive(true);
		GameObject.Find("AdInitializer").SendMessage("ShowGameFaillScreenAddNonStatic");
		Time.timeScale = 0.000001f;
	}

	public virtual void OutOfFuel ( ) 
	{
		OutOfFuelController.SetActive(true);
		GameObject.Find("AdInitializer").SendMessage("ShowGameFaillScreenAddNonStatic");
		Time.timeScale = 0.000001f;
	}

	public virtual void TimesUp ( ) 
	{
		TimesUpController.SetActive(true);
		GameObject.Find("AdInitializer").SendMessage("ShowGameFaillScreenAddNonStatic");
		Time.timeScale = 0.000001f;
	}

	public virtual void PausedClick ( ) 
	{
		GameSounds.ButtonAudioSource.Play();
		if (isFreeMode)
			GameObject.Find("AdInitializer").SendMessage("ShowGameCompleteScreenAddNonStatic");
		Time.timeScale = 0.0001f;
		PausedController.SetActive(true);
	}

	public virtual void ResumedClick ( ) 
	{
		GameSounds.ButtonAudioSource.Play();

		Time.timeScale = 1;
		PausedController.SetActive(false);
	}

	public virtual void RestartClick ( ) 
	{
        loading.SetActive(true);
		GameSounds.ButtonAudioSource.Play();
		// timeScale is global and stays the same across a scene load, so it is reset before
		// reloading.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public virtual void NextClick ( ) 
	{
        loading.SetActive(true);
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1;
		LevelNo++;

			// Task indexes stop at 9, so pressing Next on the last level reloads that same level.
			if (LevelNo > 9)
				 LevelNo = 9;

		PlayerPrefs.SetInt("SelectedTask", LevelNo);
		Application.LoadLevel(Application.loadedLevel);
	}

	public virtual void HomeClick ( ) 
	{
        loading.SetActive(true);
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
		GameObject.Find("AdInitializer").SendMessage("ShowBackToMainMenuScreenAddNonStatic");
	}
}

/*
 * Runs one gameplay scene. On start it reads the chosen level index from the Gm singleton, turns
 * on the matching level object, moves the player to the spawn marker and the goal object to the
 * destination marker, and starts a one-second countdown. The countdown shrinks a fill bar, and
 * reaching zero runs the failure sequence. The completion coroutine turns the bar's remaining
 * width into a saved 1–3 star rating. Retry and next level both reload the current scene, so the
 * level to play is carried only in the Gm singleton's level field.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    //MiniMap
    [Header("MiniMap")]
    public GameObject MiniMap;

    //UI
    [Header("Game Dialogues")]
    public Game_Dialogues Game_Elements;

    //Sounds
    [Header("SFX Objects")]
    public SFX_Objects SFX_Elements;

    //Game Levels
    [Header("Game Levels")]
    public GameObject[] Levels;
    private int Current;

    [Header("Debug Values")]
    [Range(1, 6)]
    public int StartLevel = 1;

    //Level Time 
    private bool isTimerEnabled;
    public float LevelTime;

    //Destination
    [SerializeField]
    public GameObject Destination;

    //UI
    public GameObject GamePauseUi;

    //Player
    public GameObject SpawnPoint;
    public GameObject Player;
    public GameObject Root;
    public GameObject RccCAmera;

    //Stars
    public GameObject[] Stars;
    public GameObject[] PopUps;
    public GameObject Nextlevel;
    public Image Toggle;
    public Sprite ThirdMode;
    public Sprite Sniper;
    public GameObject SniperMode;
    public Image Fill;
    public float timer;

    public GameObject Controls;
    public GameObject shootUI;

    public GameObject PlayerCamera;
    public GameObject FinalDestination;
    public GameObject ContolsImage;
    public GameObject TimesUp;
    public Text TotalEnemies;
    public Text SlashText;

    private void OnAwake()
    {
        
    }
    private void Start()
    {
        ConsoliAds.Instance.HideBanner();
        AudioListener.pause = false;
        Time.timeScale = 1;
        Current = Gm.G_instance.level;
        Game_Elements.Timer_txt.text = Gm.G_instance.Time[Current].ToString();
       
     
        // Tag lookups only return active objects, so the level is turned on before the searches
        // for enemies, spawn and destination.
        ActivateLevel();
        SpawnPlayer();
       
        // The first tick fires at once, so one second is taken off immediately. The invoke runs on
        // scaled time, so PauseGame's zero time scale halts the countdown.
        InvokeRepeating("StartTime", 0f, 1);
        

    }



    

    private void CancelMyInvokes()
    {
        // With no arguments this cancels every pending invoke on this component, including the
        // countdown.
        CancelInvoke();
     
    }

    private void StartTime()
    {

        timer -= 1;
        // Bar width is timer/100, so a timer of 50 gives half width. Starting times above 100 give
        // a bar wider than full.
        Fill.GetComponent<RectTransform>().localScale = new Vector3(timer / 100f, 1, 1);
        if (timer <= 0 )
        {
            CancelInvoke();
            StartCoroutine(LevelFailed());

        }



  

    }
    private IEnumerator LevelFailed()
    {
        CancelInvoke();
        // The times-up banner appears only when failure came from the timer running out.
        if (timer <= 0 )
        {
            TimesUp.SetActive(true);
        }
        
      
        GameObject.Find("LevelFailedSFX").GetComponent<AudioSource>().Play();
        CancelInvoke();
        yield return new WaitForSeconds(1f);
        Game_Elements.LevelFailed.SetActive(true);
        AudioListener.pause = true;

        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowAd(4);

        }

    }
    public void SwitchPlayerPerspective()
    {
        if (SniperMode.activeInHierarchy == true)
        {
            Root.SetActive(true);
            SniperMode.SetActive(false);
            PlayerCamera.SetActive(true);
            Toggle.sprite = ThirdMode;
            ContolsImage.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            shootUI.SetActive(false);

        }
        else if (SniperMode.activeInHierarchy == false)
        {
            Toggle.sprite = Sniper;
            Root.SetActive(false);
            ContolsImage.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            PlayerCamera.SetActive(false);
            SniperMode.SetActive(true);
            shootUI.SetActive(true);
        }
    }

    private IEnumerator LevelComplete()
    {
        // At index 9 the next-level button is hidden.
        if (Current == 9)
        {
            Nextlevel.SetActive(false);
        }

        SetStar();
        CancelInvoke();
        // Writes true under "Level" plus Current+2, so Current 3 sets "Level5".
        PlayerPrefsX.SetBool("Level" + (Current + 2).ToString(), true);
        Debug.Log("Level" + (Current + 1).ToString());
        SFX_Elements.Background_SFX.SetActive(false);
        Game_Elements.LevelComplete.SetActive(true);

        GameObject.Find("LevelCompleteSFX").GetComponent<AudioSource>().Play();

        // The loop count is read back from the value SetStar has just saved, so SetStar must run
        // first. Stars and PopUps need at least three entries.
        for (int i = 0; i < PlayerPrefs.GetInt("LevelStar" + Current.ToString()); i++)
        {
            Stars[i].SetActive(true);
            PopUps[i].GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(0.9f);
        }

        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowAd(3);

        }

    }



    private void SetStar()
    {


        // Ratings come from the bar width. A width of 0.8 earns 3 stars, 0.6 earns 2 and 0.4 earns
        // 1. Exactly 0.75 is caught here and gets 3.
        if (Fill.GetComponent<RectTransform>().localScale.x >= 0.75f)
        {
            PlayerPrefs.SetInt("LevelStar" + Current.ToString(), 3);

        }
        else
        {
            if (Fill.GetComponent<RectTransform>().localScale.x >= 0.5f && Fill.GetComponent<RectTransform>().localScale.x <= 0.75f)
            {
                PlayerPrefs.SetInt("LevelStar" + Current.ToString(), 2);

            }
            if (Fill.GetComponent<RectTransform>().localScale.x < 0.5f)
            {
                PlayerPrefs.SetInt("LevelStar" + Current.ToString(), 1);
            }

        }



    }

    private void SpawnPlayer()
    {
        // Spawn player at start position
        SpawnPoint = GameObject.FindGameObjectWithTag("spawn");
        Player.transform.position = SpawnPoint.transform.position;
        Player.transform.rotation = SpawnPoint.transform.rotation;

        // Destination
        Destination = GameObject.FindGameObjectWithTag("Destination");

        FinalDestination.transform.position = Destination.transform.position;
        FinalDestination.transform.rotation = Destination.transform.rotation;
        // The destination object must have at least one child, because its first child becomes the
        // goal's camera.
        FinalDestination.GetComponent<FinalDestination>().Camera = Destination.transform.GetChild(0).gameObject;



    }

    private void ActivateLevel()
    {
        Levels[Current].SetActive(true);
        // Reloads the countdown from the same time table that Start used for the timer text.
        timer = Gm.G_instance.Time[Gm.G_instance.level];
        TotalEnemies.text = GameObject.FindGameObjectsWithTag("Enemy").Length.ToString();
        SlashText.text = "/" + GameObject.FindGameObjectsWithTag("Enemy").Length.ToString();

    }

    private void UpdateLevel()
    {
        // Unlock levels
        if (Current == Preferences.Instance.Level && Current < Levels.Length)
            Preferences.Instance.Level++;


    }

    public void PauseGame()
    {

        Time.timeScale = 0.0f;
        MiniMap.SetActive(false);
        AudioListener.pause = true;

        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowAd(2);

        }


    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        MiniMap.SetActive(true);
        AudioListener.pause = false;



    }

    public void RetryLevel()
    {
       
        Time.timeScale = 1;
        StartCoroutine(Wait(2));
        
    }

    public void NextLevel()
    {
        // Only the level index changes here. The reload in Wait restarts the scene, and Start then
        // activates this new index.
        Gm.G_instance.level = Current + 1;
        Game_Elements.LoadingScreen.SetActive(true);
        StartCoroutine(Wait(2));
        
        
    }

    public void MainMenu()
    {
        // Loads the scene with build index 1.
        Application.LoadLevel(1);

    }

    IEnumerator Wait(int level)
    {
        Game_Elements.LoadingScreen.SetActive(true);
        yield return new WaitForSeconds(2f);
        // Reloads the scene that is currently loaded. RetryLevel and NextLevel share this path and
        // differ only in the level index they leave in Gm.
        Application.LoadLevel(Application.loadedLevel);
    }

}

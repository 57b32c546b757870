/*
 * Sets up a gameplay scene at start from saved PlayerPrefs values, then serves the scene's UI
 * buttons. ModeNo picks a skybox, the shader for every material on the listed renderers, and which
 * directional lights stay on. Mode 3 also shows the rainy objects, hides the terrains and starts
 * two self-rescheduling Invoke loops for lightning flashes and thunder sound. ChapterNo, music and
 * steering then set the Packages object, the global volume and the steering input. Each handler
 * that leaves the scene first resets the static finishScript and gameOver flags, the volume and
 * Time.timeScale, because statics and the time scale carry over into the next scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UiFun : MonoBehaviour
{
    public GameObject LoadingImage;
    public GameObject[] DirectionalLights;
    public Material[] skies;
    public Shader shaderStandard, shaderMobile;
    public Renderer[] rend;
    public AudioSource ThunderEffect;
    // For Mapping Rainy City Objects
    public GameObject[] Terrains;
    public GameObject RainyChapter;
    public GameObject PausePanel;

	public GameObject Packages;

    // Use this for initialization
    void Start()
    {
        // ModeNo defaults to 1 when never saved. Any value outside 1 to 3 matches no case and
        // leaves the skybox, lights and shaders as the scene placed them.
        int ModeNo = PlayerPrefs.GetInt("ModeNo", 1);
        switch (ModeNo)
        {
            case 1:
                // For Low Quality
                // Assign Mobile Material in Game
                shaderMobile = Shader.Find("Mobile/Diffuse");

                RenderSettings.skybox = skies[0];

                // Index 2 is the light that the lightning loop flashes. Mode 1 turns only that one
                // off and leaves the other lights as they are.
                DirectionalLights[2].SetActive(false);
                for (int i = 0; i < rend.Length; i++)
                {
                    foreach (Material mat in rend[i].materials)
                    {
                        mat.shader = shaderMobile;
                    }
                }
                break;
            case 2:

                RenderSettings.ambientIntensity = 2.0f;
                // For Normal Quality
                // Assign Standard Material in Game
                shaderStandard = Shader.Find("Standard");

                RenderSettings.skybox = skies[1];

                // Unlike mode 1, every directional light goes off, including index 2.
                foreach (GameObject go in DirectionalLights)
                {
                    go.SetActive(false);
                }

                for (int i = 0; i < rend.Length; i++)
                {
                    foreach (Material mat in rend[i].materials)
                    {
                        mat.shader = shaderStandard;
                    }
                }
                break;
            case 3:
                // RainY City
                // For Rainy Chapter
                RainyChapter.gameObject.SetActive(true);

                shaderStandard = Shader.Find("Standard");

                for (int i = 0; i < rend.Length; i++)
                {
                    foreach (Material mat in rend[i].materials)
                    {
                        mat.shader = shaderStandard;
                    }
                }

                foreach (GameObject go in Terrains)
                {
                    go.gameObject.SetActive(false);
                }

                foreach (GameObject go in DirectionalLights)
                {
                    go.SetActive(false);
                }

                // These are two independent loops with different first delays: the first flash
                // comes after 0.5 s and the first thunder after 2 s. Each loop then reschedules
                // itself for as long as this component exists.
                Invoke("ThunderLightining",0.5f);
                Invoke("ThunderSoundPlay",2f);

                RenderSettings.skybox = skies[2];

                break;
        }

        // A ChapterNo other than 1 or 2 leaves Packages in its scene state.
        int ChapterNo = PlayerPrefs.GetInt("ChapterNo", 1);
        switch (ChapterNo)
        {
// Chapter No 1
            case 1:
                Packages.gameObject.SetActive(false);
                break;
// Chapter No 2
            case 2:
                Packages.gameObject.SetActive(true);
                break;
        }


        // A saved value of 0, which is also the default, means sound on. Any other value mutes the
        // whole scene through the global listener volume.
        int musicCheck = PlayerPrefs.GetInt("music", 0);

        if (musicCheck == 0)
        {
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0;
        }

        // 0 turns off both accelerometer and steering wheel, 1 picks the accelerometer and 2 the
        // steering wheel. Any other value leaves RCC_Settings.Instance untouched.
        int SteeringChecked = PlayerPrefs.GetInt("steering", 0);
        if (SteeringChecked == 0)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        if (SteeringChecked == 1)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = true;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        if (SteeringChecked == 2)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
        }
        // Send Google Analytics Screen Name Tracking
        if (GoogleAnalytics.instance && Application.loadedLevel == 0)
        {
            GoogleAnalytics.instance.LogScreen("Main Menu");
        }
    }
    // Thunder effect code for Rainy Chpater
    void ThunderSoundPlay()
    {
        ThunderEffect.Play();
        // Thunder repeats at a random gap of 3 to 5 seconds.
        Invoke("ThunderSoundPlay", UnityEngine.Random.Range(3f, 5f));
    }
    void ThunderLightining()
    {
        // The next flash is scheduled first, then index 2 lights for 0.2 to 0.5 s. The next flash
        // is at least 2 s away, so RemoveLight always runs before it.
        Invoke("ThunderLightining", UnityEngine.Random.Range(2f, 4f));
        DirectionalLights[2].SetActive(true);
        Invoke("RemoveLight", UnityEngine.Random.Range(0.2f, 0.5f));

    }
    void RemoveLight()
    {
        DirectionalLights[2].SetActive(false);
    }
    
	// Update is called once per frame
	void Update () 
    {
        // GetKey is true on every frame the key is held, not only on the frame it is pressed.
        if (Input.GetKey(KeyCode.Escape))
        {
            LoadingImage.gameObject.SetActive(true);
            finishScript.LevelDone = false;
            gameOver.GameIsOver = false;
            AudioListener.volume = 1;
            Time.timeScale = 1;
            Application.LoadLevel(2);
        }
    }
    void ShowAds()
    {
        // This is called only from Home. It shows an interstitial only when the saved NoAds value
        // is 1.
        if (PlayerPrefs.GetInt("NoAds", 0) == 1)
        {
            AdmobAd.Instance().ShowInterstitialAd();
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
    }
    public void Pause()
    {
        RCC_Camera.IsPause = true;
        // The camera flag changes at once, but time slows only 1.5 s later, in SetTime.
        Invoke("SetTime", 1.5f);
    }
    void SetTime()
    {
        // A near-zero scale rather than 0: one second of game time takes 1000 real seconds, so
        // scaled timers and physics almost stop.
        Time.timeScale = 0.001f;
    }
    public void Resume()
    {
        Time.timeScale = 1;
        RCC_Camera.IsPause = false;
    }
    public void Next()
    {
        finishScript.LevelDone = false;
        gameOver.GameIsOver = false;
        AudioListener.volume = 1;
        Time.timeScale = 1;
        LoadingImage.gameObject.SetActive(true);
        Application.LoadLevel(2);
    }
    public void Home()
    {
        RCC_Camera.IsPause = false;
        finishScript.LevelDone = false;
        gameOver.GameIsOver = false;
        AudioListener.volume = 1;
        Time.timeScale = 1;
        ShowAds();
        LoadingImage.gameObject.SetActive(true);
        // Either branch loads build index 1.
        if (Application.loadedLevel == 2)
		{
            Application.LoadLevel(1);
		}
        else
		{
            Application.LoadLevel(1);
		}
    }
    public void Restart()
    {
        RCC_Camera.IsPause = false;
        finishScript.LevelDone = false;
        gameOver.GameIsOver = false;
        AudioListener.volume = 1;
        Time.timeScale = 1;
        LoadingImage.gameObject.SetActive(true);
        // Reloading the current build index runs Start again, so every saved setting is applied
        // afresh.
        Application.LoadLevel(Application.loadedLevel);
    }
    public void RateUS(string link)
    {
        Application.OpenURL(link);
    }
    // Log the link as a Google Analytics screen, then open the Facebook Page / Youtube Channel
    // This is Works when click on Like Facebook / Youtube Channel Button
    public void LikeGame(string link)
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen(link);

        }
        Application.OpenURL(link);
    }
}

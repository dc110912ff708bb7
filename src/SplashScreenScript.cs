using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenScript : MonoBehaviour
{
    public float timer;
    float resetTimer;
    public string nextScene;
    // Start is called before the first frame update
    void Start()
    {
        // The starting value is kept so the countdown can restart if the scene load has not yet
        // replaced this object.
        resetTimer = timer;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            // Loading by name needs the scene in the build settings; an empty name fails.
            SceneManager.LoadScene(nextScene);
            timer = resetTimer;
        }
    }
}

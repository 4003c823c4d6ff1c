using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// The loading page, kept across scene loads. The "Loading" scene makes it the first time and loads
/// nextSceen; after that every load shows it through Show.
/// </summary>
public class LoadingScreen : MonoBehaviour {

    public static LoadingScreen Instance;
    public static string nextSceen;
    public GameObject LoadingPage;
    public Image ProgressBar;

    void Awake () {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start () {
        if (SceneManager.GetActiveScene().name == "Loading")
            Show(SceneManager.LoadSceneAsync(nextSceen));
    }

    public void Show (AsyncOperation operation) {
        StartCoroutine(ShowProgress(operation));
    }

    IEnumerator ShowProgress (AsyncOperation operation) {
        LoadingPage.SetActive(true);
        while (!operation.isDone)
        {
            ProgressBar.fillAmount = operation.progress;
            yield return null;
        }
        LoadingPage.SetActive(false);
    }
}

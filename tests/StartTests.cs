using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    public StartTests()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        PlayerPrefs.Load();
        Host.Reset();
    }

    [Fact]
    public void KTPlayerPrefsValueSurvivesReloadFromFile()
    {
        KTPlayerPrefs.SetInt("currency", 250);
        PlayerPrefs.Load();
        Assert.Equal(250, KTPlayerPrefs.GetInt("currency"));
    }

    [Fact]
    public void SplashLoadsGamePlaySceneAfterOneSecond()
    {
        SceneManager.LoadScene("Splash");
        new GameObject("Splash").AddComponent<Splash>();
        Host.Run(0.9f);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal("GamePlayScene", SceneManager.GetActiveScene().name);
    }
}

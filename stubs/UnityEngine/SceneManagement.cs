// Stand-in for Unity's UnityEngine.SceneManagement: loading a scene through the host's builder.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
}

public static class SceneManager
{
    public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
    public static Scene GetActiveScene() => new Scene { name = EngineHost.sceneName };
}

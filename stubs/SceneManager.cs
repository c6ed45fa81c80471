// Stand-in for Unity's scene manager. Scenes are not written here: a loaded scene starts empty,
// and the host builds what it holds.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var gameObject in GameObject.scene.ToArray())
                gameObject.Kill();
            active.buildIndex = sceneBuildIndex;
        }
    }
}

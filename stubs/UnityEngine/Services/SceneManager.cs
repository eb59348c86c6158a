// Stand-in for Unity's UnityEngine.SceneManagement namespace: a file names it in a using and calls
// nothing in it; the game is one scene built by start/.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

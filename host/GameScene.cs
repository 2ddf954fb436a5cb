using UnityEngine;

// Scene 1, the run.
public static class GameScene
{
    public static void Make()
    {
        Build.MainCamera(3.6f);
    }
}

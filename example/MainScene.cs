// The Main scene.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainScene()
    {
        Canvas();
    }
}

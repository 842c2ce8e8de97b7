// The Main scene: photos, video and the small parts.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainPhoto()
    {
    }
}

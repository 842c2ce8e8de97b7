// The Main scene: the red-packet hunt and the AR card red pack.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainRedPack()
    {
    }
}

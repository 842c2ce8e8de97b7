// The Main scene: AR effect making: the AR camera, MainScreen and ARCameraCtrl.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainAR()
    {
    }
}

// The Main scene: the home page, lists, categories, details, likes, collections, navigation and settings.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainHome()
    {
    }
}

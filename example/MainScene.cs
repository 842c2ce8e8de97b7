// The Main scene: the UI hub (MainHome.cs) first, then the parts that hang on it.
public static partial class Scenes
{
    static void MainScene()
    {
        MainHome();
        MainAR();
        MainRedPack();
        MainPhoto();
    }
}

/*
 * Persistent singleton: reading currentScene gives the loaded level name, and assigning it passes
 * the name to LoadingGUI.StartLoad.
 */
using UnityEngine;

public class SceneNavigator : SingletonWithCreate<SceneNavigator, SingletonCreatorDontDestroy<SceneNavigator>>
{
    public string currentScene
    {
        get { return Application.loadedLevelName; }
        set { LoadingGUI.StartLoad(value); }
    }
}

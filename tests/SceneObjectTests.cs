/*
 * Writes a small hall bundle into the test data folder and loads it into a SceneObject on a viewer
 * object. The test waits for the load coroutine, then switches the scene's plain light and its
 * cookie light off and on. TestHost.Init must run first, because it sets the persistent data path
 * the bundle is written to. The objects the scene creates are destroyed at the end.
 */
using System.IO;
using UnityEngine;
using Xunit;

// V1, V4: the hall bundle's scene joins the viewer's objects, and the light switch reaches its lights.
public class SceneObjectTests
{
    [Fact]
    public void HallSceneLoadsBesideViewerAndSwitchesItsLights()
    {
        TestHost.Init();
        string bundle = Path.Combine(Application.persistentDataPath, "WH_7_hall.unity3d");
        File.WriteAllText(bundle, "[scene:Hall7]\nHall7/Lamp: Light\nHall7/Cookie: Light, GameObject(tag=cooklight)\nMakeScene\n");
        var viewer = new GameObject("WsHall");
        SceneObject hall = viewer.AddComponent<SceneObject>();

        // no light-map file: the hall was not baked
        hall.StartCoroutine(hall.LoadFromFile(bundle, bundle + "_lm"));
        // Frames are run until IsLoadDone is set or the limit of 5 is reached, and the result is
        // asserted.
        Assert.True(Engine.RunUntil(() => hall.IsLoadDone, 5));
        Assert.Equal(1.0f, hall.LoadProgresss());
        Assert.Equal("hall7", hall.SceneName.ToLowerInvariant());
        Assert.NotNull(GameObject.Find("WsHall"));
        Assert.NotNull(GameObject.Find("MakeScene"));

        Light lamp = GameObject.Find("Hall7/Lamp").GetComponent<Light>();
        hall.SwitchLightOff(true);
        hall.SwitchCookieLight(true);
        hall.CookieLightUpdate();
        Assert.False(lamp.enabled);
        // Once switched on and updated, the cookie light has been turned away from identity.
        Assert.NotEqual(Quaternion.identity, GameObject.Find("Hall7/Cookie").transform.localRotation);
        hall.SwitchLightOff(false);
        hall.SwitchCookieLight(false);
        Assert.True(lamp.enabled);
        // Switching the cookie light off leaves no Hall7/Cookie object to find.
        Assert.Null(GameObject.Find("Hall7/Cookie"));
        Assert.Empty(Engine.errors);

        Object.DestroyImmediate(GameObject.Find("Hall7"));
        Object.DestroyImmediate(GameObject.Find("MakeScene"));
        Object.DestroyImmediate(viewer);
    }
}

using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The hall scene (on "WsHall"): the scene of a hall bundle, loaded beside the viewer's own, with the bundle of
/// light maps it uses; its lights, the cookie lights that turn over the floor while the hall lights are off, and
/// the music the case plays with the lights off.
/// </summary>
public class SceneObject : MonoBehaviour
{
    // degrees a second a cookie light turns about its beam
    [SerializeField] private float m_CookieTurnSpeed = 20.0f;

    // music name from the case's <Scene lightOffMusic="..."/>
    public string lightOffMusicName = string.Empty;

    private string m_SceneName = string.Empty;
    private bool m_IsLoadDone;
    private AsyncOperation m_LoadOperation;
    private AssetBundle m_SceneBundle;
    private AssetBundle m_LightmapBundle;
    private List<Light> m_HallLights = new List<Light>();
    private List<GameObject> m_CookieLights = new List<GameObject>();

    public string SceneName
    {
        get { return m_SceneName; }
    }

    public bool IsLoadDone
    {
        get { return m_IsLoadDone; }
    }

    public float LoadProgresss()
    {
        if (m_IsLoadDone)
        {
            return 1.0f;
        }
        return m_LoadOperation != null ? m_LoadOperation.progress : 0.0f;
    }

    /// <summary>
    /// Loads the hall bundle's scene beside the open one. The light-map bundle (none for a layout hall) is
    /// loaded first, as the scene's renderers take their light maps from it.
    /// </summary>
    public IEnumerator LoadFromFile(string assetFile, string lightmapFile)
    {
        m_IsLoadDone = false;
        // the hall loaded before goes, with its bundles and lights
        if (!string.IsNullOrEmpty(m_SceneName))
        {
            yield return SceneManager.UnloadSceneAsync(m_SceneName);
            m_SceneName = string.Empty;
        }
        UnloadBundles();
        m_HallLights.Clear();
        m_CookieLights.Clear();
        if (!string.IsNullOrEmpty(lightmapFile) && File.Exists(lightmapFile))
        {
            m_LightmapBundle = AssetBundle.LoadFromFile(lightmapFile);
        }

        m_SceneBundle = AssetBundle.LoadFromFile(assetFile);
        if (m_SceneBundle != null)
        {
            string[] scenes = m_SceneBundle.GetAllScenePaths();
            if (scenes.Length > 0)
            {
                m_SceneName = Path.GetFileNameWithoutExtension(scenes[0]);
                m_LoadOperation = SceneManager.LoadSceneAsync(m_SceneName, LoadSceneMode.Additive);
                yield return m_LoadOperation;

                // the hall's own lights: the case's things bring theirs later
                m_CookieLights.AddRange(GameObject.FindGameObjectsWithTag(MyGlobal.CookieLightTag));
                foreach (Light light in FindObjectsOfType<Light>())
                {
                    if (!light.CompareTag(MyGlobal.CookieLightTag))
                    {
                        m_HallLights.Add(light);
                    }
                }
            }
        }
        m_IsLoadDone = true;
    }

    public void LoadFromXml(XmlElement sceneNode)
    {
        lightOffMusicName = sceneNode.GetAttribute("lightOffMusic");
    }

    public void SwitchLightOff(bool off)
    {
        foreach (Light light in m_HallLights)
        {
            if (light)
            {
                light.enabled = !off;
            }
        }
    }

    public void SwitchCookieLight(bool on)
    {
        foreach (GameObject cookie in m_CookieLights)
        {
            if (cookie)
            {
                cookie.SetActive(on);
            }
        }
    }

    // each frame while the lights are off: the cookie patterns turn
    public void CookieLightUpdate()
    {
        foreach (GameObject cookie in m_CookieLights)
        {
            if (cookie && cookie.activeSelf)
            {
                cookie.transform.Rotate(Vector3.forward, m_CookieTurnSpeed * Time.deltaTime);
            }
        }
    }

    void OnDestroy()
    {
        UnloadBundles();
    }

    private void UnloadBundles()
    {
        if (m_SceneBundle != null)
        {
            m_SceneBundle.Unload(false);
            m_SceneBundle = null;
        }
        if (m_LightmapBundle != null)
        {
            m_LightmapBundle.Unload(false);
            m_LightmapBundle = null;
        }
    }
}

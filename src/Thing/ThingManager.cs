using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Makes the things of a case: empty groups, lights, and things from their bundles. A thing bundle (plain bundle format) holds the
/// thing's prefab under its id ("[3518]"), and may hold the thing's own settings under "[3518.xml]": a ThingObject.SaveToXml
/// element written "simple", whose name is the thing's name (else the prefab's). ThingObject is added to the prefab's copy, so
/// the prefab needs only the thing's objects: a MeshRenderer (on itself, on its first child not "*_shadow", or on "*_lod*"
/// children under a LODGroup) whose "Halo/" materials become the thing's materials.
/// Bundles are opened once and kept: thing bundles till UnloadAssetBundles, common and house-thing bundles till UnloadCommonAssetBundles.
/// </summary>
public static class ThingManager
{
    private static Dictionary<string, AssetBundle> m_AssetBundles = new Dictionary<string, AssetBundle>();
    private static Dictionary<string, AssetBundle> m_CommonBundles = new Dictionary<string, AssetBundle>();
    private static Dictionary<string, Action<ThingObject, ThingObject, ThingEventType>> m_ThingEvents =
        new Dictionary<string, Action<ThingObject, ThingObject, ThingEventType>>();

    //a normal group (no id), or a thing group
    public static ThingObject CreateEmpty(string name, string id, int categoryId)
    {
        ThingObject thing = new GameObject(name).AddComponent<ThingObject>();
        thing.InitThing(name, id, ThingObjectType.Group, null, string.Empty, categoryId);
        return thing;
    }

    //a light thing: the Light on the object, and its editor icon "LightIcon"
    public static ThingObject CreateLight(string name, LightType type)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Light>().type = type;
        new GameObject(MyGlobal.LightIcon).transform.SetParent(go.transform, false);
        ThingObject thing = go.AddComponent<ThingObject>();
        thing.InitThing(name, string.Empty, ThingObjectType.Light);
        return thing;
    }

    //the thing's bundle from the asset list, its prefab copied under the parent; null when the bundle or prefab is missing
    public static ThingObject LoadThingFromAsset(string assetId, Dictionary<string, RDThingAsset> assetList, ThingObject parent)
    {
        RDThingAsset asset;
        if (assetList == null || !assetList.TryGetValue(assetId, out asset))
        {
            HBLog.Warning("no asset for thing " + assetId);
            return null;
        }
        AssetBundle bundle = LoadBundle(m_AssetBundles, ThingDownload.GetThingLocalFile(asset.id, asset.asset_file, asset.type));
        GameObject prefab = bundle ? bundle.LoadAsset<GameObject>(assetId) : null;
        if (prefab == null)
        {
            HBLog.Warning("no prefab in the bundle of thing " + assetId);
            return null;
        }
        TextAsset settingsText = bundle.LoadAsset<TextAsset>(assetId + ".xml");
        XmlElement settings = null;
        if (settingsText != null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(settingsText.text);
            settings = xmlDoc.DocumentElement;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab, parent != null ? parent.gameOjbect.transform : null);
        go.name = prefab.name;
        ThingObject thing = go.GetComponent<ThingObject>();
        if (thing == null)
        {
            thing = go.AddComponent<ThingObject>();
        }
        thing.InitThing(settings != null && settings.HasAttribute("name") ? settings.GetAttribute("name") : prefab.name, assetId, ThingObjectType.Thing);
        thing.InitMaterialProperty();
        if (settings != null)
        {
            thing.LoadFromXml(settings, true);
        }
        thing.ParentThing = parent;
        return thing;
    }

    //a style's prefab from the house-thing bundles ("HT_*" files) in the folder assetRoot, ThingDownload's HouseThing folder:
    //the first bundle, by file name, that holds a prefab named as the last part of name; null when none does
    public static GameObject LoadHouseThingFromAsset(string name, string assetRoot)
    {
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(assetRoot))
        {
            return null;
        }
        string prefabName = name.Substring(name.LastIndexOf('/') + 1);
        foreach (string file in BundleFiles(assetRoot, "HT_*"))
        {
            AssetBundle bundle = LoadBundle(m_CommonBundles, file);
            GameObject prefab = bundle ? bundle.LoadAsset<GameObject>(prefabName) : null;
            if (prefab != null)
            {
                return prefab;
            }
        }
        return null;
    }

    //the Halo common bundles (shared shaders and materials of the things) in the data folder's Common folder
    public static IEnumerator LoadHaloCommon()
    {
        foreach (string file in BundleFiles(Utility.GetDLCPakPath() + "Common/", "Common_*"))
        {
            LoadBundle(m_CommonBundles, file);
            yield return null;
        }
    }

    //the folder's files of the pattern, by name
    private static string[] BundleFiles(string folder, string pattern)
    {
        if (!Directory.Exists(folder))
        {
            return new string[0];
        }
        string[] files = Directory.GetFiles(folder, pattern);
        Array.Sort(files, StringComparer.Ordinal);
        return files;
    }

    private static AssetBundle LoadBundle(Dictionary<string, AssetBundle> bundles, string file)
    {
        AssetBundle bundle;
        if (!bundles.TryGetValue(file, out bundle) || bundle == null)
        {
            bundle = AssetBundle.LoadFromFile(file);
            if (bundle != null)
            {
                bundles[file] = bundle;
            }
        }
        return bundle;
    }

    //the things made stay; their bundles are closed
    public static void UnloadAssetBundles()
    {
        UnloadBundles(m_AssetBundles);
    }

    public static void UnloadCommonAssetBundles()
    {
        UnloadBundles(m_CommonBundles);
    }

    private static void UnloadBundles(Dictionary<string, AssetBundle> bundles)
    {
        foreach (AssetBundle bundle in bundles.Values)
        {
            if (bundle != null)
            {
                bundle.Unload(false);
            }
        }
        bundles.Clear();
    }

    //one handler a key; a new one replaces the old
    public static void RegisterThingEvent(Action<ThingObject, ThingObject, ThingEventType> handler, string key)
    {
        m_ThingEvents[key] = handler;
    }

    public static void UnregisterThingEvent(Action<ThingObject, ThingObject, ThingEventType> handler, string key)
    {
        Action<ThingObject, ThingObject, ThingEventType> registered;
        if (m_ThingEvents.TryGetValue(key, out registered) && registered == handler)
        {
            m_ThingEvents.Remove(key);
        }
    }

    //a thing made straight under an area joins the area's things; bNotify: the registered handlers hear of it
    public static void DoThingEvent(ThingObject thing, ThingObject parent, ThingEventType type, bool bNotify)
    {
        WeddingArea area = parent as WeddingArea;
        if (type == ThingEventType.Create && area != null && !area.ThingList.Contains(thing))
        {
            area.ThingList.Add(thing);
        }
        if (bNotify)
        {
            foreach (var handler in new List<Action<ThingObject, ThingObject, ThingEventType>>(m_ThingEvents.Values))
            {
                handler(thing, parent, type);
            }
        }
    }
}

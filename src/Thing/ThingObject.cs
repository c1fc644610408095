/*
 * Wraps a scene object as an editable item (raw thing, thing, light, area or group). It keeps the
 * item's identity, hall and layer state, a light wrapper, editable halo-shader materials, and a
 * parent/child tree of other ThingObjects. Setup runs InitThing first, then InitMaterialProperty
 * (or InitLight for lights) to build the material list from the renderer. LoadFromXml then applies
 * saved transform, layer, beam-light, material and light values onto that list by index, and
 * SaveToXml writes the same layout back, recursing through children for groups. Recursive setters
 * push hall and layer state down to leaf objects, and the static isLightOff flag decides which
 * emissive parts, hidden objects and beam cores show after ForceResetWithLight.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using HBSystem.Common;

/// <summary>
/// Fields marked SerializeField survive Unity serialization and Object.Instantiate. The light
/// wrapper, preview object, material list, parent/child links and hide flag further down are plain
/// fields, which is why Clone calls RefactorFromThing to rebuild them on the copy.
/// </summary>
public class ThingObject : MonoBehaviour
{
    //type serialize
    [SerializeField] private ThingObjectType m_ObjectType;
    [SerializeField] private string m_ThingName;
    [SerializeField] private string m_Id;
    /// <summary>
    /// Raw id and raw name identify the source item. For a RawThing, InitThing overwrites them with
    /// the thing's own id and name; other types keep what the caller passed (null and empty by
    /// default). SaveToXml uses the raw id in the element name when writing the simple form.
    /// </summary>
    [SerializeField] private string m_RawId;
    [SerializeField] private bool m_LightEnable;
    [SerializeField] private bool m_DisableEmissLightOn;
    /// <summary>
    /// When true on a non-light object, the object is shown only while the static isLightOff flag
    /// is set; the HideLightOn setter and ForceResetWithLight both apply this rule.
    /// </summary>
    [SerializeField] private bool m_HideLightOn;
    //for category
    [SerializeField] private bool m_IsInHall;
    /// <summary>
    /// True when at least one HaloMaterial has its useEmiss flag set. It is recomputed by
    /// SetMateiralProperty and set during InitMaterialProperty and simple-form loading.
    /// </summary>
    [SerializeField] private bool m_IsUseEmiss;
    [SerializeField] private int m_Version;
    [SerializeField] private bool m_IsBeamLight;
    [SerializeField] private bool m_IsBeamLightGroup;
    /// <summary>
    /// Zero or below means no category, and GetCategoryName then returns an empty string.
    /// </summary>
    [SerializeField] private int m_CategoryId;
    [SerializeField] private string m_RawName;
    //for layer
    [SerializeField] private int m_Layer;
    /// <summary>
    /// Group-thing settings read and written through the GT properties. A positive m_GrowType makes
    /// SaveToXml write a GT element, and m_GrowLayer starts at 1, so an untouched object saves
    /// layer="1" there.
    /// </summary>
    [SerializeField] private int m_GrowType;
    [SerializeField] private bool m_GrowIsGroup;
    [SerializeField] private int m_GrowLayer = 1;
    [SerializeField] private int m_GrowAniType;
    //for light
    [SerializeField] private int m_CullingMask = 1;
    //others
    private LightProperty m_Light;
    /// <summary>
    /// Child whose name contains "_view" after its first character, found by InitMaterialBase. The
    /// same name rule excludes such children from layer changes and valid-object lists.
    /// </summary>
    private GameObject m_PreviewGameObject;
    /// <summary>
    /// Holds one entry per halo-shader material on the chosen renderer, in renderer order with
    /// non-halo materials skipped, so an index here can differ from the renderer's material slot.
    /// LoadFromXml, SaveToXml and SetMateiralProperty all address materials by this index.
    /// </summary>
    private List<HaloMaterial> m_MaterialList = new List<HaloMaterial>();
    private ThingObject m_Parent;
    /// <summary>
    /// Kept in step with m_Parent only through the ParentThing setter; ChildThings exposes this
    /// same list object directly.
    /// </summary>
    private List<ThingObject> m_Childs = new List<ThingObject>();
    /// <summary>
    /// Set only by LoadFromXml from a saved hide attribute and never cleared in this class. It does
    /// not change the GameObject's active state by itself.
    /// </summary>
    private bool m_isHide;
    //init
    public void InitThing(string name, string id,  ThingObjectType type, string raw_id = null, 
        string raw_name = "", int categoryId = 0)
    {
        // Identity is stored first, and the type checks below may then overwrite the raw fields
        // and flags. The beam-light flags chosen here steer SetObjectLayer, GetValidObjects and
        // ForceResetWithLight, so they must be set before those run.
        m_ThingName = name;
        m_Id = id;
        m_RawId = raw_id;
        m_RawName = raw_name;
        m_CategoryId = categoryId;
        m_ObjectType = type;

        // A raw thing is its own source, so its raw id and name mirror its id and name whatever
        // raw values were passed in.
        if (type == ThingObjectType.RawThing) {
            m_RawId = id;
            m_RawName = name;
        }
        else if(type == ThingObjectType.Light) {
            // Lights start enabled. InitLight leaves m_Light null when no Light component exists
            // under this object, and IsLight then stays false even for a Light-typed object.
            m_LightEnable = true;
            InitLight();
        }

        // A BeamLightManage on the root marks a single beam light and wins; a BeamLightGroup is
        // checked only without it, so at most one of the two flags is set.
        if(type == ThingObjectType.RawThing || type == ThingObjectType.Thing) {
            if(gameObject.GetComponent<BeamLightManage>() != null) {
                m_IsBeamLight = true;
            }
            else if(gameObject.GetComponent<BeamLightGroup>() != null) {
                m_IsBeamLightGroup = true;
            }
        }
    }
    //data version
    public int DataVersion
    {
        get { return m_Version; }
        set { m_Version = value; }
    }
    //type
    public ThingObjectType ObjectType
    {
        get { return m_ObjectType; }
    }
    public string Name
    {
        get { return m_ThingName; }
        set {
            // Renaming takes effect only on groups without a thing id; for every other object the
            // assignment is silently ignored.
            if (IsNormalGroup) {
                m_ThingName = value;
            }
        }
    }
    public string ThingId
    {
        get { return m_Id; }
    }
    public string ThingRawId
    {
        get { return m_RawId; }
    }
    public string ThingRawName
    {
        get { return m_RawName; }
    }
    public int CategoryId
    {
        get { return m_CategoryId; }
    }
    public string GetCategoryName()
    {
        ThingCategoryItem categoryItem = null;
        // Raw things look up the raw category table and all other types the regular table. A
        // missing item or an id of zero or below yields an empty string.
        if (m_CategoryId > 0) {
            if (m_ObjectType == ThingObjectType.RawThing) {
                categoryItem = ThingCategoryManager.GetRawCategoryItem(m_CategoryId);
            }
            else {
                categoryItem = ThingCategoryManager.GetCategoryItem(m_CategoryId);
            }
        }
        return categoryItem != null ? categoryItem.WholeName : string.Empty;
    }
    //game object
    public GameObject gameOjbect
    {
        get { return gameObject; }
    }
    public GameObject viewObject
    {
        get { return m_PreviewGameObject; }
    }
    public bool active
    {
        // The getter reads activeSelf, the object's own flag, so a child of an inactive parent can
        // still report true.
        set { gameObject.SetActive(value); }
        get { return gameObject.activeSelf; }
    }
    //hall(exhibit or change hall)
    public bool isInHall
    {
        get { return m_IsInHall; }
    }
    public int layer
    {
        get { return m_Layer; }
    }
    public int cullingMask
    {
        get { return m_CullingMask; }
    }
    //hierarchy
    public ThingObject ParentThing
    {
        // Detaches from the old parent's child list before attaching to the new one, keeping both
        // sides consistent. Assigning the same parent again removes and re-adds this object, which
        // moves it to the end of that parent's list; assigning null just detaches.
        set {
            if(m_Parent != null) {
                m_Parent.m_Childs.Remove(this);
            }
            m_Parent = value;
            if(m_Parent != null) {
                m_Parent.m_Childs.Add(this);
            }
        }
        get { return m_Parent; }
    }
    public List<ThingObject> ChildThings
    {
        get { return m_Childs; }
    }

    public LightProperty thingLight
    {
        get { return m_Light; }
    }
    //type
    public bool IsArea
    {
        get { return ObjectType == ThingObjectType.Area; }
    }
    public bool IsGroup
    {
        get { return ObjectType == ThingObjectType.Group; }
    }
    public bool IsNormalGroup
    {//no thing id group
        // A group with a null or empty id is a plain container. A group with an id is written as a
        // single T_ element, not a child list, when saved with isSaveThing false.
        get { return string.IsNullOrEmpty(m_Id) && ObjectType == ThingObjectType.Group; }
    }
    public bool IsThingGroup
    {//has thing id group
        get { return !string.IsNullOrEmpty(m_Id) && ObjectType == ThingObjectType.Group; }
    }
    public bool HasChilds
    {
        get { return m_Childs.Count > 0; }
    }
    //group thing
    public int GTType
    {
        set { m_GrowType = value; }
        get { return m_GrowType; }
    }
    public bool GTIsGroup
    {
        set { m_GrowIsGroup = value; }
        get { return m_GrowIsGroup; }
    }
    public int GTLayer
    {
        set { m_GrowLayer = value; }
        get { return m_GrowLayer; }
    }
    public int GTAniType
    {
        set { m_GrowAniType = value; }
        get { return m_GrowAniType; }
    }
    //for beamlight
    public bool IsBeamLight
    {
        get { return m_IsBeamLight; }
    }
    public bool IsBeamLightGroup
    {
        get { return m_IsBeamLightGroup; }
    }
    //light
    public bool IsLight
    {
        // Whether this counts as a light depends on InitLight having found a Light component, not
        // on ObjectType.
        get { return m_Light != null; }
    }
    public bool LightEnable
    {
        set
        {
            // The flag is stored even when there is no light wrapper, so SaveToXml and
            // ForceResetWithLight still see it.
            m_LightEnable = value;
            if (IsLight) {
                m_Light.setEnabled(m_LightEnable);
            }
        }
        get { return m_LightEnable; }
    }
    public bool isHide
    {
        get { return m_isHide; }
    }
    public bool IsUseEmiss
    {
        get { return m_IsUseEmiss; }
    }
    public bool DisableEmissLightOn
    {
        set
        {
            m_DisableEmissLightOn = value;
            if (m_IsUseEmiss) {
                // The shader's use_Emiss follows the global flag only while DisableEmissLightOn is
                // set. With DisableEmissLightOn true and isLightOff false, emissOn is 0; with
                // isLightOff true it is 1; with DisableEmissLightOn false it is 1. Passing
                // isChangeValue false updates the shader without touching each material's useEmiss
                // or m_IsUseEmiss, so the original set of emissive materials is remembered.
                int emissOn = m_DisableEmissLightOn ? (isLightOff ? 1 : 0) : 1;
                for (int i = 0; i < m_MaterialList.Count; ++i) {
                    if (m_MaterialList[i].useEmiss) {
                        SetMateiralProperty(i, "use_Emiss", emissOn, false);
                    }
                }
            }
        }
        get { return m_DisableEmissLightOn; }
    }
    public bool HideLightOn
    {
        set
        {
            m_HideLightOn = value;
            // Only non-light objects are shown or hidden here. With HideLightOn true and lights
            // on, the object is deactivated; in every other case it is activated, which also
            // re-shows an object deactivated for other reasons.
            if (!IsLight) {
                if (m_HideLightOn && !isLightOff) {
                    gameObject.SetActive(false);
                }
                else {
                    gameObject.SetActive(true);
                }
            }
        }
        get { return m_HideLightOn; }
    }
    //only for thing group
    public bool UnpickThingGroup()
    {
        // Clearing the id turns a thing group into a normal group, so IsNormalGroup becomes true,
        // Name can be changed, and SaveToXml writes its children. Any other object is left
        // untouched and false is returned.
        if (IsThingGroup) {
            m_Id = string.Empty;
            return true;
        }
        return false;
    }
    public void SetInHall(bool bInHall, bool forChilds = true)
    {
        // Sets the flag here and, when forChilds is true, on every descendant. It does not touch
        // GameObject layers, which is why SetHallLayer calls SetLayer afterwards to apply the hall
        // choice.
        m_IsInHall = bInHall;
        if(m_Childs.Count > 0 && forChilds) {
            foreach (ThingObject go in m_Childs) {
                go.SetInHall(bInHall, forChilds);
            }
        }
    }
    public void SetLayer(int layer, bool forChilds = true)
    {
        // Groups only store the value and forward it; the Unity layer is applied only on objects
        // without child things, using LayerProperty.layerValue with the current isInHall. With
        // forChilds false, a group changes only its own m_Layer.
        m_Layer = layer;
        if (m_Childs.Count > 0) {
            if (forChilds) {
                foreach (ThingObject go in m_Childs) {
                    go.SetLayer(layer, forChilds);
                }
            }
        }
        else {
            //change layer
            int layerValue = LayerProperty.layerValue(layer, isInHall);
            SetObjectLayer(layerValue);
        }
    }
    public void SetHallLayer(int layer, bool isInHall, bool forChilds = true)
    {
        // Order matters: SetLayer reads isInHall when computing each leaf's layer, so the hall
        // flag has to be updated first.
        SetInHall(isInHall, forChilds);
        SetLayer(layer, forChilds);
    }
    private void SetObjectLayer(int layerValue)
    {
        // Chooses how deep the layer goes. A beam light also sets the first grandchild under its
        // first child. A beam-light group treats each child whose name starts with "light-" as a
        // beam light and other children as plain objects. Anything else sets only its direct
        // children.
        if (IsBeamLight) {
            SetGameObjectLayer(gameObject, layerValue, true);
        }
        else if(IsBeamLightGroup) {
            for(int i=0; i<gameObject.transform.childCount; ++i) {
                GameObject child_go = gameObject.transform.GetChild(i).gameObject;
                if (child_go.name.IndexOf("light-") == 0) {
                    SetGameObjectLayer(child_go, layerValue, true);
                }
                else {
                    SetGameObjectLayer(child_go, layerValue, false);
                }
            }
        }
        else {
            SetGameObjectLayer(gameObject, layerValue);
        }
    }
    private void SetGameObjectLayer(GameObject go, int layerValue, bool bBeamLight = false)
    {
        for (int i = 0; i < go.transform.childCount; ++i) {
            GameObject child_go = go.transform.GetChild(i).gameObject;
            // Changes direct children only, never go itself; the root's own layer is handled by
            // ForceLayerValue and RestoreLayer with forCollider true. Names with "_view" after the
            // first character are skipped: "chair_view" has it at index 5. A name where "_view" is
            // absent (-1) or at index 0 passes.
            if(child_go.name.IndexOf("_view") <= 0)
            {
                child_go.layer = layerValue;
                // For a beam light, the first child's own first child also receives the layer, one
                // level deeper than the other children.
                if(bBeamLight && i == 0) {
                    if(child_go.transform.childCount > 0) {
                        child_go.transform.GetChild(0).gameObject.layer = layerValue;
                    }
                }
            }
        }
    }
    public List<Transform> GetValidObjects()
    {
        List<Transform> transform_list = null;
        // Mirrors SetObjectLayer's choice of objects, so callers get the same transforms whose
        // layers it changes. For lights, areas and groups it returns null rather than an empty
        // list.
        if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.RawThing) {
            if (IsBeamLight) {
                transform_list = GetGameObjectValidObjects(gameObject, true);
            }
            else if (IsBeamLightGroup) {
                transform_list = new List<Transform>();
                for (int i = 0; i < gameObject.transform.childCount; ++i) {
                    List<Transform> level_trans = null;
                    GameObject child_go = gameObject.transform.GetChild(i).gameObject;
                    if (child_go.name.IndexOf("light-") == 0) {
                        level_trans = GetGameObjectValidObjects(child_go, true);
                    }
                    else {
                        level_trans = GetGameObjectValidObjects(child_go);
                    }
                    if(level_trans != null && level_trans.Count > 0) {
                        transform_list.AddRange(level_trans);
                    }
                }
            }
            else {
                transform_list = GetGameObjectValidObjects(gameObject);
            }
        }
        return transform_list;
    }
    private List<Transform> GetGameObjectValidObjects(GameObject go, bool bBeamLight = false)
    {
        List<Transform> transform_list = new List<Transform>();
        for (int i = 0; i < go.transform.childCount; ++i) {
            GameObject child_go = go.transform.GetChild(i).gameObject;
            // Uses the same "_view" rule and first-grandchild rule as SetGameObjectLayer, so the
            // two stay in agreement.
            if (child_go.name.IndexOf("_view") <= 0)
            {
                transform_list.Add(child_go.transform);
                if (bBeamLight && i == 0) {
                    if (child_go.transform.childCount > 0) {
                        transform_list.Add(child_go.transform.GetChild(0));
                    }
                }
            }
        }
        return transform_list;
    }
    public void ForceLayerValue(int layerValue, bool forCollider = false)
    {
        // forCollider true sets only the root object's layer and leaves the children as they are.
        // Otherwise only thing and raw-thing objects apply the value through SetObjectLayer.
        // m_Layer is left unchanged in both cases, so RestoreLayer can recompute the normal value.
        if (forCollider) {
            gameObject.layer = layerValue;
        }
        else {
            if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.RawThing) {
                SetObjectLayer(layerValue);
            }
        }
    }
    public void RestoreLayer(bool forCollider = false)
    {
        if (forCollider) {
            // Undoes ForceLayerValue. The root returns to MyGlobal.Layer_3DThing, or the children
            // get the layer derived again from m_Layer and isInHall.
            gameObject.layer = MyGlobal.Layer_3DThing;
        }
        else {
            if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.RawThing) {
                int layerValue = LayerProperty.layerValue(layer, isInHall);
                SetObjectLayer(layerValue);
            }
        }
    }
    public virtual void ForceResetWithLight(bool forChilds=true)
    {
        // Recurses into child things only when forChilds is true. Called with false on a group, as
        // LoadFromXml and InitMaterialProperty do, it changes nothing.
        if (m_Childs.Count > 0) {
            if (forChilds) {
                foreach (ThingObject go in m_Childs) {
                    go.ForceResetWithLight(forChilds);
                }
            }
        }
        else {
            if (ObjectType == ThingObjectType.Light) {
                Light light = gameObject.GetComponentInChildren<Light>();
                if (light != null) {
                    Transform light_hall_transform = gameObject.transform.Find("LightHall");
                    Light light_hall = light_hall_transform ? light_hall_transform.GetComponent<Light>() : null;
                    // A light shows only when its own LightEnable and the global
                    // LightProperty.enableLight are both true; the optional "LightHall" child
                    // light follows the same state.
                    if (LightEnable && LightProperty.enableLight) {
                        light.enabled = true;
                        if (light_hall) {
                            light_hall.enabled = true;
                        }
                    }
                    else {
                        light.enabled = false;
                        if (light_hall) {
                            light_hall.enabled = false;
                        }
                    }
                }
            }
            else if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.RawThing) {
                // Acts only when emission is used and set to turn off under light. use_Emiss
                // becomes 1 while isLightOff is true and 0 otherwise, without altering the
                // remembered useEmiss flags.
                if (m_IsUseEmiss && m_DisableEmissLightOn) {
                    for (int i = 0; i < m_MaterialList.Count; ++i) {
                        if (m_MaterialList[i].useEmiss) {
                            SetMateiralProperty(i, "use_Emiss", isLightOff ? 1 : 0, false);
                        }
                    }
                }
                if (m_HideLightOn) {
                    // Shows the object only while lights are off, matching the rule in the
                    // HideLightOn setter.
                    gameObject.SetActive(isLightOff);
                }
                // The beam's core object sits three levels down, at first child / first child /
                // first child. It is shown while lights are off and hidden while they are on, and
                // missing levels are skipped.
                if (IsBeamLight) {
                    if (gameObject.transform.childCount > 0) {
                        var motor_transform = gameObject.transform.GetChild(0);
                        if (motor_transform.childCount > 0) {
                            var link_transform = motor_transform.GetChild(0);
                            if(link_transform.childCount > 0) {
                                link_transform.GetChild(0).gameObject.SetActive(isLightOff);
                            }
                        }
                    }
                }
                else if(IsBeamLightGroup) {
                    // Every BeamLightManage below the group gets the same treatment, starting from
                    // its transform's first child.
                    var blm_list = gameObject.transform.GetComponentsInChildren<BeamLightManage>();
                    foreach (var blm in blm_list) {
                        var motor_transform = blm.transform.GetChild(0);
                        if (motor_transform.childCount > 0) {
                            var link_transform = motor_transform.GetChild(0);
                            if (link_transform.childCount > 0) {
                                link_transform.GetChild(0).gameObject.SetActive(isLightOff);
                            }
                        }
                    }
                }
            }
        }
    }
    public void InitLight()
    {
        // GetComponentInChildren also searches the root itself. The optional second light comes
        // from a direct child named "LightHall", and the wrapper gets null for it when no such
        // child exists.
        Light main_light = gameObject.GetComponentInChildren<Light>();
        if (main_light != null) {
            Transform light_hall_transform = gameObject.transform.Find("LightHall");
            if (light_hall_transform!=null) {
                m_Light = new LightProperty(main_light, light_hall_transform.GetComponent<Light>());
            }
            else {
                m_Light = new LightProperty(main_light, null);
            }
        }
    }
    public void SetLightCullingMask(int cullingMask)
    {
        // The mask is stored even without a light wrapper, so SaveToXml can still write it. When a
        // light exists, the mask is applied together with the current hall flag, so calling
        // SetInHall first changes the result.
        m_CullingMask = cullingMask;
        if (IsLight) {
            m_Light.SetCullingMask(cullingMask, isInHall);
        }
    }
    //material
    public int materialCount
    {
        get { return m_MaterialList.Count; }
    }
    public HaloMaterial GetMaterial(int matIndex)
    {
        // Out-of-range indexes return null instead of throwing.
        if (matIndex>=0 && matIndex < m_MaterialList.Count) {
            return m_MaterialList[matIndex];
        }
        return null;
    }
    public void SetMateiralPropertyOpen(int matIndex, string name, bool isOpen)
    {
        if (matIndex >= 0 && matIndex < m_MaterialList.Count) {
            m_MaterialList[matIndex].SetPropertyOpen(name, isOpen);
        }
    }
    public void SetMateiralProperty(int matIndex, string name, object value, bool isChangeValue=true)
    {
        // Ignores out-of-range indexes. With isChangeValue true, a use_Emiss change updates that
        // material's useEmiss, and value must then be a boxed int because of the cast: 1 turns it
        // on, anything else off. m_IsUseEmiss is then recomputed as whether any material uses
        // emission. With isChangeValue false, as DisableEmissLightOn and ForceResetWithLight call
        // it, this bookkeeping is left alone.
        if (matIndex >= 0 && matIndex < m_MaterialList.Count) {
            m_MaterialList[matIndex].SetProperty(name, value, false, isChangeValue);
            if (isChangeValue) {
                if (name == "use_Emiss") {
                    m_MaterialList[matIndex].useEmiss = ((int)value==1);
                }
                m_IsUseEmiss = false;
                for (int i = 0; i < m_MaterialList.Count; ++i) {
                    if (m_MaterialList[i].useEmiss) {
                        m_IsUseEmiss = true;
                    }
                }
            }
        }
    }
    public void InitMaterialProperty()
    {
        // InitMaterialBase must run first because InitMaterialFromObject fills groups for the
        // materials it collected. Each call appends new entries to m_MaterialList.
        InitMaterialBase();
        InitMaterialFromObject();
        //disable or hide light
        if(ObjectType == ThingObjectType.RawThing && m_MaterialList.Count > 0) {
            for(int i=0; i<m_MaterialList.Count; ++i) {
                ShaderPropertyItem spi = m_MaterialList[i].GetPropertyItem("use_Emiss");
                if(spi != null && (int)spi.Value == 1) {
                    m_IsUseEmiss = true;
                    m_MaterialList[i].useEmiss = true;
                }
            }
            if (m_IsUseEmiss) {
                ForceResetWithLight(false);
            }
        }
    }
    private void InitMaterialBase()
    {
        // Picks one renderer, the root's own MeshRenderer if present. Under an LODGroup, children
        // with "_lod" in the name are scanned: the first with a renderer becomes the main one and
        // later ones are LOD extras. Without an LODGroup, the first child not containing "_shadow"
        // that has a renderer is used. In both scans a "_view" child becomes the preview object
        // instead.
        MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
        List<MeshRenderer> mr_lod_list = null;
        if (mr == null) {
            LODGroup lod_group = gameObject.GetComponent<LODGroup>();
            if (lod_group) {
                mr_lod_list = new List<MeshRenderer>();
                for (int i = 0; i < gameObject.transform.childCount; ++i) {
                    GameObject child_go = gameObject.transform.GetChild(i).gameObject;
                    if (child_go.name.IndexOf("_view") > 0) {
                        m_PreviewGameObject = child_go;
                    }
                    else
                    if (child_go.name.IndexOf("_lod") > 0) {
                        MeshRenderer child_mr = child_go.GetComponent<MeshRenderer>();
                        if (child_mr) {
                            if (mr == null) {
                                mr = child_mr;
                            }
                            else {
                                mr_lod_list.Add(child_mr);
                            }
                        }
                    }
                }
            }
            else {
                for (int i = 0; i < gameObject.transform.childCount; ++i) {
                    GameObject child_go = gameObject.transform.GetChild(i).gameObject;
                    if (child_go.name.IndexOf("_view") > 0) {
                        m_PreviewGameObject = child_go;
                    }
                    else {
                        if (child_go.name.IndexOf("_shadow") < 0) {
                            if (mr == null) {
                                mr = child_go.GetComponent<MeshRenderer>();
                            }
                        }
                    }
                }
            }
        }
        // No renderer found means no materials: the list stays empty and the object has nothing to
        // edit or to save in MatList.
        if (mr == null) {
            return;
        }
        // Renderer.materials hands back per-renderer instances whose names end in " (Instance)",
        // which is why names are trimmed before matching below.
        Material[] material_array = mr.materials;
        List<Material> material_lod_list = null;
        if (mr_lod_list!=null) {
            material_lod_list=new List<Material>();
            foreach (var lod_mr in mr_lod_list) {
                var lod_material_array=lod_mr.materials;
                foreach (var material in lod_material_array) {
                    material_lod_list.Add(material);
                }
            }
        }
        foreach (Material material in material_array) {
            // Only materials whose shader the property table recognizes are wrapped; others are
            // skipped and take no index.
            if (ShaderPropertyTable.BelongToHaloShader(material.shader.name)) {
                HaloMaterial halo_mat = new HaloMaterial(material);
                if(material_lod_list != null) {
                    foreach (Material material_lod in material_lod_list) {
                        // LOD matching by name: a main material "wall_lod0 (Instance)" becomes
                        // "wall_lod", which is contained in "wall_lod1 (Instance)" and "wall_lod2
                        // (Instance)", so both attach as its LODs. A name without "_lod0" matches
                        // any LOD material that contains the whole trimmed name.
                        string temp_name = material.name.Replace(" (Instance)", string.Empty);
                        temp_name = temp_name.Replace("_lod0", "_lod");
                        if (material_lod.name.IndexOf(temp_name) >= 0) {
                            halo_mat.AddLod(material_lod);
                        }
                    }
                }
                m_MaterialList.Add(halo_mat);
            }
        }
    }
    private void InitMaterialFromObject()
    {
        foreach (var halo_mat in m_MaterialList) {
            Material material_org = halo_mat.material;
            // Builds one group per table group that applies. Base and mask groups are always
            // present with value 1; any other group appears only if the material has its base
            // property, taking the material's int value. Groups the material lacks are left out
            // entirely.
            for (int i = 0; i < ShaderPropertyTable.GetHaloGroupNums(); ++i) {
                ShaderPropertyGroup spg = null;
                var spbg = ShaderPropertyTable.GetHaloGroup(i);
                if (spbg.BaseProperty.ShaderType == ShaderPropertyType.BaseGroup || spbg.BaseProperty.ShaderType == ShaderPropertyType.MaskGroup) {
                    ShaderPropertyItem spi = new ShaderPropertyItem(spbg.BaseProperty, 1);
                    spg = new ShaderPropertyGroup(spi);
                }
                else if (material_org.HasProperty(spbg.BaseProperty.SelfName)) {
                    ShaderPropertyItem spi = new ShaderPropertyItem(spbg.BaseProperty, material_org.GetInt(spbg.BaseProperty.SelfName));
                    spg = new ShaderPropertyGroup(spi);
                }
                if (spg != null) {
                    //init child
                    foreach (var spb in spbg.childs) {
                        // Mask-group children are created open with value 0, whatever the material
                        // holds. Other children are added only when the material has that
                        // property, read with the getter for its value type; a value type outside
                        // the four handled stays a boxed int 0.
                        if (spbg.BaseProperty.ShaderType == ShaderPropertyType.MaskGroup) {
                            ShaderPropertyItem spi = new ShaderPropertyItem(spb, 0);
                            spi.IsOpen = true;
                            spg.childs.Add(spi);
                        }
                        else {
                            if (material_org.HasProperty(spb.SelfName)) {
                                object obj_value = 0;
                                if (spb.ValueType == ShaderPropertyValueType.Int) {
                                    obj_value = material_org.GetInt(spb.SelfName);
                                }
                                else if (spb.ValueType == ShaderPropertyValueType.Float) {
                                    obj_value = material_org.GetFloat(spb.SelfName);
                                }
                                else if (spb.ValueType == ShaderPropertyValueType.Color) {
                                    obj_value = material_org.GetColor(spb.SelfName);
                                }
                                else if (spb.ValueType == ShaderPropertyValueType.Vector4) {
                                    obj_value = material_org.GetVector(spb.SelfName);
                                }
                                ShaderPropertyItem spi = new ShaderPropertyItem(spb, obj_value);
                                spg.childs.Add(spi);
                            }
                        }
                    }
                    halo_mat.ShaderGroupList.Add(spg);
                }
            }
        }
    }
    //clone
    private void CloneMaterialFromThing(ThingObject cloneThing)
    {
        // Copies by index, so both lists must have been built from the same renderer layout. On a
        // count mismatch only a warning is logged, and this object's groups stay empty.
        if (m_MaterialList.Count != cloneThing.m_MaterialList.Count) {
            HBLog.Warning("Warning: material is inconsistent with clone thing.", null);
            return;
        }
        for (int i = 0; i < m_MaterialList.Count; ++i) {
            HaloMaterial halo_mat = m_MaterialList[i];
            HaloMaterial clone_mat = cloneThing.m_MaterialList[i];
            halo_mat.useEmiss = clone_mat.useEmiss;
            for (int j = 0; j < clone_mat.ShaderGroupList.Count; ++j) {
                ShaderPropertyGroup new_spg = clone_mat.ShaderGroupList[j].Clone();
                halo_mat.ShaderGroupList.Add(new_spg);
            }
        }
    }
    //save
    public XmlElement SaveToXml(XmlDocument xmlDoc, bool isSaveThing, bool isThingSimple=false)
    {
        bool bEnd = false;
        // bEnd selects the child-list form: normal groups always, thing groups only when
        // isSaveThing is true. A thing group saved with isSaveThing false is written like a single
        // thing with its own id.
        if (IsNormalGroup || (isSaveThing && IsThingGroup)) {
            bEnd = true;
        }
        string node_name = "Group";
        if (!bEnd) {
            if (IsLight) {
                node_name = "Light";
            }
            else {
                // The element name carries the id: "T_" plus the raw id in simple form, or the
                // thing id otherwise. A light is written as "Light" and any child-list form as
                // "Group".
                node_name = "T_" + (isThingSimple ? ThingRawId : ThingId);
            }
        }
        XmlElement xmlRoot = xmlDoc.CreateElement(node_name);
        //name
        xmlRoot.SetAttribute("name", Name);
        //type
        if (thingLight != null) {
            // The type attribute is written only for objects that have a light wrapper.
            xmlRoot.SetAttribute("type", string.Empty + thingLight.type);
        }
        //trans info
        XmlElement transformNode = xmlDoc.CreateElement("Location");
        Vector3 position = gameObject.transform.localPosition;
        // The format "0.###" keeps at most three decimals and drops trailing zeros, so 1.23456
        // becomes "1.235" and 2.5 stays "2.5". Rotation is stored as local Euler angles, which
        // LoadFromXml turns back with Quaternion.Euler.
        transformNode.SetAttribute("x", position.x.ToString("0.###"));
        transformNode.SetAttribute("y", position.y.ToString("0.###"));
        transformNode.SetAttribute("z", position.z.ToString("0.###"));
        xmlRoot.AppendChild(transformNode);
        transformNode = xmlDoc.CreateElement("Rotation");
        Vector3 rot = gameObject.transform.localRotation.eulerAngles;
        transformNode.SetAttribute("x", rot.x.ToString("0.###"));
        transformNode.SetAttribute("y", rot.y.ToString("0.###"));
        transformNode.SetAttribute("z", rot.z.ToString("0.###"));
        xmlRoot.AppendChild(transformNode);
        transformNode = xmlDoc.CreateElement("Scale");
        Vector3 scale = gameObject.transform.localScale;
        transformNode.SetAttribute("x", scale.x.ToString("0.###"));
        transformNode.SetAttribute("y", scale.y.ToString("0.###"));
        transformNode.SetAttribute("z", scale.z.ToString("0.###"));
        xmlRoot.AppendChild(transformNode);
        //other
        XmlElement otherNode = xmlDoc.CreateElement("Property");
        // The simple form omits layer, hide and hidelo. The hide attribute records activeSelf
        // being false, not m_isHide.
        if (!isThingSimple) {
            otherNode.SetAttribute("layer", m_Layer.ToString());
            if (!active) {
                otherNode.SetAttribute("hide", "1");
            }
            if (m_HideLightOn) {
                otherNode.SetAttribute("hidelo", "1");
            }
        }
        // Written only when both flags are set, so the value is "1" whenever it appears;
        // LoadFromXml treats a missing attribute as false.
        if (IsUseEmiss && m_DisableEmissLightOn) {
            otherNode.SetAttribute("delo", m_DisableEmissLightOn?"1":"0");
        }
        if (IsBeamLight) {
            var blm = gameObject.GetComponent<BeamLightManage>();
            if (blm) {
                // Colors use Unity's ToString form "RGBA(r, g, b, a)", which the loader strips by
                // character position.
                otherNode.SetAttribute("bl_hAngle", blm.LightHandlerAngle.ToString());
                otherNode.SetAttribute("bl_tAngle", blm.LightTuberAngle.ToString());
                otherNode.SetAttribute("bl_flareColor", blm.LenFareColor.ToString());
                otherNode.SetAttribute("bl_psColor", blm.ParticleStartColor.ToString());
                otherNode.SetAttribute("bl_peColor", blm.ParticleEndColor.ToString());
            }
        }
        else if (IsBeamLightGroup) {
            var blm = gameObject.GetComponent<BeamLightGroup>();
            if(blm) {
                otherNode.SetAttribute("bl1_flareColor", blm.color1LenFare.ToString());
                otherNode.SetAttribute("bl1_psColor", blm.color1ParticleStart.ToString());
                otherNode.SetAttribute("bl1_peColor", blm.color1ParticleEnd.ToString());
                otherNode.SetAttribute("bl2_flareColor", blm.color2LenFare.ToString());
                otherNode.SetAttribute("bl2_psColor", blm.color2ParticleStart.ToString());
                otherNode.SetAttribute("bl2_peColor", blm.color2ParticleEnd.ToString());
            }
        }
        xmlRoot.AppendChild(otherNode);
        //group
        if (m_GrowType > 0) {
            XmlElement groupNode = xmlDoc.CreateElement("GT");
            groupNode.SetAttribute("cate", m_GrowType.ToString());
            if(m_GrowIsGroup) {
                groupNode.SetAttribute("group", "1");
            }
            groupNode.SetAttribute("layer", m_GrowLayer.ToString());
            groupNode.SetAttribute("ani", m_GrowAniType.ToString());
            xmlRoot.AppendChild(groupNode);
        }
        //light or material or thing list
        if (!bEnd) {
            if (IsLight) {
                XmlElement lightNode = xmlDoc.CreateElement("Light");
                lightNode.SetAttribute("color", thingLight.color.ToString());
                lightNode.SetAttribute("range", thingLight.range.ToString());
                lightNode.SetAttribute("intensity", thingLight.intensity.ToString());
                lightNode.SetAttribute("spotAngle", thingLight.spotAngle.ToString());
                lightNode.SetAttribute("cullingMask", cullingMask.ToString());
                // Only a disabled light is marked; with the attribute missing, LoadFromXml leaves
                // m_LightEnable as it was.
                if (!m_LightEnable) {
                    lightNode.SetAttribute("disable", "1");
                }
                xmlRoot.AppendChild(lightNode);
            }
            else {
                XmlElement materialListNode = xmlDoc.CreateElement("MatList");
                for(int i=0; i<m_MaterialList.Count; ++i) {
                    HaloMaterial halo_mat = m_MaterialList[i];
                    XmlElement materialNode = xmlDoc.CreateElement("Material_" + i);
                    foreach (ShaderPropertyGroup spg in halo_mat.ShaderGroupList) {
                        // In simple form, base values of ordinary groups are written, and for
                        // groups whose value equals boxed int 1 each child's value and open flag.
                        // Mask-group children write only their open flag. Other children write
                        // "_open_" only when they are open and their open mode is Customed.
                        if (isThingSimple) {
                            if (spg.Property.BaseProperty.ShaderType != ShaderPropertyType.BaseGroup && spg.Property.BaseProperty.ShaderType != ShaderPropertyType.MaskGroup) {
                                materialNode.SetAttribute(spg.Property.BaseProperty.ByName, spg.Property.Value.ToString());
                            }
                            if (spg.Property.Value.Equals(1)) {
                                foreach (ShaderPropertyItem spi in spg.childs) {
                                    if (spi.BaseProperty.ShaderType == ShaderPropertyType.MaskGroup) {
                                        materialNode.SetAttribute("_open_" + spi.BaseProperty.ByName, spi.IsOpen ? "1" : "0");
                                    }
                                    else if (spi.IsOpen && spi.BaseProperty.ShaderOpen == ShaderPropertyOpen.Customed) {
                                        materialNode.SetAttribute("_open_" + spi.BaseProperty.ByName, "1");
                                    }
                                    if (spi.BaseProperty.ShaderType != ShaderPropertyType.MaskGroup) {
                                        materialNode.SetAttribute(spi.BaseProperty.ByName, spi.Value.ToString());
                                    }
                                }
                            }
                        }
                        else {
                            // The full form writes only deviations: an open child of an enabled
                            // group whose value differs from its non-null OpenDefaultValue. A
                            // material node with nothing to write is dropped, and MatList itself
                            // is omitted when no node remains, so Material_N names can have gaps.
                            if (spg.Property.Value.Equals(1)) {
                                foreach (ShaderPropertyItem spi in spg.childs) {
                                    if (spi.IsOpen && spi.OpenDefaultValue != null && !spi.Value.Equals(spi.OpenDefaultValue)) {
                                        materialNode.SetAttribute(spi.BaseProperty.ByName, spi.Value.ToString());
                                    }
                                }
                            }
                        }
                    }
                    if (materialNode.HasAttributes) {
                        materialListNode.AppendChild(materialNode);
                    }
                }
                if (materialListNode.HasChildNodes) {
                    xmlRoot.AppendChild(materialListNode);
                }
            }
        }
        else {
            //child list
            XmlElement childListNode = xmlDoc.CreateElement("ThingList");
            // Each child is saved with the same isSaveThing, with isThingSimple left at its
            // default value.
            foreach (ThingObject child in m_Childs) {
                childListNode.AppendChild(child.SaveToXml(xmlDoc, isSaveThing));
            }
            xmlRoot.AppendChild(childListNode);
        }
        return xmlRoot;
    }
    //load
    public void LoadFromXml(XmlElement nodeList, bool isThingSimple=false)
    {
        // Expects the children of an element written by SaveToXml and handles each by name;
        // unknown names are ignored. Material values are applied by index into m_MaterialList, so
        // InitMaterialProperty or Clone must have built that list first, or every Material_N entry
        // is skipped. The Parse calls throw on malformed numbers.
        char[] keys = { ',' };
        foreach (XmlElement node in nodeList) {
            // Defaults are recreated per node but only the matching part is applied, so a missing
            // Location, Rotation or Scale element leaves that part of the transform as it was.
            Vector3 localPos = Vector3.zero;
            Vector3 localRot = Vector3.zero;
            Vector3 localScale = new Vector3(1, 1, 1);
            if (node.Name == "Location") {
                localPos.x = float.Parse(node.GetAttribute("x"));
                localPos.y = float.Parse(node.GetAttribute("y"));
                localPos.z = float.Parse(node.GetAttribute("z"));
                gameObject.transform.localPosition = localPos;
            }
            else if(node.Name == "Rotation") {
                localRot.x = float.Parse(node.GetAttribute("x"));
                localRot.y = float.Parse(node.GetAttribute("y"));
                localRot.z = float.Parse(node.GetAttribute("z"));
                gameObject.transform.localRotation = Quaternion.Euler(localRot);
            }
            else if (node.Name == "Scale") {
                localScale.x = float.Parse(node.GetAttribute("x"));
                localScale.y = float.Parse(node.GetAttribute("y"));
                localScale.z = float.Parse(node.GetAttribute("z"));
                gameObject.transform.localScale = localScale;
            }
            else if(node.Name == "Property") {
                BeamLightManage blm = IsBeamLight ? gameObject.GetComponent<BeamLightManage>() : null;
                BeamLightGroup bl = IsBeamLightGroup ? gameObject.GetComponent<BeamLightGroup>() : null;
                // Reset before reading, so a Property element without delo turns the setting off.
                // hide and hidelo, by contrast, can only be switched on here.
                m_DisableEmissLightOn = false;
                foreach (XmlAttribute att in node.Attributes) {
                    if(att.Name == "layer") {
                        m_Layer = int.Parse(node.GetAttribute("layer"));
                    }
                    else if(att.Name == "hide") {
                        if(int.Parse(att.Value) > 0) {
                            m_isHide = true;
                        }
                    }
                    else if(att.Name == "delo") {
                        if(int.Parse(att.Value) > 0) {
                            m_DisableEmissLightOn = true;
                        }
                    }
                    else if (att.Name == "hidelo") {
                        if (int.Parse(att.Value) > 0) {
                            m_HideLightOn = true;
                        }
                    }
                    else
                    if (blm) {
                        if (att.Name == "bl_hAngle") {
                            blm.LightHandlerAngle = float.Parse(att.Value);
                        }
                        else if (att.Name == "bl_tAngle") {
                            float lta = float.Parse(att.Value);
                            // Tuber angles above 45 are wrapped into negative degrees: a saved 350
                            // becomes -10, while 30 stays 30.
                            blm.LightTuberAngle = lta > 45 ? lta - 360 : lta;
                        }
                        else if (att.Name == "bl_flareColor" || att.Name == "bl_psColor" || att.Name == "bl_peColor") {
                            // Strips the 5-character "RGBA(" prefix and the closing parenthesis,
                            // so "RGBA(1.000, 0.500, 0.000, 1.000)" leaves "1.000, 0.500, 0.000,
                            // 1.000". float.Parse accepts the spaces after the commas. Text that
                            // does not split into four parts is ignored.
                            string colors = att.Value.Substring(5, att.Value.Length - 6);
                            string[] strs = colors.Split(keys);
                            if (strs.Length == 4) {
                                Color cc = new Color(float.Parse(strs[0]), float.Parse(strs[1]), float.Parse(strs[2]), float.Parse(strs[3]));
                                if (att.Name == "bl_flareColor") {
                                    blm.LenFareColor = cc;
                                }
                                else if (att.Name == "bl_psColor") {
                                    blm.ParticleStartColor = cc;
                                }
                                else if (att.Name == "bl_peColor") {
                                    blm.ParticleEndColor = cc;
                                }
                            }
                        }
                    }
                    else if (bl) {
                        if (att.Name == "bl1_flareColor" || att.Name == "bl1_psColor" || att.Name == "bl1_peColor" ||
                            att.Name == "bl2_flareColor" || att.Name == "bl2_psColor" || att.Name == "bl2_peColor") {
                            string colors = att.Value.Substring(5, att.Value.Length - 6);
                            string[] strs = colors.Split(keys);
                            if (strs.Length == 4) {
                                Color cc = new Color(float.Parse(strs[0]), float.Parse(strs[1]), float.Parse(strs[2]), float.Parse(strs[3]));
                                // Nearly opaque group colors are capped: an alpha of 1.0 becomes
                                // 60/255, about 0.235, while an alpha of 0.9 or less is kept.
                                if(cc.a > 0.9f) {//force alpha to 60
                                    cc.a = 60f/255f;
                                }
                                if (att.Name == "bl1_flareColor") {
                                    bl.color1LenFare = cc;
                                }
                                else if (att.Name == "bl1_psColor") {
                                    bl.color1ParticleStart = cc;
                                }
                                else if (att.Name == "bl1_peColor") {
                                    bl.color1ParticleEnd = cc;
                                }
                                else if (att.Name == "bl2_flareColor") {
                                    bl.color2LenFare = cc;
                                }
                                else if (att.Name == "bl2_psColor") {
                                    bl.color2ParticleStart = cc;
                                }
                                else if (att.Name == "bl2_peColor") {
                                    bl.color2ParticleEnd = cc;
                                }
                            }
                        }
                    }
                }
                // The group's colors are pushed once, after all attributes are read: the first set
                // with true, the second with false. Colors missing from the element keep the
                // component's current values.
                if (bl) {
                    bl.SetColor(bl.color1LenFare, bl.color1ParticleStart, bl.color1ParticleEnd, true);
                    bl.SetColor(bl.color2LenFare, bl.color2ParticleStart, bl.color2ParticleEnd, false);
                }
            }
            else if (node.Name == "GT") {
                foreach (XmlAttribute att in node.Attributes) {
                    if (att.Name == "cate") {
                        m_GrowType = int.Parse(att.Value);
                    }
                    else if (att.Name == "group") {
                        if (int.Parse(att.Value) > 0) {
                            m_GrowIsGroup = true;
                        }
                    }
                    else if (att.Name == "layer") {
                        m_GrowLayer = int.Parse(att.Value);
                    }
                    else if (att.Name == "ani") {
                        m_GrowAniType = int.Parse(att.Value);
                    }
                }
            }
            else if(node.Name == "MatList") {
                foreach (XmlElement matNode in node) {
                    if(matNode.Name.IndexOf("Material_") == 0) {
                        // "Material_" is 9 characters, so "Material_3" yields index 3; indexes
                        // outside the current list are skipped.
                        int matIndex = int.Parse(matNode.Name.Substring(9));
                        if(matIndex >= 0 && matIndex < m_MaterialList.Count) {
                            foreach (XmlAttribute att in matNode.Attributes) {
                                // Stripping the 6-character "_open_" prefix gives the property
                                // name. Open flags are honored only in simple form; otherwise such
                                // attributes go to the value branch and are looked up by their
                                // full name.
                                if (isThingSimple && att.Name.IndexOf("_open_") == 0) {
                                    string attName = att.Name.Substring(6);
                                    var spb = ShaderPropertyTable.GetShaderProperty(attName);
                                    if (spb != null) {
                                        m_MaterialList[matIndex].SetPropertyOpen(attName, int.Parse(att.Value) > 0);
                                    }
                                }
                                else {
                                    ShaderPropertyBase spb = ShaderPropertyTable.GetShaderProperty(att.Name);
                                    if (spb != null) {
                                        // The table's value type decides how the text is parsed;
                                        // unknown attribute names and unlisted types are skipped.
                                        if (spb.ValueType == ShaderPropertyValueType.Int) {
                                            m_MaterialList[matIndex].SetProperty(att.Name, int.Parse(att.Value), isThingSimple, true);
                                        }
                                        else if (spb.ValueType == ShaderPropertyValueType.Float) {
                                            m_MaterialList[matIndex].SetProperty(att.Name, float.Parse(att.Value), isThingSimple, true);
                                        }
                                        else if (spb.ValueType == ShaderPropertyValueType.Color) {
                                            string colors = att.Value.Substring(5, att.Value.Length - 6);
                                            string[] strs = colors.Split(keys);
                                            if (strs.Length == 4) {
                                                Color cc = new Color(float.Parse(strs[0]), float.Parse(strs[1]), float.Parse(strs[2]), float.Parse(strs[3]));
                                                m_MaterialList[matIndex].SetProperty(att.Name, cc, isThingSimple, true);
                                            }
                                        }
                                        else if (spb.ValueType == ShaderPropertyValueType.Vector4) {
                                            // Vector4 text has the form "(x, y, z, w)"; removing
                                            // the outer parentheses leaves four comma-separated
                                            // numbers.
                                            string vec4s = att.Value.Substring(1, att.Value.Length - 2);
                                            string[] strs = vec4s.Split(keys);
                                            if (strs.Length == 4) {
                                                Vector4 v4 = new Vector4(float.Parse(strs[0]), float.Parse(strs[1]),
                                                    float.Parse(strs[2]), float.Parse(strs[3]));
                                                m_MaterialList[matIndex].SetProperty(att.Name, v4, isThingSimple, true);
                                            }
                                        }
                                    }
                                }
                            }
                            // In simple form, emission is read back from the loaded use_Emiss
                            // value, as InitMaterialProperty does for raw things. The full form
                            // does not update these flags here.
                            if (isThingSimple) {
                                ShaderPropertyItem spi = m_MaterialList[matIndex].GetPropertyItem("use_Emiss");
                                if(spi != null && (int)spi.Value == 1) {
                                    m_IsUseEmiss = true;
                                    m_MaterialList[matIndex].useEmiss = true;
                                }
                            }
                        }
                    }
                }
            }
            else if(node.Name == "Light" && IsLight) {
                foreach (XmlAttribute att in node.Attributes) {
                    if(att.Name == "color") {
                        string colors = att.Value.Substring(5, att.Value.Length - 6);
                        string[] strs = colors.Split(keys);
                        if (strs.Length == 4) {
                            Color cc = new Color(float.Parse(strs[0]), float.Parse(strs[1]), float.Parse(strs[2]), float.Parse(strs[3]));
                            thingLight.color = cc;
                        }
                    }
                    else if(att.Name == "range") {
                        thingLight.range = float.Parse(att.Value);
                    }
                    else if(att.Name == "intensity") {
                        thingLight.intensity = float.Parse(att.Value);
                    }
                    else if(att.Name == "spotAngle") {
                        thingLight.spotAngle = float.Parse(att.Value);
                    }
                    else if(att.Name == "cullingMask") {
                        // Goes through SetLightCullingMask so the stored mask and the actual light
                        // are updated together, using the current hall flag.
                        SetLightCullingMask(int.Parse(att.Value));
                    }
                    else if(att.Name == "disable") {
                        if(int.Parse(att.Value) > 0) {
                            m_LightEnable = false;
                        }
                    }
                }
            }
        }
        // Objects whose visibility depends on the light state are brought in line with isLightOff
        // once everything is loaded, which also turns off a light loaded as disabled. forChilds
        // false limits this to this object.
        if (m_IsUseEmiss || m_HideLightOn ||
                IsLight || IsBeamLight || IsBeamLightGroup) {
            ForceResetWithLight(false);
        }
    }
    public void GetThingAllIds(List<string> allThingIds, bool isSaveThing)
    {
        // Follows the same bEnd rule as SaveToXml: objects saved as single elements contribute
        // their ThingId, and the child-list forms recurse instead. Empty ids are skipped and each
        // id is added once.
        bool bEnd = false;
        if (IsNormalGroup || (isSaveThing && IsThingGroup)) {
            bEnd = true;
        }
        if (!bEnd) {
            if (!string.IsNullOrEmpty(ThingId) && !allThingIds.Contains(ThingId)) {
                allThingIds.Add(ThingId);
            }
        }
        else {
            foreach (ThingObject child in ChildThings) {
                child.GetThingAllIds(allThingIds, isSaveThing);
            }
        }
    }
    public int GetThingAllNum()
    {
        int numAll = 0;
        // Counts leaves with a non-empty id; a group's own id is never counted, only its
        // descendants'. For a group holding two identified things and a plain group with one
        // identified thing, the result is 3.
        if (ChildThings.Count > 0) {
            foreach (ThingObject child in ChildThings) {
                numAll += child.GetThingAllNum();
            }
        }
        else {
            if (!string.IsNullOrEmpty(m_Id)) {
                numAll = 1;
            }
        }
        return numAll;
    }
    //clone
    public ThingObject Clone()
    {
        // The copy is placed under the same Unity parent. Instantiate carries over the serialized
        // fields but not the plain ones, so RefactorFromThing rebuilds materials, the light
        // wrapper and child links on the copy. The copy's own ParentThing is not set here.
        GameObject cloneObj = Object.Instantiate(gameObject, gameObject.transform.parent);
        ThingObject cloneThing = cloneObj.GetComponent<ThingObject>();
        cloneThing.RefactorFromThing(this);
        return cloneThing;
    }
    private void RefactorFromThing(ThingObject cloneThing)
    {
        // The argument is the source being copied. Things rebuild their material list from their
        // own renderer, then copy shader groups from the source. Lights rebuild the wrapper and
        // reapply the serialized culling mask.
        if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.RawThing) {
            InitMaterialBase();
            CloneMaterialFromThing(cloneThing);
        }
        else if (ObjectType == ThingObjectType.Light) {
            InitLight();
            SetLightCullingMask(cullingMask);
        }
        else if (ObjectType == ThingObjectType.Group) {
            // Children are paired by transform index, and each copied child with a ThingObject is
            // relinked to this group and rebuilt recursively. Transform children without a
            // ThingObject are skipped, and a child-count mismatch only logs a warning.
            if (gameObject.transform.childCount == cloneThing.gameObject.transform.childCount) {
                for(int i=0; i<gameObject.transform.childCount; ++i) {
                    ThingObject child = gameObject.transform.GetChild(i).GetComponent<ThingObject>();
                    ThingObject cloneChild = cloneThing.gameObject.transform.GetChild(i).GetComponent<ThingObject>();
                    if (child) {
                        child.ParentThing = this;
                        child.RefactorFromThing(cloneChild);
                    }
                }
            }
            else {
                HBLog.Warning("Warning: child is inconsistent with clone thing.", null);
            }
        }
    }
    //debug all info
    public void DebugInfo(int level=0)
    {
        // Indents by depth: level 2 prints the prefix "--/ " before id, name, type, hall flag and
        // layer, and children print one level deeper.
        string mark = string.Empty;
        for(int i=0; i<level; ++i) {
            mark += "-";
        }
        mark += "/ ";
        HBLog.Debug(mark + ThingId + " - " + Name + " - " + ObjectType + " | " + isInHall + " - " + m_Layer, null);
        ++level;
        foreach (ThingObject child in ChildThings) {
            child.DebugInfo(level);
        }
    }
    //static
    public static bool isLightOff = false;
}

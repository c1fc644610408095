using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The material tab of the thing panel: the selected thing's materials with their shader values; every value of a
// raw thing edited in the thing editor (Major), only the values opened to users otherwise (Ordinary).
public class ShowMaterialPreview : MonoBehaviour
{
    private static ShowMaterialPreview m_Instance;

    public UseType useType = UseType.Ordinary;

    private Text m_MaterialText;

    public static ShowMaterialPreview Instance
    {
        get { return m_Instance; }
    }

    void Awake()
    {
        // The last instance to wake becomes Instance.
        m_Instance = this;
        m_MaterialText = transform.Find("MaterialList").GetComponent<Text>();
    }

    public void GetCurrentSelectObjMaterial(Transform trans)
    {
        // Throws unless the transform carries a SceneObjectRecordUIItem whose row has a thing set.
        ThingObject thingObject = trans.GetComponent<SceneObjectRecordUIItem>().objectListItem.GetThingObject();
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < thingObject.materialCount; i++)
        {
            HaloMaterial haloMaterial = thingObject.GetMaterial(i);
            // Unity names per-object material copies with this suffix, so it is stripped to show
            // the plain name.
            text.AppendLine(haloMaterial.material.name.Replace(" (Instance)", string.Empty));
            foreach (ShaderPropertyGroup propertyGroup in haloMaterial.ShaderGroupList)
            {
                // a switched-off group has no values to set
                if (!propertyGroup.Property.Value.Equals(1))
                {
                    continue;
                }
                foreach (ShaderPropertyItem propertyItem in propertyGroup.childs)
                {
                    if (useType == UseType.Major || propertyItem.IsOpen)
                    {
                        // Each value is indented under its material's name.
                        text.AppendLine("  " + propertyItem.BaseProperty.ByName + " = " + propertyItem.Value);
                    }
                }
            }
        }
        // Each call replaces the whole text, so a thing with no materials clears it.
        m_MaterialText.text = text.ToString();
    }
}

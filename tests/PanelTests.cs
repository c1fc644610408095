using System.Globalization;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// E11, E12: the 3D properties panel of the editor with the sample case loaded, a thing picked in the object list.
public class PanelTests
{
    /// <summary>
    /// Panel is a path from the scene root for GameObject.Find. Info and Node are relative to the
    /// panel, so Set and Shown put Panel in front of them.
    /// </summary>
    const string Panel = "Canvas/3DUIRoot/RightPanel/ViewPort/BottomPanel/";
    const string Info = "ShowLeftContent/Viewport/Content/SetInfoText";
    const string Node = "ShowAnimateContent/Viewport/Content/AnimateNode/Node";

    // Case 22 loaded and grown; the thing named so, and its row in the object list.
    private static ThingObject LoadCaseThing(string name, out Transform row)
    {
        EditorTests.Load("case 22");
        row = FindUIObject.uI3DRootObj.transform.Find("RightPanel/ViewPort/TopPanel/ObjectList/Viewport/Content/PaltformNode/" + name);
        ThingObject thing = row.GetComponent<ObjectListItem>().GetThingObject();
        // The thing must be active before a click on its row can show it in the panel.
        Assert.True(Engine.RunUntil(() => thing.gameObject.activeInHierarchy, 900));
        return thing;
    }

    // What the user types into a value row (then Enter) or picks in a drop-down, through the host.
    private static void Set(string path, object value)
    {
        // InvariantCulture writes a float such as 2.5 with a dot on any machine. A false from
        // Host.Run fails the test.
        Assert.True(new Host().Run("set " + Panel + path + " " + string.Format(CultureInfo.InvariantCulture, "{0}", value)));
    }

    private static string Shown(string row)
    {
        return GameObject.Find(Panel + Info + "/TransShow/" + row + "/InputField").GetComponent<InputField>().text;
    }

    // E11: the picked thing's values shown; typed position, angle and length move it and send the event; the turn
    // and mirror buttons; a light picked next has no size (not the thing's before).
    [Fact]
    public void ThingPanelShowsAndMovesThePickedThing()
    {
        using (EditorTests.Start())
        {
            Transform row;
            ThingObject thingObject = LoadCaseThing("2001", out row);
            Transform thing = thingObject.transform;
            Transform moved = null;
            InputSliderManage panel = FindUIObject.bottomPanelInputSlider;
            panel.onChangeTranform.AddListener(t => moved = t);

            EditorTests.Click(row);
            Assert.True(panel.transform.Find(Info).gameObject.activeSelf);
            // Panel values are 100 times the local position: Z shows 200, and typing 250 into X
            // gives localPosition.x 2.5.
            Assert.Equal("200", Shown("Z"));
            Assert.Equal("0", Shown("YAngle"));
            Assert.Equal(thingObject.ThingRawName, EditorTests.Text(panel.transform, Info + "/Transform/OriginalClassify/OriginalName/ThingName"));
            float length = panel.Length;

            Set(Info + "/TransShow/X/InputField", 250);
            Assert.Equal(2.5f, thing.localPosition.x, 4);
            // The change event carries the moved transform, and the axis gizmo follows it.
            Assert.Same(thing, moved);
            Assert.Equal(thing.position, FindUIObject.axisTrans.position);
            Set(Info + "/TransShow/YAngle/InputField", 30);
            Assert.Equal(30f, thing.eulerAngles.y, 3);
            // Doubling the shown length doubles the x scale from 1 to 2, and the XScale row shows
            // 2.
            Set(Info + "/TransShow/Length/InputField", length * 2f);
            Assert.Equal(2f, thing.localScale.x, 4);
            Assert.Equal("2", Shown("XScale"));

            // A clockwise turn adds 90 degrees, so 30 becomes 120.
            new Host().Run("send BottomPanel OnClockWiseClick");
            Assert.Equal(120f, thing.eulerAngles.y, 3);
            // The X mirror negates the x scale, so 2 becomes -2.
            new Host().Run("send BottomPanel OnXMirrorClick");
            Assert.Equal(-2f, thing.localScale.x, 4);

            // The light shows Length 0, not the doubled length left over from the thing.
            EditorTests.Click(row.parent.Find("stage light"));
            Assert.Equal("0", Shown("Length"));
            Assert.Equal("500", Shown("Y"));
            SelectThing.HideAllSelectState();
            Assert.False(panel.transform.Find(Info).gameObject.activeSelf);
            Assert.Empty(Engine.errors);
        }
    }

    // E12: a group's grow settings picked in the animate tab are written to it and saved with the case; a plain
    // thing has no animate tab.
    [Fact]
    public void AnimateTabWritesGrowSettingsSavedWithTheCase()
    {
        using (EditorTests.Start())
        {
            Transform row;
            ThingObject group = LoadCaseThing("main table set", out row);
            Transform animateToggle = FindUIObject.bottomPanelInputSlider.transform.Find("ToggleGroup/AnimateToggle");
            InputSliderManage panel = FindUIObject.bottomPanelInputSlider;

            EditorTests.Click(row);
            Assert.True(animateToggle.gameObject.activeSelf);
            EditorTests.Click(animateToggle);
            Assert.True(panel.transform.Find(Node).gameObject.activeInHierarchy);
            Set(Node + "/ThingType/Dropdown", 4);
            Set(Node + "/Priority/Dropdown", 2);
            // The Priority index 2 is stored as GTLayer 3, one more than the index. ThingType and
            // Animate store the index itself.
            Set(Node + "/Animate/Dropdown", 1);
            Assert.Equal(4, group.GTType);
            Assert.Equal(3, group.GTLayer);
            Assert.Equal(1, group.GTAniType);
            Assert.Equal("桌子", EditorTests.Text(panel.transform, Node + "/ThingType/Dropdown/Label"));

            // The saved GT element holds the same numbers, with layer 3 rather than the index 2.
            XmlElement saved = WeddingManager.Instance.CaseArea.SaveToXml(new XmlDocument());
            var gt = (XmlElement)saved.SelectSingleNode("//Group[@name='main table set']/GT");
            Assert.Equal("4", gt.GetAttribute("cate"));
            Assert.Equal("3", gt.GetAttribute("layer"));
            Assert.Equal("1", gt.GetAttribute("ani"));

            // A plain thing hides the animate toggle and goes back to the info view.
            EditorTests.Click(row.parent.Find("2001"));
            Assert.False(animateToggle.gameObject.activeSelf);
            Assert.True(panel.transform.Find(Info).gameObject.activeInHierarchy);
            Assert.Empty(Engine.errors);
        }
    }
}

/*
 * Drives an editor panel that shows and edits the position, scale, rotation and size of the
 * selected scene object, along with a property sub-panel for point lights, spot lights, beam
 * lights, beam light groups or plain things. InitData must run first: it finds the child UI nodes
 * by path and wires the three tab toggles. ShowUIWithTransform then takes the first entry of
 * SelectThing's current list as currentTrans and fills whichever tab is on. New values arrive
 * through AssignTranformValue or the public properties. Each setter stores its value, applies it
 * to currentTrans and raises onChangeTranform. Positions and sizes are held at 100 times Unity
 * units, and size is kept in step with scale through the shared static currentBounds.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Chooses which value AssignTranformValue writes; the lowercase height member is the one that
/// routes to the Height property.
/// </summary>
public enum TransformTypeValue
{
	X,
	Y,
	Z,
	XScale,
	YScale,
	ZScale,
	XAngle,
	YAngle,
	ZAngle,
	Length,
	Width,
	height
}

public class InputSliderManage : MonoBehaviour
{
	/// <summary>
	/// Result of CheckThingBlendType, used to pick the property sub-panel; Blend covers groups,
	/// areas and lights whose type is neither point nor spot.
	/// </summary>
	public enum ThingBlendType
	{
		OnlyPointLight,
		OnlySpotLight,
		OnlyBeamLight,
		OnlyBeamLightGroup,
		Blend,
		OnlyThingObj,
	};

	/// <summary>
	/// Object being edited, taken from index 0 of the selection list by SetCurrentTransform and
	/// cleared by HideInputObjectInfoPanel; the property setters dereference it unchecked, so they
	/// must only run while it is set.
	/// </summary>
	private Transform currentTrans;
	/// <summary>
	/// Size of currentTrans's renderers with rotation removed and localScale divided out, computed
	/// in CheckLightThingObjAndThingObj; ScaleChange multiplies by it and BoundsChange divides by
	/// it, so a zero component there gives an infinite or NaN scale.
	/// </summary>
	public static Bounds currentBounds;
	/// <summary>
	/// Position backing fields hold localPosition multiplied by 100, so 250 here means a local
	/// coordinate of 2.5.
	/// </summary>
	private float m_Xpos;
	private float m_Ypos;
	private float m_Zpos;
	/// <summary>
	/// Scale backing fields hold raw localScale, with no unit conversion.
	/// </summary>
	private float m_XScale;
	private float m_YScale;
	private float m_ZScale;
	/// <summary>
	/// Rotation backing fields hold world eulerAngles in degrees, not localEulerAngles.
	/// </summary>
	private float m_XAngle;
	private float m_YAngle;
	private float m_ZAngle;
	/// <summary>
	/// Size backing fields in the same x100 units; Length pairs with the x axis, Height with y and
	/// Width with z.
	/// </summary>
	private float m_Length;
	private float m_Width;
	private float m_Height;

	/// <summary>
	/// Raised with currentTrans after every property change and after values are reloaded from the
	/// transform, so listeners can re-read the getters.
	/// </summary>
	public ChangeTranformEvent onChangeTranform = new ChangeTranformEvent();

	[HideInInspector]
	public ThingBlendType thingBlendType = ThingBlendType.OnlyThingObj;

	private Toggle leftToggle;
	private Toggle rightToggle;
	private Color normalColor;
	/// <summary>
	/// Label colour for the active tab; normalColor is captured from the left label in InitData and
	/// restores inactive tabs.
	/// </summary>
	private Color heightColor = new Color (254 / 255f, 62 / 255f, 98 / 255f);
	private GameObject showLeftContentObj;
	private GameObject showRightContentObj;
	private GameObject materialShaderPanel;

	private Toggle animateToggle;
	private GameObject showAnimateContentObj;
	private UIAnimateManage animateManage;

	private GameObject setInputInfoObj;
	private GameObject rightContentobj;
	private RectTransform transShowRect;
	private RectTransform transInfoRect;
	private RectTransform leftContentRect;
	private ShowObjectLayer ThingLayer;
	private ShowDecorateLayer decorateLayer;
	private UIToggle emissToggle;
	private UIToggle showHideToggle;
	private RectTransform originalClassifyRect;
	private Text currSourceNameText;
	private Text originalThingNameText;
	//Transform UI.
	private float spaceHeight = 10f;

	//Property UI.
	private RectTransform propertyNodeRect;
	private RectTransform sampThingRect;
	private RectTransform pointLightRect;
	private RectTransform spotLightRect;
	private RectTransform beamLightRect;
	private Text pointShowText;
	private Text spotShowText;
	private Text beamLightText;
	private RectTransform groupBeamLightRect;
	private Text groupBeamLightText;

	/// <summary>
	/// Every property setter follows this pattern: an equal value returns early with no transform
	/// write and no event, so writing back a value just read stays silent. Otherwise it stores the
	/// field, applies it to currentTrans and raises onChangeTranform.
	/// </summary>
	public float Xpos
	{
		get
		{ 
			return m_Xpos;
		}
		set
		{
			if (m_Xpos == value) {
				return;
			}
			m_Xpos = value;
			PositionChange ();
			SendEvent ();
		}
	}

	public float Ypos
	{
		get
		{ 
			return m_Ypos;
		}

		set
		{
			if (m_Ypos == value) {
				return;
			}
			m_Ypos = value;
			PositionChange ();
			SendEvent ();
		}
	}

	public float Zpos
	{
		get
		{ 
			return m_Zpos;
		}

		set
		{
			if (m_Zpos == value) {
				return;
			}
			m_Zpos = value;
			PositionChange ();
			SendEvent ();
		}
	}

	/// <summary>
	/// Scale setters also recompute Length, Height and Width through ScaleChange, so size and scale
	/// never drift apart.
	/// </summary>
	public float XScale
	{
		get
		{ 
			return m_XScale;
		}

		set
		{
			if (m_XScale == value) {
				return;
			}
			m_XScale = value;
			ScaleChange ();
			SendEvent ();
		}
	}

	public float YScale
	{
		get
		{ 
			return m_YScale;
		}

		set
		{
			if (m_YScale == value) {
				return;
			}
			m_YScale = value;
			ScaleChange ();
			SendEvent ();
		}
	}

	public float ZScale
	{
		get
		{ 
			return m_ZScale;
		}

		set
		{
			if (m_ZScale == value) {
				return;
			}
			m_ZScale = value;
			ScaleChange ();
			SendEvent ();
		}
	}

	/// <summary>
	/// Angle setters rewrite all three world euler angles together through RotateChange.
	/// </summary>
	public float XAngle
	{
		get
		{ 
			return m_XAngle;
		}

		set
		{
			if (m_XAngle == value) {
				return;
			}
			m_XAngle = value;
			RotateChange ();
			SendEvent ();
		}
	}

	public float YAngle
	{
		get
		{ 
			return m_YAngle;
		}

		set
		{
			if (m_YAngle == value) {
				return;
			}
			m_YAngle = value;
			RotateChange ();
			SendEvent ();
		}
	}

	public float ZAngle
	{
		get
		{ 
			return m_ZAngle;
		}

		set
		{
			if (m_ZAngle == value) {
				return;
			}
			m_ZAngle = value;
			RotateChange ();
			SendEvent ();
		}
	}

	/// <summary>
	/// Size setters recompute all three scales from the sizes through BoundsChange, which is the
	/// inverse of ScaleChange.
	/// </summary>
	public float Length
	{
		get
		{ 
			return m_Length;
		}

		set
		{
			if (m_Length == value) {
				return;
			}
			m_Length = value;
			BoundsChange ();
			SendEvent ();
		}
	}

	public float Width
	{
		get
		{ 
			return m_Width;
		}

		set
		{
			if (m_Width == value) {
				return;
			}
			m_Width = value;
			BoundsChange ();
			SendEvent ();
		}
	}

	public float Height
	{
		get
		{ 
			return m_Height;
		}

		set
		{
			if (m_Height == value) {
				return;
			}
			m_Height = value;
			BoundsChange ();
			SendEvent ();
		}
	}

	void SendEvent ()
	{
		onChangeTranform.Invoke (currentTrans);
	}

	/// <summary>
	/// Converts scale to displayed size. For example, XScale 2 with currentBounds.size.x 0.5 gives
	/// Length = 2 * 0.5 * 100 = 100.
	/// </summary>
	void ScaleChange ()
	{
		m_Length = m_XScale * currentBounds.size.x * 100f;
		m_Height = m_YScale * currentBounds.size.y * 100f;
		m_Width = m_ZScale * currentBounds.size.z * 100f;
		currentTrans.localScale = new Vector3 (m_XScale, m_YScale, m_ZScale);
	}

	/// <summary>
	/// After a rotation on a beam light, the horizontal angle control is refreshed from the thing,
	/// since that control's value depends on the object's rotation.
	/// </summary>
	void RotateChange ()
	{
		currentTrans.eulerAngles = new Vector3 (m_XAngle, m_YAngle, m_ZAngle);
		//上面这句代码会调用eulerAngles.set方法，会相应的改变rotation方法（修改角度）。

		BeamLightManage beamLightManage = currentTrans.GetComponent<BeamLightManage> ();
		if (beamLightManage )
		{
			SetBeamLightHandlerYAngle();
		}
	}

	/// <summary>
	/// Inverse of ScaleChange. For example, Length 100 with currentBounds.size.x 0.5 gives XScale =
	/// 100 / 0.5 * 0.01 = 2.
	/// </summary>
	void BoundsChange ()
	{
		m_XScale = m_Length / currentBounds.size.x * 0.01f;
		m_YScale = m_Height / currentBounds.size.y * 0.01f;
		m_ZScale = m_Width / currentBounds.size.z * 0.01f;
		currentTrans.localScale = new Vector3 (m_XScale, m_YScale, m_ZScale);
	}

	/// <summary>
	/// Divides the x100 values back to local units, then moves the axis gizmo to the object's new
	/// world position so it stays attached.
	/// </summary>
	void PositionChange ()
	{
		currentTrans.localPosition = new Vector3 (m_Xpos * 0.01f, m_Ypos * 0.01f, m_Zpos * 0.01f);
		FindUIObject.axisTrans.position = currentTrans.position;
	}

	/// <summary>
	/// Applies one edited value to the primary object through its property, which raises the event.
	/// For position, scale and angle it also copies that single component directly onto every other
	/// selected transform, with no event and no size update. For example, X 250 puts every selected
	/// object at local x 2.5, and others are updated even when the primary's value was unchanged.
	/// </summary>
	public void AssignTranformValue (TransformTypeValue typeValue, float value)
	{
		switch (typeValue)
		{
		case TransformTypeValue.X:
			Xpos = value;

			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				var temp = SelectThing.GetCurrSelectList () [i];
				if (temp != currentTrans) {
					temp.localPosition = new Vector3 (value * 0.01f, temp.localPosition.y, temp.localPosition.z);
				}
			}
			break;
		case TransformTypeValue.Y:
			Ypos = value;

			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				var temp = SelectThing.GetCurrSelectList () [i];
				if (temp != currentTrans) {
					temp.localPosition = new Vector3 (temp.localPosition.x, value * 0.01f, temp.localPosition.z);
				}
			}
			break;
		case TransformTypeValue.Z:
			Zpos = value;

			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				var temp = SelectThing.GetCurrSelectList () [i];
				if (temp != currentTrans) {
					temp.localPosition = new Vector3 (temp.localPosition.x, temp.localPosition.y, value * 0.01f);
				}
			}
			break;
		// Sizes apply only to the primary object, because they are derived from its own
		// currentBounds.
		case TransformTypeValue.Length:
			Length = value;
			break;
		case TransformTypeValue.Width:
			Width = value;
			break;
		case TransformTypeValue.height:
			Height = value;
			break;
		case TransformTypeValue.XScale:
			XScale = value;

			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				var temp = SelectThing.GetCurrSelectList () [i];
				if (temp != currentTrans) {
					temp.localScale = new Vector3 (value, temp.localScale.y, temp.localScale.z);
				}
			}
			break;
		case TransformTypeValue.YScale:
			YScale = value;

			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				var temp = SelectThing.GetCurrSelectList () [i];
				if (temp != currentTrans) {
					temp.localScale = new Vector3 (temp.localScale.x, value, temp.localScale.z);
				}
			}
			break;
		case TransformTypeValue.ZScale:
			ZScale = value;

			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				var temp = SelectThing.GetCurrSelectList () [i];
				if (temp != currentTrans) {
					temp.localScale = new Vector3 (temp.localScale.x, temp.localScale.y, value);
				}
			}
			break;
		// Other selected objects receive the angle in world euler space, matching how RotateChange
		// writes the primary.
		case TransformTypeValue.XAngle:
			XAngle = value;

			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				var temp = SelectThing.GetCurrSelectList () [i];
				if (temp != currentTrans) {
					temp.eulerAngles = new Vector3 (value, temp.eulerAngles.y, temp.eulerAngles.z);
				}
			}
			break;
		case TransformTypeValue.YAngle:
			YAngle = value;

			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				var temp = SelectThing.GetCurrSelectList () [i];
				if (temp != currentTrans) {
					temp.eulerAngles = new Vector3 (temp.eulerAngles.x, value, temp.eulerAngles.z);
				}
			}
			break;
		case TransformTypeValue.ZAngle:
			ZAngle = value;

			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				var temp = SelectThing.GetCurrSelectList () [i];
				if (temp != currentTrans) {
					temp.eulerAngles = new Vector3 (temp.eulerAngles.x, temp.eulerAngles.y, value);
				}
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Must be called once before any other member; every node is found by a fixed hierarchy path,
	/// so a renamed node makes the chain fail with a null reference.
	/// </summary>
	public void InitData ()
	{
		showLeftContentObj = transform.Find ("ShowLeftContent").gameObject;
		leftContentRect = showLeftContentObj.transform.Find ("Viewport/Content").GetComponent<RectTransform> ();
		showLeftContentObj.SetActive (true);

		leftToggle = transform.Find ("ToggleGroup/LeftListToggle").GetComponent<Toggle> ();
		// Captured before the left label is recoloured, so it holds the inactive colour.
		normalColor = leftToggle.transform.Find ("Label").GetComponent<Text> ().color;
		leftToggle.onValueChanged.AddListener (OnLeftToggle);
		leftToggle.isOn = true;
		leftToggle.transform.Find ("Label").GetComponent<Text> ().color = heightColor;

		rightToggle = transform.Find ("ToggleGroup/RightListToggle").GetComponent<Toggle> ();
		rightToggle.onValueChanged.AddListener (OnRightToggle);
		rightToggle.isOn = false;

		// Parent node holding the TransShow, Transform and PropertyNode blocks whose heights are
		// summed for the scroll content.
		setInputInfoObj = transform.Find ("ShowLeftContent/Viewport/Content/SetInfoText").gameObject;

		// Show transform information. 2017-12-17.
		transShowRect = setInputInfoObj.transform.Find ("TransShow").GetComponent<RectTransform> ();

		transInfoRect = setInputInfoObj.transform.Find ("Transform").GetComponent<RectTransform> ();
		ThingLayer = transInfoRect.Find ("ThingLaye").GetComponent<ShowObjectLayer> ();
		decorateLayer = transInfoRect.Find ("ThingDecLaye").GetComponent<ShowDecorateLayer> ();
		originalClassifyRect = transInfoRect.Find ("OriginalClassify").GetComponent<RectTransform> ();
		currSourceNameText = originalClassifyRect.Find ("SourceName/ClassifyName").GetComponent<Text> ();
		originalThingNameText = originalClassifyRect.Find ("OriginalName/ThingName").GetComponent<Text> ();
		currSourceNameText.text = string.Empty;
		originalThingNameText.text = string.Empty;
		showHideToggle = transInfoRect.Find ("ShowHide").GetComponent<UIToggle> ();
		showHideToggle.InitData ();
		emissToggle = transInfoRect.Find ("Bright").GetComponent<UIToggle> ();
		emissToggle.InitData ();
		// End. 2017-12-17.

		propertyNodeRect = setInputInfoObj.transform.Find ("PropertyNode").GetComponent<RectTransform> ();
		sampThingRect = propertyNodeRect.transform.Find ("SampleThing").GetComponent<RectTransform> ();
		pointLightRect = propertyNodeRect.transform.Find ("PointLight").GetComponent<RectTransform> ();
		pointShowText = pointLightRect.transform.Find ("PropertyShow").GetComponent<Text> ();
		spotLightRect = propertyNodeRect.transform.Find ("SpotLight").GetComponent<RectTransform> ();
		spotShowText = spotLightRect.transform.Find ("PropertyShow").GetComponent<Text> ();
		beamLightRect = propertyNodeRect.transform.Find ("BeamLight").GetComponent<RectTransform> ();
		beamLightText = beamLightRect.transform.Find ("PropertyShow").GetComponent<Text> ();
		groupBeamLightRect = propertyNodeRect.transform.Find ("BeamLightGroup").GetComponent<RectTransform> ();
		groupBeamLightText = groupBeamLightRect.transform.Find ("PropertyShow").GetComponent<Text> ();

		// Each sub-panel's controls are initialised while the panels are still active, before they
		// are hidden below.
		InitLightData (pointLightRect);
		InitLightData (spotLightRect);
		InitBeamLightData (beamLightRect);
		InitGroupBeamLightData (groupBeamLightRect);

		pointLightRect.gameObject.SetActive (false);
		spotLightRect.gameObject.SetActive (false);
		// Every property panel starts hidden until a selection is shown.
		setInputInfoObj.SetActive (false);
		beamLightRect.gameObject.SetActive (false);
		groupBeamLightRect.gameObject.SetActive (false);

		showRightContentObj = transform.Find ("ShowRightContent").gameObject;
		rightContentobj = showRightContentObj.transform.Find ("Viewport/Content").gameObject;
		materialShaderPanel = rightContentobj.transform.Find("MaterialShaderPanel").gameObject;
		showRightContentObj.SetActive (false);

		//////////////////////////////////////动画设置///////////////////////////////////////
		animateToggle = transform.Find ("ToggleGroup/AnimateToggle").GetComponent<Toggle> ();
		showAnimateContentObj = transform.Find ("ShowAnimateContent").gameObject;
		animateManage = showAnimateContentObj.transform.Find ("Viewport/Content/AnimateNode/Node").GetComponent<UIAnimateManage> ();
		animateManage.InitData ();
		animateToggle.onValueChanged.AddListener (OnAnimateToggle);
		animateToggle.isOn = false;
		animateToggle.gameObject.SetActive (false);
		showAnimateContentObj.SetActive (false);
		//////////////////////////////////////end/////////////////////////////////////////////
	}

	/// <summary>
	/// Removes the listeners added in InitData.
	/// </summary>
	void OnDestroy ()
	{
		leftToggle.onValueChanged.RemoveListener (OnLeftToggle);
		rightToggle.onValueChanged.RemoveListener (OnRightToggle);
		animateToggle.onValueChanged.RemoveListener (OnAnimateToggle);
	}

	/// <summary>
	/// Initialises every recognised control under a light panel; the checks run in order, so a
	/// child carrying several of these components only has the first match initialised.
	/// </summary>
	void InitLightData (RectTransform rectTran)
	{
		for (int i = 0; i < rectTran.childCount; i++) {
			if (rectTran.GetChild (i).GetComponent<UILightRange> ()) {
				UILightRange rangeOpen = rectTran.GetChild (i).GetComponent<UILightRange> ();
				rangeOpen.InitData ();
			} else if (rectTran.GetChild (i).GetComponent<UILightEnable> ()) {
				UILightEnable lightEnable = rectTran.GetChild (i).GetComponent<UILightEnable> ();
				lightEnable.InitData ();
			} else if (rectTran.GetChild (i).GetComponent<UILightColor> ()) {
				UILightColor lightColor = rectTran.GetChild (i).GetComponent<UILightColor> ();
				lightColor.InitData ();
			} else if (rectTran.GetChild (i).GetComponent<UILightCullingMask> ()) {
				UILightCullingMask cullingMask = rectTran.GetChild (i).GetComponent<UILightCullingMask> ();
				cullingMask.InitData ();
			}
		}
	}

	/// <summary>
	/// Initialises the range and colour controls under the beam light panel, checking range first.
	/// </summary>
	void InitBeamLightData (RectTransform rectTran)
	{
		for (int i = 0; i < rectTran.childCount; i++) {
			if (rectTran.GetChild (i).GetComponent<UIBeamLightRangle> ()) {
				UIBeamLightRangle lightRangle = rectTran.GetChild (i).GetComponent<UIBeamLightRangle> ();
				lightRangle.InitData ();
			} else if (rectTran.GetChild (i).GetComponent<UIBeamLightSelectColor> ()) {
				UIBeamLightSelectColor lightColor = rectTran.GetChild (i).GetComponent<UIBeamLightSelectColor> ();
				lightColor.InitData ();
			}
		}
	}

	/// <summary>
	/// Only colour controls exist on the beam light group panel, so only those are initialised.
	/// </summary>
	void InitGroupBeamLightData (RectTransform rectTran)
	{
		for (int i = 0; i < rectTran.childCount; i++) { 
			if (rectTran.GetChild (i).GetComponent<UIBeamLightSelectColor> ()) {
				UIBeamLightSelectColor lightColor = rectTran.GetChild (i).GetComponent<UIBeamLightSelectColor> ();
				lightColor.InitData ();
			}
		}
	}

	/// <summary>
	/// Refresh entry point after the selection changes. It first takes the new primary object and
	/// hides the previous one's view object, then updates the animation tab's availability, then
	/// fills only the tab that is on. With an empty selection nothing is refreshed.
	/// </summary>
	public void ShowUIWithTransform ()
	{
		SetCurrentTransform ();

		if (currentTrans != null) {
			AnimatToggleShowState ();
			// Properties Set Toggle.
			if (leftToggle.isOn) {
				CheckLightThingObjAndThingObj ();
			} else if (rightToggle.isOn) {
				ThingBlendType thingType = CheckThingBlendType (currentTrans);
				// Material editing is offered only for a single plain thing; groups, lights and
				// multi-selections hide the panel.
				if (thingType == ThingBlendType.OnlyThingObj && SelectThing.GetCurrSelectList().Count == 1) {
					ShowMaterialShader (currentTrans);
				} else {
					materialShaderPanel.SetActive (false);
				}
			} else if (animateToggle.isOn && animateToggle.gameObject.activeSelf) {
				SceneObjectRecordUIItem item = currentTrans.GetComponent<SceneObjectRecordUIItem> ();
				if (item) {
					// Animate content is made visible here, because entering through the toggle
					// may leave it inactive.
					if (!showAnimateContentObj.activeSelf) {
						showAnimateContentObj.SetActive (true);
					}
					animateManage.ShowAnimatePanle (item.objectListItem.GetThingObject ());
				}
			}
		}
	}

	/// <summary>
	/// The animation tab is offered only when exactly one object is selected and it is a normal
	/// group. If the tab was open for anything else, switching to the left tab fires OnLeftToggle,
	/// which re-enters ShowUIWithTransform while currentTrans is set.
	/// </summary>
	void AnimatToggleShowState ()
	{
		SceneObjectRecordUIItem item = currentTrans.GetComponent<SceneObjectRecordUIItem> ();
		if (item) {
			ThingObject thingObj = item.objectListItem.GetThingObject ();
			if (SelectThing.GetCurrSelectList ().Count == 1 && thingObj.IsNormalGroup) {
				animateToggle.gameObject.SetActive (true);
			} else {
				//若某个动画界面已打开，则打开的界面定为属性界面。
				if (animateToggle.isOn) {
					leftToggle.isOn = true;
				}
				animateToggle.gameObject.SetActive (false);
			}
		} 
	}

	/// <summary>
	/// Hides the outgoing object's view object before replacing currentTrans; index 0 of the
	/// selection list becomes the primary object and an empty list leaves it null.
	/// </summary>
	void SetCurrentTransform ()
	{
		if (currentTrans) {
			HideModeView ();
		}
		if (SelectThing.GetCurrSelectList ().Count > 0) {
			currentTrans = SelectThing.GetCurrSelectList () [0];
		} else {
			HBLog.Debug ("Select object is null object!");
			currentTrans = null;
		}
	}

	/// <summary>
	/// Writes the backing fields directly instead of using the setters, so the transform is not
	/// rewritten and the event fires once at the end; sizes are filled in later by
	/// CheckLightThingObjAndThingObj once bounds are known.
	/// </summary>
	void SetTransformInfo (Transform trans)
	{
		m_Xpos = trans.localPosition.x * 100f;
		m_Ypos = trans.localPosition.y * 100f;
		m_Zpos = trans.localPosition.z * 100f;

		m_XScale = trans.localScale.x;
		m_YScale = trans.localScale.y;
		m_ZScale = trans.localScale.z;

		m_XAngle = trans.eulerAngles.x;
		m_YAngle = trans.eulerAngles.y;
		m_ZAngle = trans.eulerAngles.z;

		SendEvent ();
	}

	/// <summary>
	/// Fills the left tab in a fixed order: transform values, then title and toggle rows (which set
	/// transInfoRect's height), then the property panel and content height that depend on it, and
	/// finally bounds and sizes.
	/// </summary>
	void CheckLightThingObjAndThingObj ()
	{
		if (currentTrans == null) {
			HBLog.Error ("Select object is null object!");
			return;
		}
		setInputInfoObj.SetActive (true);
		SetTransformInfo (currentTrans);
		SceneObjectRecordUIItem item = currentTrans.GetComponent<SceneObjectRecordUIItem> ();
		ThingObject thingObject = item.objectListItem.GetThingObject ();
		SetTransformInfoNotTRS (thingObject);//At this, set title info and ShowHide&Bright info.

		ThingBlendType type = CheckThingBlendType (currentTrans);
		switch (type) {
		case ThingBlendType.OnlyPointLight:
			SetPropertyShow (pointLightRect);
			SetLeftContentHeight (pointLightRect);
			SetLightPropertyValue (pointLightRect, thingObject);
			break;
		case ThingBlendType.OnlySpotLight:
			SetPropertyShow (spotLightRect);
			SetLeftContentHeight (spotLightRect);
			SetLightPropertyValue (spotLightRect, thingObject);
			break;
		case ThingBlendType.OnlyBeamLight:
			SetPropertyShow (beamLightRect);
			SetLeftContentHeight (beamLightRect);
			SetBeamLightPropertyValue (beamLightRect, thingObject);
			break;
		case ThingBlendType.OnlyBeamLightGroup:
			SetPropertyShow (groupBeamLightRect);
			SetLeftContentHeight (groupBeamLightRect);
			SetGroupBeamLightPropertyValue (groupBeamLightRect, thingObject);
			break;
		
		case ThingBlendType.OnlyThingObj:
			SetPropertyShow (sampThingRect);
			SetLeftContentHeight (sampThingRect);

			break;
		case ThingBlendType.Blend:
			propertyNodeRect.gameObject.SetActive (false);
			// Blend objects show no property panel, so the content height leaves out
			// propertyNodeRect.
			float tmpHeight = transShowRect.rect.height + transInfoRect.rect.height + 36f; // 36 表示的是上下的间距
			leftContentRect.sizeDelta = new Vector2 (0, tmpHeight);
			break;
		default:
			break; 
		}

		// Rotation is reset to identity so the renderers' axis-aligned world bounds measure the
		// object along its own axes rather than a rotated box, and it is restored afterwards.
		Quaternion currentRotation = currentTrans.rotation;
		currentTrans.rotation = Quaternion.identity;
		//GetComponentsInChildren inculdes itself.
		Renderer[] renders = currentTrans.GetComponentsInChildren<Renderer> ();
		// Starting from a zero-size box at the pivot means the pivot is always inside the measured
		// bounds, even when no renderer qualifies.
		Bounds tmpBounds = new Bounds(currentTrans.position,Vector3.zero);

		foreach(Renderer temp in renders) {
			if(!temp.name.EndsWith("_view") && !temp.name.EndsWith("_shadow")) {
				tmpBounds.Encapsulate(temp.bounds);
			}
		}

		// Dividing by localScale gives the unscaled size. For example, a renderer span of 2 at
		// localScale.x 4 gives 0.5, and Length then comes back as 4 * 0.5 * 100 = 200.
		currentBounds.size = new Vector3(tmpBounds.size.x/currentTrans.localScale.x,tmpBounds.size.y/currentTrans.localScale.y,tmpBounds.size.z/currentTrans.localScale.z);
		currentTrans.rotation = currentRotation;

		m_Length = currentTrans.localScale.x * currentBounds.size.x * 100f;
		m_Height = currentTrans.localScale.y * currentBounds.size.y * 100f;
		m_Width = currentTrans.localScale.z * currentBounds.size.z * 100f;
		SendEvent ();
	}

	/// <summary>
	/// Activates the property node and exactly one of the five sub-panels, setting the header text
	/// for light panels; a rect that matches none of them changes only the property node.
	/// </summary>
	void SetPropertyShow (RectTransform rectTrans)
	{
		propertyNodeRect.gameObject.SetActive (true);
		if (rectTrans == sampThingRect) {
			sampThingRect.gameObject.SetActive (true);
			pointLightRect.gameObject.SetActive (false);
			spotLightRect.gameObject.SetActive (false);
			beamLightRect.gameObject.SetActive (false);
			groupBeamLightRect.gameObject.SetActive (false);
		} else if (rectTrans == pointLightRect) {
			pointShowText.text = "点光源设置";
			sampThingRect.gameObject.SetActive (false);
			pointLightRect.gameObject.SetActive (true);
			spotLightRect.gameObject.SetActive (false);
			beamLightRect.gameObject.SetActive (false);
			groupBeamLightRect.gameObject.SetActive (false);
		} else if (rectTrans == spotLightRect) {
			spotShowText.text = "聚光等设置";
			sampThingRect.gameObject.SetActive (false);
			pointLightRect.gameObject.SetActive (false);
			spotLightRect.gameObject.SetActive (true);
			beamLightRect.gameObject.SetActive (false);
			groupBeamLightRect.gameObject.SetActive (false);
		} else if (rectTrans == beamLightRect) {
			beamLightText.text = "摇头灯设置";
			sampThingRect.gameObject.SetActive (false);
			pointLightRect.gameObject.SetActive (false);
			spotLightRect.gameObject.SetActive (false);
			beamLightRect.gameObject.SetActive (true);
			groupBeamLightRect.gameObject.SetActive (false);
		} else if (rectTrans == groupBeamLightRect) {
			groupBeamLightText.text = "摇头灯组设置";
			sampThingRect.gameObject.SetActive (false);
			pointLightRect.gameObject.SetActive (false);
			spotLightRect.gameObject.SetActive (false);
			beamLightRect.gameObject.SetActive (false);
			groupBeamLightRect.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Shows the decorate layer widget in the decorate working area and the normal layer widget
	/// elsewhere. The source and name rows appear only when MySettings.CanEditThing is set. The
	/// show/hide and emission toggles appear in simple edit-thing mode or when the thing's own flag
	/// asks for them. It then restacks the visible rows and places the property node beneath them.
	/// </summary>
	void SetTransformInfoNotTRS (ThingObject thingObject)
	{
		if (WeddingManager.Instance.WorkingArea.AreaType == WeddingAreaType.Decorate) {
			ThingLayer.gameObject.SetActive (false);
			decorateLayer.gameObject.SetActive (true);
			decorateLayer.ShowThingLayer (thingObject);
		} else {
			ThingLayer.gameObject.SetActive (true);
			decorateLayer.gameObject.SetActive (false);
			ThingLayer.ShowThingLayer (thingObject);
		}

		if (MySettings.CanEditThing) {
			originalClassifyRect.gameObject.SetActive (true);
		} else {
			originalClassifyRect.gameObject.SetActive (false);
		}

		currSourceNameText.text = thingObject.GetCategoryName ();
		originalThingNameText.text = thingObject.ThingRawName;

		// Adjust wether the Show or Open functions show, yes.
		bool isHide = false;
		if (WeddingManager.Instance.IsEditThingMode && WeddingManager.Instance.IsEditThingSimple) {
			isHide = true;
		}else if (thingObject.HideLightOn) {
			isHide = true;
		}
		if (isHide) {
			showHideToggle.gameObject.SetActive (true);
			showHideToggle.ShowOpenState (thingObject);
		} else {
			showHideToggle.gameObject.SetActive (false);
		}

		// Adjust wether the Close or Shining functions show, yes.
		bool isEmiss = false;
		if (WeddingManager.Instance.IsEditThingMode && WeddingManager.Instance.IsEditThingSimple) {
			isEmiss = true;
		}else if (thingObject.IsUseEmiss) {
			isEmiss = true;
		}
		if (isEmiss) {
			emissToggle.gameObject.SetActive (true);
			emissToggle.ShowOpenState (thingObject);
		} else {
			emissToggle.gameObject.SetActive (false);
		}
		// Stacks active rows top-down. For example, rows 40 and 60 high sit at 0 and -50, giving a
		// block height of 40 + 10 + 60 + 10 = 120; inactive rows take no space.
		float subActiveNodeHeight = 0f;
		for (int i = 0; i < transInfoRect.childCount; i++) {
			RectTransform currinfRect = transInfoRect.GetChild (i).GetComponent<RectTransform> ();
			if (currinfRect.gameObject.activeSelf) {
				currinfRect.anchoredPosition = new Vector2 (0, -subActiveNodeHeight);
				subActiveNodeHeight = subActiveNodeHeight + currinfRect.rect.height + spaceHeight;
			}
		}
		transInfoRect.sizeDelta = new Vector2 (0, subActiveNodeHeight);
		// The property node starts just below the info block: the absolute offset of transInfoRect
		// plus its new height.
		float tmpHeight = Mathf.Abs (transInfoRect.anchoredPosition.y) + transInfoRect.rect.height;
		//property show
		propertyNodeRect.anchoredPosition = new Vector2 (0, -tmpHeight);
	}

	/// <summary>
	/// Sizes the property node to the chosen sub-panel and sets the scroll content height to the
	/// sum of the three blocks; it must run after SetTransformInfoNotTRS so transInfoRect's height
	/// is current.
	/// </summary>
	void SetLeftContentHeight (RectTransform rectTrans)
	{
		propertyNodeRect.sizeDelta =  new Vector2 (0, rectTrans.rect.height);
		float tmpHeight = transShowRect.rect.height + transInfoRect.rect.height + propertyNodeRect.rect.height + 36f; // 36 表示的是上下的间距
		leftContentRect.sizeDelta = new Vector2 (0, tmpHeight);
	}

	/// <summary>
	/// Mirrors InitLightData, pushing the thing's current light values into each recognised
	/// control.
	/// </summary>
	void SetLightPropertyValue (RectTransform rectTran, ThingObject thingObject)
	{
		for (int i = 0; i < rectTran.childCount; i++) {
			if (rectTran.GetChild (i).GetComponent<UILightRange> ()) {
				UILightRange rangeOpen = rectTran.GetChild (i).GetComponent<UILightRange> ();
				rangeOpen.ShowLightValue (thingObject);
			} else if (rectTran.GetChild (i).GetComponent<UILightEnable> ()) {
				UILightEnable lightEnable = rectTran.GetChild (i).GetComponent<UILightEnable> ();
				lightEnable.ShowOpenLight (thingObject);
			} else if (rectTran.GetChild (i).GetComponent<UILightColor> ()) {
				UILightColor lightColor = rectTran.GetChild (i).GetComponent<UILightColor> ();
				lightColor.ShowLightColor (thingObject);
			} else if (rectTran.GetChild (i).GetComponent<UILightCullingMask> ()) {
				UILightCullingMask cullingMask = rectTran.GetChild (i).GetComponent<UILightCullingMask> ();
				cullingMask.ShowCullingMask (thingObject);
			}
		}
	}

	/// <summary>
	/// Pushes the thing's values into the beam light range and colour controls, checking range
	/// first.
	/// </summary>
	void SetBeamLightPropertyValue (RectTransform rectTran, ThingObject thingObject)
	{
		for (int i = 0; i < rectTran.childCount; i++) {
			if (rectTran.GetChild (i).GetComponent<UIBeamLightRangle> ()) {
				UIBeamLightRangle lightRangle = rectTran.GetChild (i).GetComponent<UIBeamLightRangle> ();
				lightRangle.ShowLightValue (thingObject);
			} else if (rectTran.GetChild (i).GetComponent<UIBeamLightSelectColor> ()) {
				UIBeamLightSelectColor lightColor = rectTran.GetChild (i).GetComponent<UIBeamLightSelectColor> ();
				lightColor.ShowSelectColorPanle (thingObject);
			}
		}
	}

	void SetGroupBeamLightPropertyValue (RectTransform rectTran, ThingObject thingObject)
	{
		for (int i = 0; i < rectTran.childCount; i++) { 
			if (rectTran.GetChild (i).GetComponent<UIBeamLightSelectColor> ()) {
				UIBeamLightSelectColor lightColor = rectTran.GetChild (i).GetComponent<UIBeamLightSelectColor> ();
				lightColor.ShowSelectColorPanle (thingObject);
			}
		}
	}

	/// <summary>
	/// Refreshes only the horizontal-angle range control of the beam light panel from the selected
	/// thing, and only when the record item and its thing exist.
	/// </summary>
	void SetBeamLightHandlerYAngle ()
	{
		if (beamLightRect != null && currentTrans != null) {
			for (int i = 0; i < beamLightRect.childCount; i++) {
				if (beamLightRect.GetChild (i).GetComponent<UIBeamLightRangle> ()) {
					SceneObjectRecordUIItem item = currentTrans.GetComponent<SceneObjectRecordUIItem> ();
					if (item != null && item.objectListItem != null && item.objectListItem.GetThingObject ()) {
						UIBeamLightRangle lightRangle = beamLightRect.GetChild (i).GetComponent<UIBeamLightRangle> ();
						if (lightRangle && lightRangle.beamLightRangType == UIBeamLightRangle.BeamLightRangType.HorizontalAngle) {
							lightRangle.ShowLightValue (item.objectListItem.GetThingObject ());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Checks in priority order: groups first, then lights (point or spot), then beam light group
	/// before single beam light, then any non-area thing. Areas, and lights of other types reaching
	/// the final return, fall back to Blend.
	/// </summary>
	ThingBlendType CheckThingBlendType (Transform trans)
	{
		SceneObjectRecordUIItem item = trans.GetComponent<SceneObjectRecordUIItem> ();
		ThingObject thingObject = item.objectListItem.GetThingObject ();
		if (thingObject.IsNormalGroup || thingObject.IsThingGroup) {
			return ThingBlendType.Blend;
		} else {
			if (thingObject.IsLight) {//pointLight || IsSpotLight
				if (thingObject.thingLight.type == LightType.Point) {
					return ThingBlendType.OnlyPointLight;
				} else if (thingObject.thingLight.type == LightType.Spot) {
					return ThingBlendType.OnlySpotLight;
				}
			} else {
				if (thingObject.IsBeamLightGroup) {
					return ThingBlendType.OnlyBeamLightGroup;
				} else if (thingObject.IsBeamLight) {
					return ThingBlendType.OnlyBeamLight;
				} else if (thingObject.ObjectType != ThingObjectType.Area) {
					return ThingBlendType.OnlyThingObj;
				} else {
					return ThingBlendType.Blend;
				}
			}
		}
		return ThingBlendType.Blend;
	}

	/// <summary>
	/// Panel visibility switches whether the value is on or off, so when tabs change, the callback
	/// that fires last decides which content stays visible.
	/// </summary>
	public void OnLeftToggle (bool value)
	{
		showLeftContentObj.SetActive (true);
		showRightContentObj.SetActive (false);
		showAnimateContentObj.SetActive (false);
		if (value) {
			if (currentTrans != null) {
				ShowUIWithTransform ();
			} 
			leftToggle.transform.Find ("Label").GetComponent<Text> ().color = heightColor;
		} else {
			// Turning the left tab off also hides the transform info block.
			if (setInputInfoObj.activeSelf) {
				setInputInfoObj.SetActive (false);
			}
			leftToggle.transform.Find ("Label").GetComponent<Text> ().color = normalColor;
		}
	}

	public void OnRightToggle (bool value)
	{
		showRightContentObj.SetActive (true);
		showLeftContentObj.SetActive (false);
		showAnimateContentObj.SetActive (false);

		if (value) {
			if (currentTrans != null) {
				ShowUIWithTransform ();
			} else {
				materialShaderPanel.SetActive (false);
			}
			rightToggle.transform.Find ("Label").GetComponent<Text> ().color = heightColor;
		} else {
			materialShaderPanel.SetActive (false);
			rightToggle.transform.Find ("Label").GetComponent<Text> ().color = normalColor;
		}

	}

	/// <summary>
	/// Refreshes the content only when turned on with a selection; when turned off, just the label
	/// colour is reset.
	/// </summary>
	public void OnAnimateToggle (bool value)
	{
		showRightContentObj.SetActive (false);
		showLeftContentObj.SetActive (false);
		showAnimateContentObj.SetActive (true);

		if (value) {
			if (currentTrans != null) {
				ShowUIWithTransform ();
			} 
			animateToggle.transform.Find ("Label").GetComponent<Text> ().color = heightColor;
		} else {
			animateToggle.transform.Find ("Label").GetComponent<Text> ().color = normalColor;
		}

	}

	//Show  object material and shaders.
	void ShowMaterialShader (Transform trans)
	{
		if (rightToggle.isOn) {
			if (trans != null) {
				materialShaderPanel.SetActive (true);
				if (WeddingManager.Instance.IsEditThingMode) {
					if(WeddingManager.Instance.IsEditThingSimple){
						ShowMaterialPreview.Instance.useType = UseType.Major;
					}else{
						ShowMaterialPreview.Instance.useType = UseType.Ordinary;
					}
				} else{
					ShowMaterialPreview.Instance.useType = UseType.Ordinary;
				}
				ShowMaterialPreview.Instance.GetCurrentSelectObjMaterial (trans);
			} else {
				materialShaderPanel.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Adds 90 degrees without wrapping, so repeated clicks give 360, 450 and so on until values
	/// are reloaded from eulerAngles, which Unity reports in the 0 to 360 range.
	/// </summary>
	public void OnClockWiseClick ()
	{
		if (currentTrans != null) {
			YAngle += 90f;
		}
	}

	public void OnAntiClockWiseClick ()
	{
		if (currentTrans != null) {
			YAngle -= 90f;
		}
	}

	/// <summary>
	/// A half turn about the world Y axis through the YAngle setter.
	/// </summary>
	public void OnOverTurnClick ()
	{
		if (currentTrans != null) {
			YAngle += 180f;
		}
	}

	/// <summary>
	/// Negating scale mirrors the object, and through ScaleChange the size turns negative too; for
	/// example, XScale 1 with bounds 0.5 gives Length -50.
	/// </summary>
	public void OnXMirrorClick ()
	{
		if (currentTrans != null) {
			XScale = XScale * -1f;
		}
	}

	public void OnYMirrorClick ()
	{
		if (currentTrans != null) {
			YScale = YScale * -1f;
		}
	}

	/// <summary>
	/// Hides only the content of the active tab, hides the view object, then clears currentTrans so
	/// later toggle callbacks skip refreshing.
	/// </summary>
	public void HideInputObjectInfoPanel ()
	{
		if (leftToggle.isOn) {
			if (setInputInfoObj.activeSelf) {
				setInputInfoObj.SetActive (false);
			}
		} else if (rightToggle.isOn) {
			materialShaderPanel.SetActive (false);
		} else if (animateToggle.isOn) {
			showAnimateContentObj.SetActive (false);
		}

		if (currentTrans) {
			HideModeView ();
		}
		currentTrans = null;
	}

	/// <summary>
	/// Deactivates the thing's view object, moves it back to layer 0 and resets its local position;
	/// a missing record item or thing is logged as an error instead.
	/// </summary>
	void HideModeView ()
	{
		if (currentTrans != null) {
			SceneObjectRecordUIItem item = currentTrans.GetComponent<SceneObjectRecordUIItem> ();
			if (item && item.objectListItem != null && item.objectListItem.GetThingObject () != null) {
				if (item.objectListItem.GetThingObject ().viewObject != null) {
					Transform viewObj = item.objectListItem.GetThingObject ().viewObject.transform;
					viewObj.gameObject.SetActive (false);
					viewObj.gameObject.layer = 0;
					viewObj.localPosition = Vector3.zero;
				}
			} else {
				HBLog.Error ("Select object is miss whith Script!");
			}
		} else {
			HBLog.Error ("Select object is not exist!");
		}
	}

	void Start ()
	{
	}

	void Update ()
	{
	}
}

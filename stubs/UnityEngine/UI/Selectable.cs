// Stand-in for UnityEngine.UI.Selectable and the controls built on it: Button, Toggle and ToggleGroup, Slider,
// Dropdown, InputField (Unity is not here). Values are kept, clamped and announced as Unity does; Button and Toggle
// take their click from the EventSystem. Nothing is drawn, so there are no colour transitions.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
  [Serializable]
  public struct ColorBlock
  {
    public Color normalColor;
    public Color highlightedColor;
    public Color pressedColor;
    public Color disabledColor;
    public float colorMultiplier;
    public float fadeDuration;

    public static ColorBlock defaultColorBlock
    {
      get
      {
        var c = new ColorBlock();
        c.normalColor = new Color( 1f , 1f , 1f , 1f );
        c.highlightedColor = new Color( 245f / 255f , 245f / 255f , 245f / 255f , 1f );
        c.pressedColor = new Color( 200f / 255f , 200f / 255f , 200f / 255f , 1f );
        c.disabledColor = new Color( 200f / 255f , 200f / 255f , 200f / 255f , 128f / 255f );
        c.colorMultiplier = 1f;
        c.fadeDuration = 0.1f;
        return c;
      }
    }
  }

  // A Selectable takes the pointer's press, as in Unity, so that it does not pass on to a parent's handler.
  [RequireComponent( typeof( RectTransform ) )]
  public class Selectable : UIBehaviour, IPointerDownHandler
  {
    [SerializeField] private bool m_Interactable = true;
    [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

    public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

    public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

    public virtual bool IsInteractable() { return m_Interactable; }

    public virtual void OnPointerDown( PointerEventData eventData )
    {
    }
  }

  public class Button : Selectable, IPointerClickHandler
  {
    [Serializable]
    public class ButtonClickedEvent : UnityEvent
    {
    }

    [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

    public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

    // A left click on an active, interactable button calls onClick.
    public virtual void OnPointerClick( PointerEventData eventData )
    {
      if( eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable() )
      {
        m_OnClick.Invoke();
      }
    }
  }

  public class Toggle : Selectable, IPointerClickHandler
  {
    [Serializable]
    public class ToggleEvent : UnityEvent<bool>
    {
    }

    [SerializeField] private ToggleGroup m_Group;
    [SerializeField] private bool m_IsOn;

    public ToggleEvent onValueChanged = new ToggleEvent();

    // Joining a group does not turn its other toggles off, as in Unity.
    public ToggleGroup group
    {
      get { return m_Group; }
      set
      {
        Leave();
        m_Group = value;
        Join();
      }
    }

    // A change calls onValueChanged. In a group (while this toggle is active) turning on turns the others off
    // first, and the last toggle on stays on unless the group allows all off (it still announces true).
    public bool isOn
    {
      get { return m_IsOn; }
      set
      {
        if( m_IsOn == value )
        {
          return;
        }
        m_IsOn = value;
        if( m_Group != null && IsActive() && ( m_IsOn || ( !m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff ) ) )
        {
          m_IsOn = true;
          m_Group.NotifyToggleOn( this );
        }
        onValueChanged.Invoke( m_IsOn );
      }
    }

    // An active toggle is a member of its group; an inactive one is not.
    protected override void OnEnable()
    {
      base.OnEnable();
      Join();
    }

    protected override void OnDisable()
    {
      Leave();
      base.OnDisable();
    }

    private void Join()
    {
      if( m_Group != null && IsActive() )
      {
        m_Group.RegisterToggle( this );
      }
    }

    private void Leave()
    {
      if( m_Group != null )
      {
        m_Group.UnregisterToggle( this );
      }
    }

    // A left click on an active, interactable toggle flips isOn.
    public virtual void OnPointerClick( PointerEventData eventData )
    {
      if( eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable() )
      {
        isOn = !isOn;
      }
    }
  }

  public class ToggleGroup : UIBehaviour
  {
    [SerializeField] private bool m_AllowSwitchOff;
    [NonSerialized] private List<Toggle> m_Toggles = new List<Toggle>();

    public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

    internal void RegisterToggle( Toggle toggle )
    {
      if( !m_Toggles.Contains( toggle ) )
      {
        m_Toggles.Add( toggle );
      }
    }

    internal void UnregisterToggle( Toggle toggle ) { m_Toggles.Remove( toggle ); }

    internal bool AnyTogglesOn() { return m_Toggles.Exists( t => t.isOn ); }

    internal void NotifyToggleOn( Toggle toggle )
    {
      foreach( Toggle t in m_Toggles.ToArray() )
      {
        if( t != toggle )
        {
          t.isOn = false;
        }
      }
    }
  }

  public class Slider : Selectable
  {
    [Serializable]
    public class SliderEvent : UnityEvent<float>
    {
    }

    [SerializeField] private float m_MinValue = 0f;
    [SerializeField] private float m_MaxValue = 1f;
    [SerializeField] private float m_Value;
    [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

    // Changing a bound clamps the value again.
    public float minValue
    {
      get { return m_MinValue; }
      set { m_MinValue = value; Set( m_Value ); }
    }

    public float maxValue
    {
      get { return m_MaxValue; }
      set { m_MaxValue = value; Set( m_Value ); }
    }

    public float value
    {
      get { return m_Value; }
      set { Set( value ); }
    }

    public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

    // The value clamped to [minValue, maxValue]; onValueChanged when it changes.
    private void Set( float input )
    {
      float newValue = Mathf.Clamp( input , m_MinValue , m_MaxValue );
      if( m_Value != newValue )
      {
        m_Value = newValue;
        m_OnValueChanged.Invoke( newValue );
      }
    }
  }

  // The option list that Unity pops up is not made: the value is set from code.
  public class Dropdown : Selectable
  {
    [Serializable]
    public class OptionData
    {
      [SerializeField] private string m_Text;

      public OptionData()
      {
      }

      public OptionData( string text )
      {
        m_Text = text;
      }

      public string text { get { return m_Text; } set { m_Text = value; } }
    }

    [Serializable]
    public class DropdownEvent : UnityEvent<int>
    {
    }

    [SerializeField] private Text m_CaptionText;
    [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
    [SerializeField] private int m_Value;
    [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

    public Text captionText
    {
      get { return m_CaptionText; }
      set { m_CaptionText = value; RefreshShownValue(); }
    }

    public List<OptionData> options
    {
      get { return m_Options; }
      set { m_Options = value; RefreshShownValue(); }
    }

    // As in Unity: a value other than the current one (and at least one option) is clamped to the options,
    // shown in the caption and announced, even when the clamped value is the current one.
    public int value
    {
      get { return m_Value; }
      set
      {
        if( value == m_Value || m_Options.Count == 0 )
        {
          return;
        }
        m_Value = Mathf.Clamp( value , 0 , m_Options.Count - 1 );
        RefreshShownValue();
        m_OnValueChanged.Invoke( m_Value );
      }
    }

    public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

    public void ClearOptions()
    {
      m_Options.Clear();
      m_Value = 0;
      RefreshShownValue();
    }

    // The caption shows the selected option's text ("" without options).
    public void RefreshShownValue()
    {
      if( m_CaptionText != null )
      {
        OptionData data = m_Options.Count > 0 ? m_Options[Mathf.Clamp( m_Value , 0 , m_Options.Count - 1 )] : null;
        m_CaptionText.text = data != null && data.text != null ? data.text : string.Empty;
      }
    }
  }

  // No keyboard reaches it here: the text is set from code, and a change calls onValueChanged.
  public class InputField : Selectable
  {
    [Serializable]
    public class SubmitEvent : UnityEvent<string>
    {
    }

    [Serializable]
    public class OnChangeEvent : UnityEvent<string>
    {
    }

    [SerializeField] private string m_Text = string.Empty;
    [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
    [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

    public string text
    {
      get { return m_Text; }
      set
      {
        value = value ?? string.Empty;
        if( m_Text != value )
        {
          m_Text = value;
          m_OnValueChanged.Invoke( m_Text );
        }
      }
    }

    public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

    public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
  }
}

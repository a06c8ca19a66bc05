using UnityEngine;

using TordeRel;
using TordeRel.CheatGui;

public class DisplayFPS : SingletonMonoBehaviour<DisplayFPS>
{
    /// <summary>
    /// The display position of the FPS information
    /// </summary>
    [System.Serializable]
    public enum Position
    {
        /// <summary>
        /// Don't display the FPS at all
        /// </summary>
        Disabled,

        /// <summary>
        /// Display the FPS at the top left corner
        /// </summary>
        LeftTop,

        /// <summary>
        /// Display the FPS at the top right corner
        /// </summary>
        RightTop,

        /// <summary>
        /// Display the FPS at the top middle
        /// </summary>
        CenterTop,

        /// <summary>
        /// Display the FPS at the bottom left corner
        /// </summary>
        LeftBottom,

        /// <summary>
        /// Display the FPS at the bottom right corner
        /// </summary>
        RightBottom,

        /// <summary>
        /// Display the FPS at the bottom middle
        /// </summary>
        CenterBottom
    }

    [CheatGuiDisplayable( true, true )]
    public bool isVisible { get; private set; }
    
    /// <value>
    /// The display position of the FPS information <see cref="DisplayFPS.Position"/>
    /// </value>
    public Position position = Position.LeftTop;
    
    /// <value>
    /// The text color of the FPS display
    /// </value>
    public Color color = new Color( 1, 1, 1 );
    
    // Public parameters
    
    /// <value>
    /// Whether smoothing should be applied
    /// </value>
    public bool smoothed = true;
    
    public float updateInterval = 0.2f;

    GUIStyle _textStyle = new GUIStyle();
    
    private float dt;
    protected float _lastUpdateTime;
    
    Rect rec;
    float h;
    float w;
    /// <summary>
    /// Margin in pixels between the label and the screen edge.
    /// </summary>
    float margin = 2f;
    /// <summary>
    /// oldPos starts as Disabled, so any other starting position builds rec on the first OnGUI.
    /// </summary>
    Position oldPos;

    /// <summary>
    /// How many frames per second are calculated in the last step
    /// </summary>
    public float lastFPS { get; private set; }

    protected override void Awake( )
    {
        base.Awake( );
        _textStyle.normal.textColor = color;
        _textStyle.fontSize = (int) (Screen.height * 0.02f);
        // Hidden until ToggleVisibility enables it, since OnGUI only runs while the component is
        // enabled.
        enabled = false;

    }

    void OnGUI( )
    {
        // The label height tracks the screen height each frame, but rec is only rebuilt when
        // position changes.
        h = Screen.height * 0.02f;
        w = Screen.width;

        // Disabled returns through the default case before oldPos is stored, so the label is
        // skipped on every call.
        if ( oldPos != position )
        {
            switch ( position )
            {
                case Position.LeftTop:
                    _textStyle.alignment = TextAnchor.UpperLeft;
                    rec = new Rect( margin, margin, w, h );
                    break;
                case Position.LeftBottom:
                    _textStyle.alignment = TextAnchor.LowerLeft;
                    rec = new Rect( margin, Screen.height - margin - h, w, h );
                    break;
                case Position.CenterBottom:
                    _textStyle.alignment = TextAnchor.LowerCenter;
                    rec = new Rect( Screen.width / 2 - w / 2f, Screen.height - margin - h, w, h );
                    break;
                case Position.RightTop:
                    _textStyle.alignment = TextAnchor.UpperRight;
                    rec = new Rect( Screen.width - margin - w, margin, w, h );
                    break;
                case Position.CenterTop:
                    _textStyle.alignment = TextAnchor.UpperCenter;
                    rec = new Rect( Screen.width / 2 - w / 2f, margin, w, h );
                    break;
                case Position.RightBottom:
                    _textStyle.alignment = TextAnchor.LowerRight;
                    rec = new Rect( Screen.width - margin - w, Screen.height - margin - h, w, h );
                    break;
                default:
                    return;
            }
            oldPos = position;
        }

        // A zero or negative interval refreshes on every OnGUI call; otherwise the reading is held
        // for updateInterval seconds.
        if ( updateInterval <= 0 || Time.time - _lastUpdateTime > updateInterval )
        {
            _UpdateFPS( );
            _lastUpdateTime = Time.time;
        }

        GUI.Label( rec, (int) lastFPS + " FPS", _textStyle );

    }

    /// <summary>
    /// Update the internal fps counter
    /// </summary>
    private void _UpdateFPS( )
    {
        if ( smoothed )
            dt = Time.smoothDeltaTime;
        else
            dt = Time.deltaTime;

        // A zero delta, as on a paused frame, keeps the previous reading instead of dividing by
        // zero.
        if ( dt > 0 )
            lastFPS = 1f / dt;
    }

    [CheatGuiInvokable(true, true)]
    void ToggleVisibility()
    {
        isVisible = !isVisible;
        enabled = isVisible;
    }
}

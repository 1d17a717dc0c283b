using UnityEngine;

/// <summary>
/// tk2dUITouch wraps a Unity Touch object.
/// UITouch events will process either mouse or touch events - this object
/// provides a common interface for both.
/// </summary>
public struct tk2dUITouch
{
	/// <summary>
	/// Finger id given when the mouse stands in for a touch. Keep it distinct from real touch
	/// finger ids.
	/// </summary>
	public const int MOUSE_POINTER_FINGER_ID = 9999;

    /// <summary>
    /// The phase of the touch
    /// </summary>
    public TouchPhase phase { get; private set; }

    /// <summary>
    /// The finger id of the touch
    /// </summary>
    public int fingerId { get; private set; }

    /// <summary>
    /// The screen position
    /// </summary>
    public Vector2 position { get; private set; }

    /// <summary>
    /// The delta position since the last update
    /// </summary>
    public Vector2 deltaPosition { get; private set; }

    /// <summary>
    /// The delta time since since the last update
    /// </summary>
    public float deltaTime { get; private set; }

    /// <summary>
    /// Constructor
    /// </summary>
    public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) : this()
    {
        // The : this() call above lets these auto-property setters run in a struct constructor,
        // since every field must be assigned first.
        phase = _phase;
        fingerId = _fingerId;
        position = _position;
        deltaPosition = _deltaPosition;
        deltaTime = _deltaTime;
    }

    /// <summary>
    /// Constructor from Unity Touch object
    /// </summary>
    /// <param name="touch"></param>
    public tk2dUITouch(Touch touch) : this()
    {
        // Copies a Unity Touch so mouse and touch input share one type.
        phase = touch.phase;
        fingerId = touch.fingerId;
        position = touch.position;
        deltaPosition = touch.deltaPosition;
        deltaTime = touch.deltaTime;
    }

    /// <summary>
    /// Formats this object to a string.
    /// </summary>
    /// <returns>A <see cref="string"/> representing this object.</returns>
    public override string ToString()
    {
        // Vectors print their own commas, e.g. "Began,0,(10.0, 20.0),...", so splitting on commas
        // does not give five parts.
        return phase.ToString() + "," + fingerId.ToString() + "," + position.ToString() + "," + deltaPosition.ToString() + "," + deltaTime.ToString();
    }
}

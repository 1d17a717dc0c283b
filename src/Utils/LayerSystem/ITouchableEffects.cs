using UnityEngine;

namespace peldador.Utils.LayerSystem
{
  /// <summary>
  /// Base for the visual reaction of a button (a pressed look, a sound). It sits beside the
  /// ITouchable, which forwards its press and release to every effect on the same GameObject.
  /// </summary>
  public abstract class ITouchableEffects : MonoBehaviour
  {
    public abstract void OnTouchBegan();

    /// <summary>
    /// Also called when the press is dropped without a release: the finger slid off, a scroll took
    /// over or a new layer covered the button.
    /// </summary>
    public abstract void OnTouchEnded();
  }
}

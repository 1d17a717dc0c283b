/*
 * Passes press and release on to every ITouchableEffects component on the same object, so
 * IInputReceivable can drive visual feedback.
 */
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
  /// <summary>
  /// A Collider is needed because IInputReceivable finds buttons by raycast.
  /// </summary>
  [RequireComponent(typeof (Collider))]
  public class ITouchable : MonoBehaviour
  {
    public void OnTouchBegan()
    {
      this.GetComponents<ITouchableEffects>().ForEach((ITouchableEffects effect) =>
      {
        effect.OnTouchBegan();
      });
    }

    public void OnTouchEnded()
    {
      this.GetComponents<ITouchableEffects>().ForEach((ITouchableEffects effect) =>
      {
        effect.OnTouchEnded();
      });
    }
  }
}

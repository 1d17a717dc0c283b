/*
 * Highlights the first ammunition during a tutorial. On the first start of the TutorialAnimation
 * on the same GameObject, it clones the HUD ammunition and its selector into this layer slice. It
 * moves both clones to this object's z, keeps their original z gap, and shows the selector as
 * selected at its restored scale. Later starts do nothing.
 */
using UnityEngine;

using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Views;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.TutorialSystem
{
    [DisallowMultipleComponent]
    public class HighlightFirstAmmunition : MonoBehaviour
    {
        private TutorialAnimation mTutorialAnimation = null;
        private HudGameplayView mHudGameplayView = null;
        private bool mFirstAmmunitionSelected = false;

        private void Awake()
        {
            mHudGameplayView = FindObjectOfType<HudGameplayView>();
            // Must run on the same GameObject as a TutorialAnimation; the subscription is removed
            // in OnDestroy.
            mTutorialAnimation = GetComponent<TutorialAnimation>();
            mTutorialAnimation.AnimationStarted += OnAnimationStarted;
            mFirstAmmunitionSelected = false;
        }

        private void OnAnimationStarted(TutorialAnimation tutorial)
        {
            // Guards against cloning a second set if the animation starts again.
            if (mFirstAmmunitionSelected)
            {
                return;
            }

            mFirstAmmunitionSelected = true;

            LayerSlice layerSlice = GetComponentInParent<LayerSlice>();
            GameObject ammunition;
            DemoAmmunition ammunitionSelector;
            mHudGameplayView.CloneAmmunitionAndSelector(out ammunition, out ammunitionSelector, layerSlice.transform);

            // Example: if the selector's local z is 0.5 and the ammo's local z is 0.2, the gap is
            // 0.3. With this object at z -5, the ammo lands at -5 and the selector at -4.7.
            float ammunitionSeparation = ammunitionSelector.transform.localPosition.z - ammunition.transform.localPosition.z;

            ammunition.transform.position = new Vector3(
                ammunition.transform.position.x,
                ammunition.transform.position.y,
                transform.position.z
            );
            ammunitionSelector.transform.position = new Vector3(
                ammunitionSelector.transform.position.x,
                ammunitionSelector.transform.position.y,
                transform.position.z + ammunitionSeparation
            );

            ammunitionSelector.SetSelected(true);
            ammunitionSelector.RestoreScale();
        }

        private void OnDestroy()
        {
            mTutorialAnimation.AnimationStarted -= OnAnimationStarted;
        }
    }
}

using System;
using System.Collections.Generic;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.TrajectoryDrawers;
using peldador.TextureLoader;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.TrajectoryDrawers
{
    /// <summary>
    /// Cycles the selected ammunition's trajectory frames on the material of the line drawer on
    /// its object, faster the harder the cannon aims: the configuration's minimum frames per second
    /// at the minimum squared launch velocity, its maximum at the maximum. The frames are the
    /// textures GameplayTextureLoader keeps loaded under the configuration's names.
    /// </summary>
    public class TrajectoryAnimationModifier : MonoBehaviour
    {
        private LineRendererTrajectoryDrawer mTrajectoryDrawer;
        private TrajectoryAnimationConfiguration mAnimationConfiguration;
        private List<string> mTexturesNames;
        private float mFramesPerSecond;
        /// <summary>
        /// How far the cycle has gone, in frames; the whole part is the frame shown.
        /// </summary>
        private float mFrame;

        public void Initialize(BallisticLevelController ballisticLevelController, Cannon cannon)
        {
            mTrajectoryDrawer = GetComponent<LineRendererTrajectoryDrawer>();
            ballisticLevelController.AmmunitionSelected += OnAmmunitionSelected;
            cannon.OnAim += CannonOnAim;
        }

        private void OnAmmunitionSelected(Type ammunitionType)
        {
            TrajectoryConfiguration trajectoryConfiguration = GameConstants.TRAJECTORY_CONFIGURATIONS[ammunitionType];
            mAnimationConfiguration = trajectoryConfiguration.HasAnimation ? trajectoryConfiguration.AnimationConfiguration : null;
            if (mAnimationConfiguration != null)
            {
                mTexturesNames = mAnimationConfiguration.GetTexturesNames();
                mFramesPerSecond = mAnimationConfiguration.MinimumFramesPerSecond;
                mFrame = 0f;
            }
        }

        private void CannonOnAim(Cannon cannon, Vector2 velocity)
        {
            if (mAnimationConfiguration != null)
            {
                float strength = Mathf.Clamp01((velocity.sqrMagnitude - GameConstants.MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY)
                    / (GameConstants.MAXIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY - GameConstants.MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY));
                mFramesPerSecond = Mathf.Lerp(mAnimationConfiguration.MinimumFramesPerSecond, mAnimationConfiguration.MaximumFramesPerSecond, strength);
            }
        }

        /// <summary>
        /// An ammunition without animation keeps whatever texture the material has.
        /// </summary>
        private void Update()
        {
            if (mAnimationConfiguration != null)
            {
                mFrame = (mFrame + Time.deltaTime * mFramesPerSecond) % mAnimationConfiguration.FramesCount;
                mTrajectoryDrawer.Material.mainTexture = TextureLoaderManager.GetTexture<Texture>(mTexturesNames[(int) mFrame]);
            }
        }
    }
}

using System;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.TrajectoryDrawers;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.TrajectoryDrawers
{
    /// <summary>
    /// Line drawer whose material texture repeats along the trajectory, the parabole's size times
    /// the selected ammunition's texture tiling, so the texture keeps its spacing however long the
    /// shot. The modifiers beside it set its width, colours and texture.
    /// </summary>
    public class TexturedLineRendererTrajectoryDrawer : LineRendererTrajectoryDrawer
    {
        private float mTextureTiling = 1f;

        public void Initialize(BallisticLevelController ballisticLevelController)
        {
            ballisticLevelController.AmmunitionSelected += OnAmmunitionSelected;
        }

        private void OnAmmunitionSelected(Type ammunitionType)
        {
            TrajectoryConfiguration trajectoryConfiguration = GameConstants.TRAJECTORY_CONFIGURATIONS[ammunitionType];
            // Without animated textures the material's own texture is stretched once along the line.
            mTextureTiling = trajectoryConfiguration.HasAnimation ? trajectoryConfiguration.AnimationConfiguration.TextureTiling : 1f;
        }

        public override void Draw(TrajectoryPayload trajectoryPayload, bool canShoot)
        {
            base.Draw(trajectoryPayload, canShoot);
            Material.mainTextureScale = new Vector2(trajectoryPayload.ParaboleSize * mTextureTiling, 1f);
        }
    }
}

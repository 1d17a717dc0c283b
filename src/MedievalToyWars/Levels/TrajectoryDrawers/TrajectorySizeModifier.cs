using System;
using peldador.NewToyWars.Levels.TrajectoryDrawers;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.TrajectoryDrawers
{
    /// <summary>
    /// Gives the line drawer on its object the starting width of the selected ammunition's
    /// trajectory; the ending width stays as set.
    /// </summary>
    public class TrajectorySizeModifier : MonoBehaviour
    {
        private LineRendererTrajectoryDrawer mTrajectoryDrawer;

        public void Initialize(BallisticLevelController ballisticLevelController)
        {
            mTrajectoryDrawer = GetComponent<LineRendererTrajectoryDrawer>();
            ballisticLevelController.AmmunitionSelected += OnAmmunitionSelected;
        }

        private void OnAmmunitionSelected(Type ammunitionType)
        {
            mTrajectoryDrawer.StartingWidth = GameConstants.TRAJECTORY_CONFIGURATIONS[ammunitionType].StartingWidth;
        }
    }
}

using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.TrajectoryDrawers;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.TrajectoryDrawers
{
    /// <summary>
    /// Colours the line drawer on its object by how hard the cannon aims: the minimum colours at
    /// the minimum squared launch velocity or below, the maximum ones at the maximum or above, and
    /// a blend between. The colours for a shot that can't be made are left as set.
    /// </summary>
    public class TrajectoryColorModifier : MonoBehaviour
    {
        private LineRendererTrajectoryDrawer mTrajectoryDrawer;

        public void Initialize(Cannon cannon)
        {
            mTrajectoryDrawer = GetComponent<LineRendererTrajectoryDrawer>();
            // The cannon reports its aim before the trajectory of that aim is drawn.
            cannon.OnAim += CannonOnAim;
        }

        private void CannonOnAim(Cannon cannon, Vector2 velocity)
        {
            float strength = Mathf.Clamp01((velocity.sqrMagnitude - GameConstants.MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY)
                / (GameConstants.MAXIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY - GameConstants.MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY));
            mTrajectoryDrawer.StartColorAvailable = Color.Lerp(GameConstants.STARTING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MIN, GameConstants.STARTING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MAX, strength);
            mTrajectoryDrawer.EndColorAvailable = Color.Lerp(GameConstants.ENDING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MIN, GameConstants.ENDING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MAX, strength);
        }
    }
}

/*
 * Contract for components that draw or clear a trajectory, coloured by whether a shot is possible.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryDrawers {
    public abstract class BaseTrajectoryDrawer : MonoBehaviour {
        public abstract void Clear();

        public abstract void Draw(TrajectoryPayload trajectoryPayload, bool canShoot);
    }
}

/*
 * Carries the sampled points and the path length that StopOnCollisionTrajectoryDelimiter computes.
 * The constructor keeps the given array reference, and a default instance has null Points.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels {
    public struct TrajectoryPayload {
        private Vector2[] _mPoints;
        private float _mParaboleSize;

        public TrajectoryPayload(Vector2[] points, float paraboleSize) {
            this._mPoints = points;
            this._mParaboleSize = paraboleSize;
        }

        public Vector2[] Points {
            get {
                return this._mPoints;
            }
        }

        public float ParaboleSize {
            get {
                return _mParaboleSize;
            }
        }
    }
}

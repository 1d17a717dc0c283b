/*
 * Draws a trajectory with a LineRenderer that it adds to its GameObject in Awake, so Material and
 * drawing need Awake to have run. Colours, widths and depth are plain values set through
 * properties. Draw clears the line, picks the available or unavailable colour pair from canShoot,
 * and sets one vertex per point at ZPosition.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryDrawers {
    public class LineRendererTrajectoryDrawer : BaseTrajectoryDrawer {
        private Color _mStartColorAvailable;
        private Color _mEndColorAvailable;
        private Color _mStartColorUnavailable;
        private Color _mEndColorUnavailable;
        private float _mStartingWidth;
        private float _mEndingWidth;
        private float _mZPosition;
        private LineRenderer _mLineRenderer;

        public Color StartColorAvailable {
            get {
                return this._mStartColorAvailable;
            }
            set {
                this._mStartColorAvailable = value;
            }
        }

        public Color EndColorAvailable {
            get {
                return this._mEndColorAvailable;
            }
            set {
                this._mEndColorAvailable = value;
            }
        }

        public Color StartColorUnavailable {
            get {
                return this._mStartColorUnavailable;
            }
            set {
                this._mStartColorUnavailable = value;
            }
        }

        public Color EndColorUnavailable {
            get {
                return this._mEndColorUnavailable;
            }
            set {
                this._mEndColorUnavailable = value;
            }
        }

        public float StartingWidth {
            get {
                return this._mStartingWidth;
            }
            set {
                this._mStartingWidth = value;
            }
        }

        public float EndingWidth {
            get {
                return this._mEndingWidth;
            }
            set {
                this._mEndingWidth = value;
            }
        }

        public float ZPosition {
            get {
                return this._mZPosition;
            }
            set {
                this._mZPosition = value;
            }
        }

        /// <summary>
        /// Reads and writes the LineRenderer's own material, so it needs the renderer created in
        /// Awake.
        /// </summary>
        public Material Material {
            get {
                return this.LineRenderer.material;
            }
            set {
                this.LineRenderer.material = value;
            }
        }

        protected LineRenderer LineRenderer {
            get {
                return this._mLineRenderer;
            }
        }

        private void Awake() {
            this._mLineRenderer = gameObject.AddComponent<LineRenderer>();
        }

        /// <summary>
        /// Setting zero vertices hides the line.
        /// </summary>
        public override void Clear() {
            this.LineRenderer.SetVertexCount(0);
        }

        public override void Draw(TrajectoryPayload trajectoryPayload, bool canShoot) {
            Clear();
            var points = trajectoryPayload.Points;
            LineRenderer.SetColors(
                canShoot ? this.StartColorAvailable : this.StartColorUnavailable, 
                canShoot ? this.EndColorAvailable : this.EndColorUnavailable);
            LineRenderer.SetWidth(this.StartingWidth, this.EndingWidth);
            LineRenderer.SetVertexCount(points.Length);
            for (int i = 0; i < points.Length; i++) {
                // Each 2D point is lifted to 3D and placed at ZPosition.
                var point = (Vector3) points[i];
                point.z = this.ZPosition;
                this.LineRenderer.SetPosition(i, point);
            }
        }
    }
}

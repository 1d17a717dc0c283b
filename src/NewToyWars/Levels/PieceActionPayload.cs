/*
 * Holds a mass, a torque vector and explosion data for a piece action. The three values are only
 * set in the constructor and only read through getters. EMPTY is one shared instance built from
 * zero mass, zero torque and explosion data made of zeros with ForceMode.Acceleration.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels {
    public class PieceActionPayload {
        private float _mMass;
        private Vector3 _mTorqueData;
        private ExplosionData _mExplosionData;

        public static readonly PieceActionPayload EMPTY = new PieceActionPayload(0f, Vector3.zero, new ExplosionData(0f, Vector3.zero, 0f, 0f, ForceMode.Acceleration));

        public PieceActionPayload(float mass, Vector3 torqueData, ExplosionData explosionData) {
            this._mMass = mass;
            this._mTorqueData = torqueData;
            this._mExplosionData = explosionData;
        }

        public float Mass {
            get {
                return this._mMass;
            }
        }

        public Vector3 TorqueData {
            get {
                return this._mTorqueData;
            }
        }

        public ExplosionData ExplosionData {
            get {
                return this._mExplosionData;
            }
        }
    }
}

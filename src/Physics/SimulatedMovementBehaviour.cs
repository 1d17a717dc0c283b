/*
 * Moves an object along a constant-acceleration path that reaches a chosen point after a chosen
 * time. MoveTo records the start position and solves, per axis, the initial velocity that reaches
 * the target in that time. Each unpaused update then advances elapsed time, computes position and
 * velocity from closed-form formulas, and passes the position to PhysicsMover. Arrival raises
 * SimulatedBehaviourArrived once. With stopOnArrival the movement ends; otherwise the object keeps
 * following the same curve past the target. PhysicsMover must be set before a move, or the update
 * throws.
 */
using System;
using UnityEngine;
using peldador.Utils.Pause;

namespace peldador.Physics
{
	public class SimulatedMovementBehaviour : PausableBehaviour
	{
		public delegate void SimulatedMovementBehaviourHandler(SimulatedMovementBehaviour behaviour);
				
		public event SimulatedMovementBehaviourHandler SimulatedBehaviourArrived;
		
		private Vector3 _mAcceleration;
		private Vector3 _mVelocity;
		private Vector3 _mInitialVelocity;
		private float _mActualTime;
		
		/// <summary>
		/// Guards arrival so the event fires once per MoveTo, even when movement continues.
		/// </summary>
		private bool mHasArrived;
		
		private bool mIsMoving;
		private bool mStopOnArrival;
		private float mTimeToArrive;

		private Vector3 mInitialPosition;
		private Vector3 mDestinationPosition;
		
		
		public IPhysicsMover PhysicsMover
		{
			get; set;	
		}
		
		public Vector3 Acceleration
		{
			get
			{
				return _mAcceleration;	
			}
		}
		
		public Vector3 Velocity 
		{
			get 
			{
				return _mVelocity; 
			}
		}
		
		public Vector3 InitialVelocity 
		{
			get
			{
				return _mInitialVelocity;
			}
		}
		
		public float CurrentTravelTime 
		{
			get 
			{ 
				return _mActualTime; 
			}
		}
		
		protected override void UpdateWhenNotPaused ()
		{
			if(mIsMoving)
			{
				if(this.PhysicsMover == null)
				{
					throw new Exception("Não há um PhysicsMover setado!");
				}
				
				// Time comes from frame deltas and can pass mTimeToArrive. With timeToArrive 1 and
				// 0.3-second frames, the arrival frame is at t=1.2, and the position is computed
				// for 1.2, slightly beyond the target.
				_mActualTime += Time.deltaTime;
				
				float newPositionX = SimulatedPhysicsHelper.CalculateUniformVariatedFinalPosition(mInitialPosition.x, _mInitialVelocity.x, _mAcceleration.x, _mActualTime);
				float newPositionY = SimulatedPhysicsHelper.CalculateUniformVariatedFinalPosition(mInitialPosition.y, _mInitialVelocity.y, _mAcceleration.y, _mActualTime);
				float newPositionZ = SimulatedPhysicsHelper.CalculateUniformVariatedFinalPosition(mInitialPosition.z, _mInitialVelocity.z, _mAcceleration.z, _mActualTime);
			
				_mVelocity.x = SimulatedPhysicsHelper.CalculateUniformVariatedActualVelocity(_mInitialVelocity.x, _mAcceleration.x, _mActualTime);
				_mVelocity.y = SimulatedPhysicsHelper.CalculateUniformVariatedActualVelocity(_mInitialVelocity.y, _mAcceleration.y, _mActualTime);
				_mVelocity.z = SimulatedPhysicsHelper.CalculateUniformVariatedActualVelocity(_mInitialVelocity.z, _mAcceleration.z, _mActualTime);
				
				this.PhysicsMover.Move(new Vector3(newPositionX, newPositionY, newPositionZ));
				
				if(_mActualTime >= mTimeToArrive
					&& !mHasArrived)
				{
					mHasArrived = true;
					
					if(mStopOnArrival)
					{
						// After a stop, InitialVelocity reads zero, while Velocity keeps the last
						// computed value.
						_mInitialVelocity = Vector3.zero;	
						
						mIsMoving = false;
					}
					
					if(SimulatedBehaviourArrived != null)
					{
						SimulatedBehaviourArrived(this);
					}
				}
			}
		}
		
		public void MoveTo(Vector3 position, Vector3 acceleration, float timeToArrive, bool stopOnArrival)
		{	
			mHasArrived = false;
			mStopOnArrival = stopOnArrival;
			mIsMoving = true;
			
			// The start is read from the transform, whichever mover applies the positions.
			this.mInitialPosition = this.transform.position;
			this.mDestinationPosition = position;	
			_mAcceleration.x = acceleration.x;
			_mAcceleration.y = acceleration.y;
			_mAcceleration.z = acceleration.z;
			
			_mActualTime = 0;
			mTimeToArrive = timeToArrive;
			
			// For example, from x=0 to x=10 in 2 seconds with acceleration 1: v0 = (10 - 1*4/2)/2
			// = 4, and at t=2 the position is 0 + 8 + 2 = 10. A timeToArrive of zero or less
			// throws ArgumentException here.
			_mInitialVelocity.x = SimulatedPhysicsHelper.CalculateUniformVariatedVelocity(mInitialPosition.x, mDestinationPosition.x, acceleration.x, mTimeToArrive);
			_mInitialVelocity.y = SimulatedPhysicsHelper.CalculateUniformVariatedVelocity(mInitialPosition.y, mDestinationPosition.y, acceleration.y, mTimeToArrive);
			_mInitialVelocity.z = SimulatedPhysicsHelper.CalculateUniformVariatedVelocity(mInitialPosition.z, mDestinationPosition.z, acceleration.z, mTimeToArrive);
		}
	}
}

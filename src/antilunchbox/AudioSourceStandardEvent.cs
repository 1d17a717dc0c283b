/*
 * Events that can drive an audio source. Most share their names with Unity MonoBehaviour messages,
 * such as OnTriggerEnter, OnCollisionEnter2D and OnParticleCollision.
 */
namespace antilunchbox {	
	/**
	 * Possible events of the AudioSource.
	 */
	public enum AudioSourceStandardEvent {
		OnStart,
		OnVisible,
		OnInvisible,
		OnCollisionEnter,
		OnCollisionExit,
		OnTriggerEnter,
		OnTriggerExit,
		OnMouseEnter,
		OnMouseClick,
		OnEnable,
		OnDisable,
		OnCollisionEnter2D,
		OnCollisionExit2D,
		OnTriggerEnter2D,
		OnTriggerExit2D,
		OnParticleCollision
	}
}

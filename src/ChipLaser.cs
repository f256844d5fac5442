/*
 * Plays a particle effect aimed at a target transform and kills each particle that comes within a
 * threshold distance of it. After aiming and an initial delay, it checks the particles every frame
 * until the system stops emitting and has none left.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using UnityEngine;

public class ChipLaser : MonoBehaviour
{
	[SerializeField] private float distanceThreshold = 0.1f;
	[SerializeField] private float initialDelay = 1.0f;
	[SerializeField] private ParticleSystem system;

	private Transform target;

	public IEnumerator DisplayEffect(Transform target)
	{
		this.target = target;

		RotateParticleSystem();
		system.Play();

		yield return new WaitForSeconds(initialDelay);
		while (system.isEmitting || system.particleCount > 0)
		{
			DestroyChipsAtTarget();
			yield return null;
		}
		system.Stop();
	}

	private void RotateParticleSystem()
	{
		var targetPos = target.position;
		var targetDirection = (targetPos - system.transform.position).normalized;
		// Atan2 gives the angle from +X, and adding 270 turns the system's local +Y toward the
		// target; a target straight to the right gives 270.
		float zRotation = Mathf.Atan2(targetDirection.y, targetDirection.x) * Mathf.Rad2Deg + 270;
		system.transform.rotation = Quaternion.Euler(0, 0, zRotation);
	}

	private void DestroyChipsAtTarget()
	{
		var particles = new ParticleSystem.Particle[system.main.maxParticles];
		var count = system.GetParticles(particles);

		for (int i = 0; i < count; i++)
		{
			// Particle positions are treated as local to the system's transform and converted to
			// world space before the distance test.
			var particlePos = system.transform.TransformPoint(particles[i].position);

			if ((target.position - particlePos).magnitude < distanceThreshold)
			{
				// A remaining lifetime of zero makes the system drop the particle once
				// SetParticles writes the array back.
				particles[i].remainingLifetime = 0;
			}
		}

		system.SetParticles(particles, count);
	}


}

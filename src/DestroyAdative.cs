/*
 * Darkens and then destroys a particle effect five seconds after start, unless disableNew is set,
 * in which case it stays. The fade runs 51 steps 0.02 seconds apart, scaling each live particle's
 * red, green and blue toward zero while leaving alpha as it is. The private start methods change
 * the particle system's start colour or lifetime, which applies to particles emitted afterwards.
 */
using UnityEngine;
using System.Collections;

public class DestroyAdative : MonoBehaviour 
{
	public bool disableNew;
	void Start ()
	{
		if (!disableNew)
			StartCoroutine(faid());
	}
	
	IEnumerator faid()
	{
		yield return new WaitForSeconds(5f);
		
		// A black start colour keeps newly emitted particles dark while the live ones fade.
		GetComponent<ParticleSystem>().startColor = Color.black;
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[GetComponent<ParticleSystem>().maxParticles];
		int numParticlesAlive = GetComponent<ParticleSystem>().GetParticles(particles);

		for(int j = 50; j >= 0; j--)
		{
			for(int i = 0; i < numParticlesAlive; i++)
			{
				// Particles are re-read each step, so the 0.02*j factors compound: red 200 stays
				// 200, then becomes 196, then 188, and j = 0 gives 0.
				particles[i].color = new Color32((byte)(particles[i].color.r*0.02f*j), (byte)(particles[i].color.g*0.02f*j), (byte)(particles[i].color.b*0.02f*j), particles[i].color.a);
			}
			
			GetComponent<ParticleSystem>().SetParticles(particles, numParticlesAlive);
			
			yield return new WaitForSeconds(0.02f);
			numParticlesAlive = GetComponent<ParticleSystem>().GetParticles(particles);
		}
		
		Destroy(gameObject);
	}
	
	
	private void startTrans()
	{
		GetComponent<ParticleSystem>().startColor = Color.clear;
	}
	
	private void startLifetime()
	{
		GetComponent<ParticleSystem>().startLifetime = 1;
	}
	
	private void startRed()
	{
		GetComponent<ParticleSystem>().startColor = new Color(1f,0.133333334f,0.050980393f);
	}
	
	private void startBlue()
	{
		// Unlike the other colour methods, this one also cuts the start lifetime to 0.05 seconds.
		GetComponent<ParticleSystem>().startLifetime = 0.05f;
		GetComponent<ParticleSystem>().startColor = new Color(0.050980393f,1,1f);
	}
	
	private void startGreen()
	{
		GetComponent<ParticleSystem>().startColor = new Color(0.050980393f,1,0.050980393f);
	}
	
	private void startYellow()
	{
		GetComponent<ParticleSystem>().startColor = new Color(1f,1,0.050980393f);
	}
}

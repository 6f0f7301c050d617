/*
 * Fades out and then destroys a particle effect. It holds for two seconds, or four for
 * mesh-rendered particles under a mega-win window. It then makes new particles transparent and
 * fades the live ones over eleven steps, one tenth of a second apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Destroy : MonoBehaviour 
{
	void Start ()
	{
		StartCoroutine(faid());
	}
	
	IEnumerator faid()
	{
		// Short-circuit evaluation means the parent's WindowBase is only looked up when the render
		// mode is Mesh.
		if(GetComponent<ParticleSystem>().GetComponent<ParticleSystemRenderer>().renderMode == ParticleSystemRenderMode.Mesh &&
			transform.parent.GetComponent<WindowBase>().GetWindowType() == EGameWindow.wnd_mega_win) 
		{
			yield return new WaitForSeconds(4f);
		}
		else
		{
			yield return new WaitForSeconds(2f);
		}
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[GetComponent<ParticleSystem>().maxParticles];
		// A clear start colour makes particles emitted during the fade invisible.
		GetComponent<ParticleSystem>().startColor = Color.clear;
		int numParticlesAlive = GetComponent<ParticleSystem>().GetParticles(particles);

		for(int j = 10; j >= 0; j--)
		{
			for(int i = 0; i < numParticlesAlive; i++)
			{
				// Alpha is multiplied by 0.1*j on particles re-read each step, so the factors
				// compound: 255 stays 255, then becomes 229, then 183, and j = 0 leaves 0.
				particles[i].color = new Color32(particles[i].color.r, particles[i].color.g, particles[i].color.b, (byte)(particles[i].color.a*0.1f*j));
			}
			
			GetComponent<ParticleSystem>().SetParticles(particles, numParticlesAlive);
			
			yield return new WaitForSeconds(0.1f);
			numParticlesAlive = GetComponent<ParticleSystem>().GetParticles(particles);
		}
		
		Destroy(gameObject);
	}
}

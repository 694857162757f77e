/*
 * Makes every renderer and particle emitter under this object blink, using two coroutines that
 * start each other in turn. FadeOut clears particles and eases the alpha of each material with a
 * _Color property from 1 to 0, then waits translucentDuration. FadeIn then prewarms the emitters,
 * eases alpha back to 1, waits solidDuration and starts FadeOut again. End stops the loop by
 * stopping all coroutines, and OnEnable and OnDisable start and stop it.
 */
using UnityEngine;
using System.Collections;

public class BlinkChildren : MonoBehaviour
{
	private ParticleEmitter[] emitters;
	private Renderer[] renderers;
	private Renderer   tempRenderer;
	private ParticleEmitter tempEmitter;
	
	public float fadeOutDuration = 0.2f;
	public float solidDuration = 0.2f;
	public float translucentDuration = 0.2f;
	public float fadeInDuration = 0.2f;
	
	EaseFunction ease = Easing.Quad.EaseInOut;
	
	void Start ()
	{
		// The arrays are captured once, so children added later are not faded.
		this.renderers	=	base.gameObject.GetComponentsInChildren<Renderer>();
		this.emitters	=	base.gameObject.GetComponentsInChildren<ParticleEmitter>();
		
		if(this.emitters != null && this.emitters.Length > 0)
		{
			for(int i = 0; i < this.emitters.Length; i++)
			{
				tempEmitter = this.emitters[i];
				
				// Runs 1000 steps of 0.01 s, ten seconds of simulated time, so particles look
				// already running on the first frame.
				for(int j = 0; j < 1000; j++)
				{
					tempEmitter.Simulate(0.01f);
				}
			}
		}
		
	
		Begin();
	}
	
	void OnEnable()
	{
		Begin();
	}
	
	void OnDisable()
	{
		End();
	}
	
	public void Begin()
	{
		// OnEnable and Start both begin; stopping first keeps a single loop.
		End();
		StartCoroutine(this.FadeOut());
	}
	
	public void End()
	{
		StopAllCoroutines();
	}
	

	private IEnumerator FadeOut()
	{
		if(emitters != null && emitters.Length > 0)
		{
			for(int i = 0; i < emitters.Length; i++)
			{
				tempEmitter = emitters[i];
				tempEmitter.ClearParticles();
			}
		}
		
		float time = 0.0f;
		while(time < fadeOutDuration)
		{
			time += Time.deltaTime;
		
			
			if(renderers != null && renderers.Length > 0)
			{
				for(int i = 0; i < renderers.Length; i++)
				{
					tempRenderer = renderers[i];
					
					// sharedMaterial is edited, so every object using the same material blinks
					// along with this one.
					if(tempRenderer.sharedMaterial.HasProperty("_Color"))
					{
						Color c = tempRenderer.sharedMaterial.color;
						
						// Time is advanced before easing, so the last frame can go past the
						// duration: with 0.2 s and 0.15 s frames, the second call uses 0.3.
						c.a = ease(time, 1.0f, -1.0f, this.fadeOutDuration);
					
						tempRenderer.sharedMaterial.color = c;
					}
				}
			}				
			yield return null;
		}	
		
		yield return new WaitForSeconds(this.translucentDuration);
		
		StartCoroutine(this.FadeIn());
	}
	
	private IEnumerator FadeIn()
	{
		
		if(emitters != null && emitters.Length > 0)
		{
			for(int i = 0; i < emitters.Length; i++)
			{
				tempEmitter = emitters[i];
				
				// Only 50 steps of 0.01 s, half a second, are simulated, so the particles cleared
				// in FadeOut come back partly formed.
				for(int j = 0; j < 50; j++)
				{
					tempEmitter.Simulate(0.01f);
				}
			}
		}
		
		float time = 0.0f;
		while(time < fadeInDuration)
		{
			time += Time.deltaTime;
			
			
			if(renderers != null && renderers.Length > 0)
			{
				for(int i = 0; i < renderers.Length; i++)
				{
					tempRenderer = renderers[i];
					
					if(tempRenderer.sharedMaterial.HasProperty("_Color"))
					{
						Color c = tempRenderer.sharedMaterial.color;
						
						
						c.a = ease(time, 0.0f, 1.0f, this.fadeInDuration);
					
						tempRenderer.sharedMaterial.color = c;
					}
				}
			}
				
			yield return null;
		}	
		
		yield return new WaitForSeconds(this.solidDuration);
		
		// Each coroutine starts the other as its last step, so the loop runs until End or
		// OnDisable stops all coroutines.
		StartCoroutine(this.FadeOut());
	}
	
	private void SetAlphaValue(float alpha)
	{
	}
}

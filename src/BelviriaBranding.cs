/*
 * Shows a series of logo sprites one after another and then loads NextScene. Start either finishes
 * at once or calls StartSequence. StartSequence spawns a copy of the current sprite and runs the
 * BrandSequence coroutine. That coroutine waits through the timing phases and then calls
 * NextSequece or BrandFinish, so curBrandIndex drives a loop. The fades come either from Update,
 * which ramps the sprite's alpha while IsFading is set, or from the shared BelviriaSceneCover when
 * UseSceneCover is on.
 */
using UnityEngine;
using System.Collections;

public class BelviriaBranding : BelviriaMonoBehaviour
{	
	public bool skipBranding = false;
	public string NextScene;
	
	[Range (0.1f, 5.0f)]
	public float preBrandDelay = 0.1f;
	[Range (0.1f, 5.0f)]
	public float fadeInDelay = 0.2f;
	[Range (0.1f, 5.0f)]
	public float showDelay = 0.5f;
	[Range (0.1f, 5.0f)]
	public float fadeOutDelay = 0.2f;
	[Range (0.1f, 5.0f)]
	public float postBrandDelay = 0.2f;
	
	public SpriteRenderer[] brandTextures;
	
	public bool UseSceneCover = false;
	
	private float stateElapsed = 0;
	private int curBrandIndex = 0;
	private int totalBrandTexture = 0;	
	
	private SpriteRenderer curBrandTexture;
	
	private BelviriaSceneCover sceneCover;
	
	public bool IsFading = false;
	public bool IsFadeIn = false;
	public bool IsFadeOut = false;
	private float fadeDelay = 0;	
	
	protected override void  Start ()
	{
		base.Start();
		
		curBrandIndex = 0;
		totalBrandTexture = brandTextures.Length;
		
		if(skipBranding)
		{
			BrandFinish ();
		}else{	
			StartSequence();
		}
	}
	
	protected override void  Update ()
	{
		base.Update();
		
		if(IsFading)
		{
			// Alpha ramps linearly over fadeDelay. With fadeDelay 0.2 and 0.1 s elapsed, t is 0.5.
			// The last frame clamps t to 1 and clears IsFading.
			if(stateElapsed < fadeDelay)
			{
				stateElapsed+=Time.deltaTime;
				
				float t = stateElapsed/fadeDelay;
				float alpha = 0.0f;
				
				if(stateElapsed >= fadeDelay)
				{
					t = 1.0f;
					IsFading = false;
				}
				
				if(IsFadeIn)
				{
					alpha = t;
				} else if(IsFadeOut)
				{
					alpha = 1.0f-t;
				}
				
				if(curBrandTexture != null)
				{
					curBrandTexture.color = new Color(1.0f, 1.0f, 1.0f, alpha);
				}
			}	
		}
	}
	
	public void StartSequence()
	{
		stateElapsed = 0;
		curBrandTexture = Object.Instantiate (brandTextures[curBrandIndex]) as SpriteRenderer;
		
		if(curBrandTexture != null)
		{
			curBrandTexture.transform.parent = transform;
			curBrandTexture.gameObject.layer = gameObject.layer;
		}
		
		if(UseSceneCover)
		{
			// The cover is looked up and shown only for the first logo. Later calls keep the same
			// reference, so it stays up between logos.
			if(sceneCover == null)
			{
				sceneCover = BelviriaSceneCover.core;
				sceneCover.Show ();
			}
		}
		
		// With no cover, the sprite starts transparent so the fade-in can raise it from zero. With
		// a cover, the sprite keeps its own colour and the cover's fade reveals it.
		if(sceneCover == null)
			curBrandTexture.color = new Color (1, 1, 1, 0);
		
		StartCoroutine(BrandSequence());
	}
	
	private void NextSequece()
	{
		curBrandIndex++;
		
		if(curBrandTexture != null)
		{
			Object.Destroy (curBrandTexture.gameObject);
		}
		
		StartSequence();
	}
	
	private IEnumerator BrandSequence()
	{
		if(stateElapsed != 0)
			stateElapsed = 0;
		
		// Total time per logo is preBrandDelay + fadeInDelay + showDelay + fadeOutDelay +
		// postBrandDelay; with the defaults 0.1 + 0.2 + 0.5 + 0.2 + 0.2 = 1.2 seconds.
		yield return new WaitForSeconds (preBrandDelay);
		
		if(sceneCover == null)
		{
			IsFading = true;
			IsFadeIn = true;
			IsFadeOut = false;
			
			fadeDelay = fadeInDelay;
		}else{
			sceneCover.FadeOut (fadeInDelay);
		}
				
		yield return new WaitForSeconds (fadeInDelay);
		
		// The timer is zeroed before the show phase so that the fade-out set next counts from
		// zero.
		if(stateElapsed != 0)
			stateElapsed = 0;			
		
		yield return new WaitForSeconds (showDelay);
		
		if(sceneCover == null)
		{
			IsFading = true;
			IsFadeIn = false;
			IsFadeOut = true;
			
			fadeDelay = fadeOutDelay;
		}else{
					sceneCover.FadeIn (fadeOutDelay);
		}
				
		yield return new WaitForSeconds (fadeOutDelay);
		
		yield return new WaitForSeconds (postBrandDelay);
				
		
		
		// With 3 sprites, indexes 0 and 1 continue to NextSequece and index 2 ends the run.
		if(curBrandIndex < totalBrandTexture-1)
		{
			NextSequece();
		}else{
			BrandFinish ();
		}
	}
	
	private void BrandFinish()
	{
		if(NextScene != string.Empty)
		{
			if(curBrandTexture != null)
			{
				Object.Destroy (curBrandTexture.gameObject);
			}
			
			if(sceneCover != null)
			{
				sceneCover.Hide ();
			}
			
			// Both references are cleared after cleanup, so neither points at the destroyed sprite
			// or the hidden cover.
			sceneCover = null;
			curBrandTexture = null;
			
			SceneManager.core.LoadScene(NextScene);
		}
	}
}

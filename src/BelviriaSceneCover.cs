/*
 * Holds a full-screen cover sprite that other code reaches through the static core field. Awake
 * sets core and makes a hidden copy of the texture. FadeIn raises the cover's alpha from 0 to 1
 * and FadeOut lowers it from 1 to 0. Update advances the fade each frame and ends it with
 * FadeFinish, which runs an optional one-shot callback.
 */
using UnityEngine;

public class BelviriaSceneCover : BelviriaMonoBehaviour
{
	public Camera coverCamera;
	public SpriteRenderer texture;
	
	public bool IsFading = false;
	public bool IsFadeIn = false;
	public bool IsFadeOut = false;
	
	private float stateElapsed = 0;
	private float fadeDelay = 0;
	
	public static BelviriaSceneCover core;
	
	private System.Action callback;
	
	private SpriteRenderer coverTexture;
	
	
	private void Awake()
	{
		core = this;
		
		if(texture != null)
		{
			coverTexture = Object.Instantiate (texture) as SpriteRenderer;
			
			coverTexture.transform.parent = transform;
			coverTexture.gameObject.layer = gameObject.layer;
			
			Hide ();
			
		}
	}
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}
	
	public void Show ()
	{
		coverTexture.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	public void Hide ()
	{
		coverTexture.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
	}
	
	public void FadeIn (float delay = 0.1f, System.Action callback = null)
	{
		// A fade already in progress takes priority, and a second request is ignored along with
		// its callback.
		if(IsFading)
			return;
		
		IsFadeIn = true;
		IsFadeOut = false;
		IsFading = true;
		stateElapsed = 0;
		fadeDelay = delay;
		
		// Stored callback replaces any earlier one; when the fade completes it is cleared, then runs
		// once, so it may start another fade with its own callback.
		this.callback = callback;
		
		if(coverTexture != null)
		{
			coverTexture.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
	}
	
	public void FadeOut (float delay = 0.1f, System.Action callback = null)
	{
		if(IsFading)
			return;
		
		IsFadeIn = false;
		IsFadeOut = true;
		IsFading = true;
		stateElapsed = 0;
		fadeDelay = delay;
		
		this.callback = callback;
		
		if(coverTexture != null)
		{
			coverTexture.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		}
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
		
		if(IsFading)
		{
			if(stateElapsed < fadeDelay)
			{
				stateElapsed+=Time.deltaTime;
				
				float t = stateElapsed/fadeDelay;
				float alpha = 0.0f;
				
				// FadeFinish runs before alpha is computed, so the callback fires in the frame
				// where the cover reaches its final alpha. For example, a 0.5 s FadeIn is at alpha
				// 0.5 after 0.25 s.
				if(stateElapsed >= fadeDelay)
				{
					t = 1.0f;
					FadeFinish ();
				}
				
				if(IsFadeIn)
				{
					alpha = t;
				} else if(IsFadeOut)
				{
					alpha = 1.0f-t;
				}
				
				// The direction flags are cleared only if the callback did not start a new fade.
				if(IsFading == false)
				{
					IsFadeIn = false;
					IsFadeOut = false;
				}
				
				if(coverTexture != null)
				{
					coverTexture.color = new Color(1.0f, 1.0f, 1.0f, alpha);
				}
			}	
		}
	}

	private void FadeFinish()
	{
		IsFading = false;
		
		System.Action finished = callback;
		callback = null;
		
		if(finished != null)
		{
			finished();
		}
	}
}

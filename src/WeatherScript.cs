/*
 * Crossfades a layered background between numbered weather variants, plays the matching particle
 * effects and scrolls two cloud groups. ChangeWeather copies the current sprites into an overlay
 * set and swaps the base set to the new variant. Update then lowers a shared counter from 1 to 0
 * that fades the overlay and blends the castle tint, and UpdateAlphaAndTint hides the overlay once
 * the counter reaches zero.
 */
using UnityEngine;
using Dig.Common;

namespace Dig
{
	public class WeatherScript : MonoBehaviour 
	{
		public tk2dSprite[] SpriteList1;
		public tk2dSprite[] SpriteList2;
		public tk2dSlicedSprite Sky1;
		public tk2dSlicedSprite Sky2;
		public tk2dSprite[] CastleSprites;
		public ParticleSystem Weather_Sunray;
		public ParticleSystem Weather_Ember;
		public ParticleSystem Weather_Rain;
		public ParticleSystem Weather_SummerLeaves;
		public ParticleSystem Weather_AutumnLeaves;
		public ParticleSystem Weather_Snow;
		public ParticleSystem Weather_SnowStorm;
		public Transform CloudGroup1;
		public Transform CloudGroup2;

		private bool animate;
		private Vector3 CloudVector = Vector3.zero;
		private int currentIndex = 1;
		private float counter = 1;
		private Color alphaColor = Color.white;
		private Color castleTint_Start = Color.white;
		private Color castleTint_End = Color.white;

		private void Start()
		{
			Weather_Sunray.gameObject.SetActive(false);
			Weather_Ember.gameObject.SetActive(false);
			Weather_Rain.gameObject.SetActive(false);
			Weather_SummerLeaves.gameObject.SetActive(false);
			Weather_AutumnLeaves.gameObject.SetActive(false);
			Weather_Snow.gameObject.SetActive(false);
			Weather_SnowStorm.gameObject.SetActive(false);				
		}

		private void Update()
		{
			if (animate)
			{
				// At 1.5 per second, the fade from 1 to 0 lasts about two thirds of a second.
				counter -= Time.deltaTime * 1.5f;
				UpdateAlphaAndTint();
			}

			CloudVector.x = Time.deltaTime * 5f;
			CloudGroup1.localPosition += CloudVector;
			CloudGroup2.localPosition += CloudVector;

			// Groups drift right at 5 units per second; one reaching 800 jumps back by 1600, to
			// about -800.
			if (CloudGroup1.localPosition.x >= 800f)
			{
				CloudGroup1.localPosition += new Vector3(-1600f, 0f, 0f);
			}

			if (CloudGroup2.localPosition.x >= 800f)
			{
				CloudGroup2.localPosition += new Vector3(-1600f, 0f, 0f); 
			}				
		}

		public void ChangeWeather(bool animateChange, int index)
		{
			ShowWeatherEffectAndSetTint(index);

			// With an unchanged index, animate keeps its current value, so a fade in progress
			// restarts from full opacity.
			if (currentIndex != index)
			{
				currentIndex = index;
				animate = animateChange;
			}

			if (animate)
			{
				counter = 1f;
				// SpriteList2 must be at least as long as SpriteList1. Copying the old sprites
				// before the base set changes makes the overlay show the previous weather fading
				// out.
				for (int i = 0; i < SpriteList1.Length; i++)
				{
					SpriteList2[i].spriteId = SpriteList1[i].spriteId;
					SpriteList2[i].gameObject.SetActive(true);
				}
				
				Sky2.spriteId = Sky1.spriteId;
				Sky2.gameObject.SetActive(true);
			}
			else
			{
				// Zero makes the next call hide the overlay and apply the final castle tint at
				// once.
				counter = 0f;	
			}
			UpdateAlphaAndTint();			
			
			Sky1.SetSprite("Background_Sky-0" + index.ToString());
			
			for (int i = 0; i < SpriteList1.Length; i++)
			{
				// Replaces the last character of the current sprite name with the index, so a name
				// ending in 2 with index 3 ends in 3.
				SpriteList1[i].SetSprite(SpriteList1[i].GetCurrentSpriteDef().name.Substring(0, SpriteList1[i].GetCurrentSpriteDef().name.Length - 1) + index.ToString()); 
			}	
		}
		
		private void ShowWeatherEffectAndSetTint(int index)
		{
			Weather_Sunray.Stop();
			Weather_Ember.Stop();
			Weather_Rain.Stop();
			Weather_SummerLeaves.Stop();
			Weather_AutumnLeaves.Stop();
			Weather_Snow.Stop();
			Weather_SnowStorm.Stop();
			
			// Taken from the present color, so a change made mid-fade blends on from there.
			castleTint_Start = CastleSprites[0].color;
			castleTint_End = Utils.GetChapterTint(index);

			// Indexes outside 0 to 4 leave every effect stopped.
			switch (index)
			{
			case 0:	
				PlayEffect(Weather_Ember);
				break;
			case 1:
				PlayEffect(Weather_Sunray);
				PlayEffect(Weather_SummerLeaves);
				break;
			case 2:
				PlayEffect(Weather_AutumnLeaves);
				break;
			case 3:
				PlayEffect(Weather_Snow);
				break;
			case 4:
				PlayEffect(Weather_SnowStorm);
				PlayEffect(Weather_Rain);
				break;
			}
		}
		
		private void PlayEffect(ParticleSystem ps)
		{			
			if (!ps.gameObject.activeSelf)
			{
				ps.gameObject.SetActive(true);
			}
			ps.Play();	
		}		
		
		private void UpdateAlphaAndTint()
		{
			alphaColor.a = counter;
			
			if (counter > 0)
			{
				Sky2.color = alphaColor;
				for (int i = 0; i < SpriteList1.Length; i++)
				{
					SpriteList2[i].color = alphaColor;
				}
			}
			else
			{
				Sky2.gameObject.SetActive(false);
				for (int i = 0; i < SpriteList1.Length; i++)
				{
					SpriteList2[i].gameObject.SetActive(false);
				}
				animate = false;
			}

			// A counter of 1 gives the start tint and 0 gives the end tint.
			Color c = Color.Lerp(castleTint_End, castleTint_Start, counter);
			for (int i = 0; i < CastleSprites.Length; i++)
			{
				CastleSprites[i].color = c;
			}
		}
	}
}

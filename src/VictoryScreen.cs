/*
 * Shows the victory popup, scores the level as one to three stars from the share of towers still
 * standing, saves the result and then plays a staged reveal. Show computes and saves the outcome
 * and, when animated, loads a set of countdown fields. Update consumes those countdowns one stage
 * at a time in a fixed order: shield, a wait, the earned stars, map, relic, and finally the
 * diamond animation. A countdown at 1 means its stage plays; 0 means it is skipped.
 */
using UnityEngine;
using Dig.Common;

namespace Dig {
	public class VictoryScreen : MonoBehaviour {
		
		public PopupDialog PopupScript;
		
		public GameOverTip GameOverTip;
		public GameOverDiamonds GameOverDiamonds;
		
		public GameObject ShieldParent;
		public tk2dSprite Star1, Star2, Star3, Map, Relic;
		public GameObject MapBackground;
		public GameObject RelicBackground;
		public GameObject ReplayButton;
		public ParticleSystem Star1Effect, Star2Effect, Star3Effect;
		public ParticleSystem MapRelicEffect;
		public ParticleSystem Star1ConstantEffect, Star2ConstantEffect, Star3ConstantEffect;
	
		/// <summary>
		/// Countdowns for the reveal stages; each frame Update runs only the first one still above
		/// zero, so stages never overlap.
		/// </summary>
		private float shieldCounter;
		private float waitCounter;
		private float starCounter1, starCounter2, starCounter3;
		private float mapCounter, relicCounter;
	    /// <summary>
	    /// True from an animated Show until every countdown has reached zero.
	    /// </summary>
	    private bool animateEnd;
		
	    void Awake () {

	    }
	
	    /// <summary>
	    /// Stars, map and relic start hidden; Update activates each one only when its stage runs.
	    /// </summary>
	    void Start () {
			Hide(false);
			Star1.gameObject.SetActive(false);
			Star2.gameObject.SetActive(false);
			Star3.gameObject.SetActive(false);
			Map.gameObject.SetActive(false);
			Relic.gameObject.SetActive(false);
	    }
	
	    void Update () {
			if (animateEnd)
			{
				if (waitCounter > 0)
				{
					// Half-second pause after the shield finishes, set when shieldCounter reaches
					// zero.
					waitCounter -= Time.deltaTime;
				} else if (shieldCounter > 0)
				{
					// At 1.5 per second the shield grows in about two thirds of a second, eased by
					// Hermite from 0 to 1.
					shieldCounter -= Time.deltaTime * 1.5f;
					if (shieldCounter <= 0)
					{
						ShieldParent.transform.localScale = new Vector3(1, 1, 1);
						waitCounter = 0.5f;
					} else
					{
						ShieldParent.transform.localScale = new Vector3(Mathfx.Hermite(0f, 1f, 1f - shieldCounter), Mathfx.Hermite(0f, 1f, 1f - shieldCounter), 1);	
					}
				} else if (starCounter1 > 0)
				{
					// At 2 per second each stage lasts half a second. The icon shrinks from 1 +
					// 1/1.5 ≈ 1.67 times its size down to 1, while its alpha rises from 0 to 1.
					starCounter1 -= Time.deltaTime * 2f;
					if (starCounter1 <= 0)
					{
						starCounter1 = 0;
					} else if (starCounter1 < 0.15f && starCounter1 + Time.deltaTime * 2f >= 0.15f)
					{
						// The clang and effects fire only on the frame the countdown crosses below
						// 0.15; a frame that takes it from above 0.15 straight to zero or below
						// skips them.
						Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.LoadingClang);
						Star1Effect.gameObject.SetActive(true);
						Star1Effect.Play();
						Star1ConstantEffect.gameObject.SetActive(true);
						Star1ConstantEffect.Play();
					}
					Star1.gameObject.SetActive(true);
					Star1.transform.localScale = new Vector3(1 + starCounter1 / 1.5f, 1 + starCounter1 / 1.5f, 1);
					Star1.color = new Color(1, 1, 1, 1 - starCounter1);
				} else if (starCounter2 > 0)
				{
					starCounter2 -= Time.deltaTime * 2f;
					if (starCounter2 <= 0)
					{
						starCounter2 = 0;
					} else if (starCounter2 < 0.15f && starCounter2 + Time.deltaTime * 2f >= 0.15f)
					{
						Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.LoadingClang);
						Star2Effect.gameObject.SetActive(true);
						Star2Effect.Play();
						Star2ConstantEffect.gameObject.SetActive(true);
						Star2ConstantEffect.Play();
					}
					Star2.gameObject.SetActive(true);
					Star2.transform.localScale = new Vector3(1 + starCounter2 / 1.5f, 1 + starCounter2 / 1.5f, 1);
					Star2.color = new Color(1, 1, 1, 1 - starCounter2);
				} else if (starCounter3 > 0)
				{
					starCounter3 -= Time.deltaTime * 2f;
					if (starCounter3 <= 0)
					{
						starCounter3 = 0;
					} else if (starCounter3 < 0.15f && starCounter3 + Time.deltaTime * 2f >= 0.15f)
					{
						Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.LoadingClang);
						Star3Effect.gameObject.SetActive(true);
						Star3Effect.Play();
						Star3ConstantEffect.gameObject.SetActive(true);
						Star3ConstantEffect.Play();
					}
					Star3.gameObject.SetActive(true);
					Star3.transform.localScale = new Vector3(1 + starCounter3 / 1.5f, 1 + starCounter3 / 1.5f, 1);
					Star3.color = new Color(1, 1, 1, 1 - starCounter3);
				} else if (mapCounter > 0)
				{
					mapCounter -= Time.deltaTime * 2f;
					if (mapCounter <= 0)
					{
						mapCounter = 0;
					} else if (mapCounter < 0.15f && mapCounter + Time.deltaTime * 2f >= 0.15f)
					{
						Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.LoadingClang);
						// Map and relic share one particle effect, which is restarted for each.
						MapRelicEffect.gameObject.SetActive(true);
						MapRelicEffect.Play();
					}
					Map.gameObject.SetActive(true);
					Map.transform.localScale = new Vector3(1 + mapCounter / 1.5f, 1 + mapCounter / 1.5f, 1);
					Map.color = new Color(1, 1, 1, 1 - mapCounter);
				} else if (relicCounter > 0)
				{
					relicCounter -= Time.deltaTime * 2f;
					if (relicCounter <= 0)
					{
						relicCounter = 0;
					} else if (relicCounter < 0.15f && relicCounter + Time.deltaTime * 2f >= 0.15f)
					{
						Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.LoadingClang);
						MapRelicEffect.gameObject.SetActive(true);
						MapRelicEffect.Play();
					}
					Relic.gameObject.SetActive(true);
					Relic.transform.localScale = new Vector3(1 + relicCounter / 1.5f, 1 + relicCounter / 1.5f, 1);
					Relic.color = new Color(1, 1, 1, 1 - relicCounter);
				} else
				{
	                // Once every stage is done the reveal stops and, if any diamonds were mined,
	                // the diamond animation coroutine takes over.
	                animateEnd = false;
                    if (Utils.gameState.DiamondsMined > 0)
                    {
                        StartCoroutine(GameOverDiamonds.PlayDiamondAnimation(1.25f, Utils.gameState.DiamondsMined));
                    }
				}
			}
	    }
				
		public void Show(bool animate)
		{
	        PopupScript.Show(animate);
		
			int currentLevel = Utils.gameState.LevelDefinition.LevelNumber;
			double percInTact = (Utils.gameState.TowersRemaining / (double)Utils.gameState.TowersRemainingMax);
			// Example: 10 of 10 towers left gives 3 stars, 6 of 10 (0.6) gives 2, and 4 of 10
			// gives 1, so a win always earns at least one star.
			int stars = percInTact == 1 ? 3 : percInTact >= 0.5 ? 2 : 1;
			// Reads the stars saved before this win, because the save below runs later. Levels 15,
			// 30, 45 and 60 show the replay button only once they already have stars.
			ReplayButton.SetActive (Utils.playerSave.LevelData[currentLevel].Stars > 0 || currentLevel != 15 && currentLevel != 30 && currentLevel != 45&& currentLevel != 60);
			// Must follow the SetActive above, since it passes the button's new visibility.
			GameOverTip.ShowTip(stars, ReplayButton.activeSelf);
			MapBackground.SetActive(!Utils.gameState.MapAlreadyCollected);
			RelicBackground.SetActive(Utils.gameState.RelicMode);
			
			// Saves stars, map and relic progress and writes them to storage on every Show,
			// whether animated or not.
			Utils.playerSave.SaveNormalModeVictory(currentLevel, stars, Utils.gameState.MapCollected, Utils.gameState.RelicsCollected, Utils.gameState.RelicCount);
			Utils.Save();

			if (animate)
			{
				ShieldParent.transform.localScale = new Vector3(0, 0, 1);
				animateEnd = true;
				shieldCounter = 1;
				waitCounter = 0;
				starCounter1 = 1;
				// Star 1 always plays; stars 2 and 3 and the map play only when earned, and the
				// relic only in relic mode with every relic collected.
				starCounter2 = stars >= 2 ? 1 : 0;
				starCounter3 = stars >= 3 ? 1 : 0;
				mapCounter = Utils.gameState.MapCollected ? 1 : 0;
				relicCounter = Utils.gameState.RelicMode && Utils.gameState.RelicsCollected == Utils.gameState.RelicCount ? 1 : 0;
				Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.LoadingWoosh);
			}
		}
		
		public void Hide(bool animate)
		{
	        PopupScript.Hide(animate);
		}

	    public bool IsActive()
	    {
	        return PopupScript.IsActive();
	    }
	}
}

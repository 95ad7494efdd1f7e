using UnityEngine;
using System.Collections.Generic;
using Dig.Common;

namespace Dig {
	public class AchievementsScreen : MonoBehaviour {

		public GameObject Prefab_AchievementCard;
		public MenuScroll MenuScroll;
		public PopupDialog PopupScript;
		public Transform AchievementCardParent;

		// Full list of setup cards
		List<AchievementCardScript> AchievementCards = new List<AchievementCardScript>();

		// Set up the screen
		void Awake() {

			// Cards stay hidden while the popup animates and are shown only once it reports it has
			// finished.
			PopupScript.FinishedAnimating += HandleFinishedAnimating;

			// Create and setup achievements
			float Height = 0f;
			// Cards are stacked downward, each placed at the negative of the summed heights of the
			// cards above it, so the order of the achievement list is the order on screen.
			for (int index = 0; index < Utils.AchievementList.Count; index++)
			{
				GameObject newCard = Instantiate(Prefab_AchievementCard);
				newCard.transform.parent = AchievementCardParent;
				newCard.name = "AchievementCard_" + index;

				AchievementCards.Add(newCard.GetComponent<AchievementCardScript>());
				AchievementCards[index].SetupAchievement(index);
				AchievementCards[index].transform.localPosition = new Vector3(0f, -Height, 0f);

				Height += AchievementCards[index].Height;

				// Only the final card is flagged as last, which lets it differ from the cards
				// above it.
				if (index == Utils.AchievementList.Count - 1) {
					AchievementCards[index].SetAsLastItem(true);
				}
			}

			// Set up the scroller
			MenuScroll.SetMaxRange(Height - MenuScroll.VisibleHeight);

			// Add Listeners
			foreach (GameObject listener in GameObject.FindGameObjectsWithTag("AchievementButton")) {
				listener.GetComponent<tk2dButton>().ButtonPressedEvent += HandleButtonPressedEvent;
			}
		}

		// Sets up the initial state of objects
		void Start() {
			// X is forced to zero so the screen sits centred however it was placed in the scene; Y
			// and Z are kept.
			gameObject.transform.localPosition = new Vector3(0,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
			Hide(false);
		}

		// Called every frame
		void Update() {
			
		}

		// Animation finished, so show all the cards
		void HandleFinishedAnimating(object sender, System.EventArgs e) {
			ShowAllCards();
		}

		// Hides all the cards off screen
		void HideCardsOffScreen() {
			for (int index = 0; index < AchievementCards.Count; index++) {
				AchievementCards[index].HideIfOffScreen();
			}
		}

		// Shows all the cards
		void ShowAllCards() {
			for (int index = 0; index < AchievementCards.Count; index++) {
				AchievementCards[index].Show();
			}
		}

		// Shows/hides the screen
		public void Show(bool animate) {

			MenuScroll.Reset();

			gameObject.SetActive(true);
			PopupScript.Show(animate);

			// Refresh all achievements
			foreach (AchievementCardScript card in AchievementCards) {
				card.RefreshAchievement();
			}

			// If we're animating, hide overlapping cards
			if (animate) {
				HideCardsOffScreen();
			} else {
				ShowAllCards();
			}
		}
		public void Hide(bool animate) {
			PopupScript.Hide(animate);
			if (animate) {
				HideCardsOffScreen();
			} 
		}

		// Handles events
		void HandleButtonPressedEvent(tk2dButton source) {

			switch (source.name) {

			case "Achievements_Close":
				Hide(true);
				break;

			}
		}

		// Handles back button presses
		public bool HandleBackButton() {
			// Returns true only when the popup was open and has been closed, so the caller knows
			// the back press was used.
			if (PopupScript.IsActive()) {
				Hide(true);
				return true;
			}
			return false;
		}
	}
}

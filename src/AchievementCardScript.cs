using UnityEngine;
using I2.Loc;
using TMPro;
using Dig.Common;

namespace Dig {
	/// <summary>
	/// One card of the achievements screen: the achievement's terms, its progress towards the goal
	/// and a tick once it is done.
	/// </summary>
	public class AchievementCardScript : MonoBehaviour {

		public Localize Title;
		public Localize Description;
		public TextMeshPro ProgressLabel;
		public GameObject CompletedTick;
		public GameObject Divider;

		public float Height = 90f;

		Achievement achievement;

		public void SetupAchievement(int index) {
			achievement = Utils.AchievementList[index];
			Title.SetTerm(achievement.TitleTerm);
			Description.SetTerm(achievement.DescriptionTerm);
			RefreshAchievement();
		}

		// Progress from the saved progress
		public void RefreshAchievement() {
			ProgressLabel.text = Mathf.Min(achievement.Progress, achievement.GoalCount) + "/" + achievement.GoalCount;
			CompletedTick.SetActive(achievement.Completed);
		}

		public void SetAsLastItem(bool last) {
			Divider.SetActive(!last);
		}

		public void Show() {
			gameObject.SetActive(true);
		}

		// Hides the card when it lies below the visible part of the list
		public void HideIfOffScreen() {
			if (transform.localPosition.y + transform.parent.localPosition.y < -MenuScroll.VisibleHeight) {
				gameObject.SetActive(false);
			}
		}
	}
}

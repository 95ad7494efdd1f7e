/*
 * Sets up one encyclopedia card from a tower, tile, support, trap, item or enemy type, building
 * its localisation terms and icon sprite name from a category word and the type's name, and grows
 * or shrinks the card between a collapsed and an expanded height. Select only changes Selected and
 * which details show; Update then moves Height toward the target a step per frame and refits the
 * BoxCollider at each step, so the hit area follows the animation. Setup has to run after Awake,
 * because Awake resets Height and ExpandedHeight and would undo a held card's expansion.
 */
using System;
using UnityEngine;
using I2.Loc;
using Dig.Common;
using static Dig.Common.Utils;

namespace Dig {
	/// <summary>
	/// One encyclopedia card: a title, an icon and, once expanded, a description (and a tower's
	/// stats). Its collider follows its height, so HelpMenu's taps hit it.
	/// </summary>
	public class HelpCardScript : MonoBehaviour {

		public Localize Title;
		public Localize Description;
		public tk2dSprite Icon;
		public HelpCardTowerDetails TowerDetails;
		public GameObject Divider;

		public float CollapsedHeight = 80f;
		public float CardExpandedHeight = 200f;
		public float TowerExpandedHeight = 320f;
		// Height change per second while expanding or collapsing
		public float HeightSpeed = 1200f;

		public int Index { get; private set; }
		public EnemyType EnemyType { get; private set; }
		public int EnemyLevel { get; private set; }
		public bool Selected { get; private set; }
		public float Height { get; private set; }
		public float ExpandedHeight { get; private set; }

		public bool UpdatingHeight {
			// Stays true until MoveTowards lands exactly on the target, which it does once the
			// remaining gap is no larger than one step.
			get { return Height != TargetHeight; }
		}

		float TargetHeight {
			get { return Selected ? ExpandedHeight : CollapsedHeight; }
		}

		bool isTower;

		void Awake() {
			Height = CollapsedHeight;
			ExpandedHeight = CardExpandedHeight;
			UpdateCollider();
		}

		void Update() {
			if (UpdatingHeight) {
				// Unscaled time keeps cards moving while the game is paused. For example, going
				// from 80 to 200 at 1200 per second, a 1/60 s frame moves the card 20, so it opens
				// in six frames.
				Height = Mathf.MoveTowards(Height, TargetHeight, HeightSpeed * Time.unscaledDeltaTime);
				UpdateCollider();
			}
		}

		void UpdateCollider() {
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null) {
				// The box hangs down from the card's origin: at Height 80 its centre is at -40 and
				// it spans from 0 to -80.
				box.center = new Vector3(0, -Height / 2, 0);
				box.size = new Vector3(box.size.x, Height, 1);
			}
		}

		public void Setup(int index, TowerType type) {
			SetupCard(index, "Tower", type, true);
			TowerDetails.Description.SetTerm("Help/Tower_" + type + "_Desc");
			TowerDetails.Damage1.text = TowerStats.Damage(type, 1).ToString();
			TowerDetails.Damage2.text = TowerStats.Damage(type, 2).ToString();
			TowerDetails.Damage3.text = TowerStats.Damage(type, 3).ToString();
			TowerDetails.Range1.text = TowerStats.Range(type, 1).ToString();
			TowerDetails.Range2.text = TowerStats.Range(type, 2).ToString();
			TowerDetails.Range3.text = TowerStats.Range(type, 3).ToString();
			TowerDetails.FireRate1.text = TowerStats.FireRate(type, 1).ToString();
			TowerDetails.FireRate2.text = TowerStats.FireRate(type, 2).ToString();
			TowerDetails.FireRate3.text = TowerStats.FireRate(type, 3).ToString();
			TowerDetails.Cost1.text = TowerStats.Cost(type, 1).ToString();
			TowerDetails.Cost2.text = TowerStats.Cost(type, 2).ToString();
			TowerDetails.Cost3.text = TowerStats.Cost(type, 3).ToString();
		}

		public void Setup(int index, TileType type) {
			SetupCard(index, "Tile", type, false);
		}

		public void Setup(int index, SupportType type) {
			SetupCard(index, "Support", type, false);
		}

		public void Setup(int index, MineType type) {
			SetupCard(index, "Trap", type, false);
		}

		public void Setup(int index, ItemType type) {
			SetupCard(index, "Item", type, false);
		}

		// A held card (the new-enemy tip) shows expanded
		public void Setup(int index, EnemyType type, int level, bool held) {
			SetupCard(index, "Enemy", type, false);
			EnemyType = type;
			EnemyLevel = level;
			// Replaces the icon that SetupCard chose with one for each enemy level, such as
			// Help_Enemy_<type>_2.
			Icon.SetSprite("Help_Enemy_" + type + "_" + level);
			if (held) {
				// Snaps straight to full height with no animation.
				Select(true, false);
			}
		}

		void SetupCard(int index, string category, Enum type, bool tower) {
			Index = index;
			isTower = tower;
			ExpandedHeight = tower ? TowerExpandedHeight : CardExpandedHeight;
			Title.SetTerm("Help/" + category + "_" + type + "_Title");
			Description.SetTerm("Help/" + category + "_" + type + "_Desc");
			Icon.SetSprite("Help_" + category + "_" + type);
			ShowDetails();
		}

		public void Select(bool select) {
			Select(select, true);
		}

		public void Select(bool select, bool animate) {
			Selected = select;
			if (!animate) {
				Height = TargetHeight;
				UpdateCollider();
			}
			// Runs in both directions, so on a collapse the details disappear at once while the
			// card is still shrinking.
			ShowDetails();
		}

		// The description, or a tower's stats, show only when expanded
		void ShowDetails() {
			Description.gameObject.SetActive(Selected && !isTower);
			TowerDetails.gameObject.SetActive(Selected && isTower);
		}

		public void Show() {
			gameObject.SetActive(true);
		}

		public void Hide() {
			gameObject.SetActive(false);
		}

		// Hides the card when it lies below the visible part of the list
		public void HideIfOffScreen() {
			// Compares the card's top, in list space, with the bottom of the view. A card at -400
			// in content at 50 gives -350, which is below -325, so the card hides.
			if (transform.localPosition.y + transform.parent.localPosition.y < -MenuScroll.VisibleHeight) {
				Hide();
			}
		}

		public void SetAsLastItem() {
			Divider.SetActive(false);
		}
	}
}

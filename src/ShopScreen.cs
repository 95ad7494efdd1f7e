using System;
using UnityEngine;
using Dig.Common;

namespace Dig {
	/// <summary>
	/// The shop: tells its listeners when the store has answered a purchase.
	/// </summary>
	public class ShopScreen : MonoBehaviour {

		public event Action IAPHandled;

		void Awake() {
			Utils.shopScreen = this;
		}

		public void PurchaseHandled() {
			IAPHandled?.Invoke();
		}
	}
}
